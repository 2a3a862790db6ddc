// Stand-in for Decal, the host that loads the plug-in inside the game client: only what the
// plug-in calls. HostWindow.cs is the host's own part.
using System;
using Decal.Adapter.Wrappers;

namespace Decal.Adapter
{
    public abstract class PluginBase
    {
        internal CoreManager core;
        internal PluginHost host;
        internal string path;
        protected CoreManager Core { get { return core; } }
        protected PluginHost Host { get { return host; } }
        protected string Path { get { return path; } }
        protected abstract void Startup();
        protected abstract void Shutdown();
        internal void startup() { Startup(); }
        internal void shutdown() { Shutdown(); }
    }

    public class WireUpControlEventsAttribute : Attribute { }

    public class ViewAttribute : Attribute
    {
        internal readonly string resource;
        public ViewAttribute(string resource) { this.resource = resource; }
    }

    public class ControlReferenceAttribute : Attribute
    {
        internal readonly string control;
        public ControlReferenceAttribute(string control) { this.control = control; }
    }

    public class ControlEventAttribute : Attribute
    {
        internal readonly string control, eventName;
        public ControlEventAttribute(string control, string eventName)
        {
            this.control = control;
            this.eventName = eventName;
        }
    }

    public class CoreManager
    {
        public event EventHandler<ChatTextInterceptEventArgs> ChatBoxMessage;
        public event EventHandler<ChatParserInterceptEventArgs> CommandLineText;
        public readonly WorldFilter WorldFilter = new WorldFilter();
        internal Action<string> show_line;

        // The game's chat parser: the command line sees the line, then the chat box shows it.
        internal void parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            if (CommandLineText != null)
                CommandLineText(this, new ChatParserInterceptEventArgs());
            show_line(text);
            if (ChatBoxMessage != null)
                ChatBoxMessage(this, new ChatTextInterceptEventArgs(text + "\n"));
        }
    }

    public class PluginHost
    {
        public readonly HostActions Actions = new HostActions();
    }

    public class HostActions
    {
        internal CoreManager core;
        public void InvokeChatParser(string text) { core.parse(text); }
    }

    /// <summary>
    /// This stub carries only Text, while Decal's chat args also give the line's color and an Eat
    /// flag to hide it.
    /// </summary>
    public class ChatTextInterceptEventArgs : EventArgs
    {
        public readonly string Text;
        public ChatTextInterceptEventArgs(string text) { Text = text; }
    }

    /// <summary>
    /// This is empty in this stub, unlike Decal, whose args give the typed Text and an Eat flag, so
    /// handlers here can neither read nor swallow the command.
    /// </summary>
    public class ChatParserInterceptEventArgs : EventArgs { }
}
