/*
 * Drives the plug-in through the host window. Each test loads PluginCore, clicks its view buttons,
 * pushes lines through the host's chat parser and pumps window messages so the plug-in's timer can
 * tick. It then checks the static Globals fields and the private client window. Because Globals is
 * shared static state, the tests are not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Decal.Adapter;
using PelvaVik;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    private static HostWindow load()
    {
        HostWindow window = new HostWindow(typeof(PluginCore).Assembly.Location, "PelvaVik.PluginCore");
        window.Show();
        return window;
    }

    private static void click(HostWindow window, string name)
    {
        ((Button)window.Controls.Find(name, true)[0]).PerformClick();
    }

    // Pumps the host's messages, so its timer ticks, until the condition holds or the rounds of
    // 20 ms run out.
    private static bool pump(Func<bool> condition, int rounds)
    {
        // The condition is checked before every round, so a condition that already holds costs no
        // sleep.
        for (int i = 0; i < rounds && !condition(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return condition();
    }

    private static void wait(Func<bool> condition)
    {
        // 250 rounds of 20 ms give the condition about five seconds.
        Assert.True(pump(condition, 250));
    }

    private static Form2 client(HostWindow window)
    {
        // This reads the plug-in's private client window, and a null result means no client window
        // is open.
        return (Form2)typeof(PluginCore).GetField("myform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window.plugin);
    }

    private static Form2 start_client(HostWindow window)
    {
        click(window, "OnButton");
        // A handle is required, since Form2.chat_string drops lines while BeginInvoke cannot reach
        // the window.
        wait(() => client(window) != null && client(window).IsHandleCreated);
        return client(window);
    }

    [Fact]
    public void chat_lines_reach_the_plugin_until_shutdown()
    {
        HostWindow window = load();
        Assert.Equal("Start Client", window.Controls.Find("OnButton", true)[0].Text);
        Assert.Equal("Close Client", window.Controls.Find("OffButton", true)[0].Text);
        window.host.Actions.InvokeChatParser("hello");
        Assert.Equal("hello", Globals.to_chat_string);
        window.Close();
        window.host.Actions.InvokeChatParser("after shutdown");
        // Closing the host ran shutdown, so the later line must not replace "hello".
        Assert.Equal("hello", Globals.to_chat_string);
    }

    [Fact]
    public void client_window_relays_chat_both_ways_until_closed()
    {
        HostWindow window = load();
        Form2 form = start_client(window);
        ListBox lines = form.Controls.OfType<ListBox>().Single();
        window.host.Actions.InvokeChatParser("line in");
        wait(() => lines.Items.Contains("line in"));

        // Invoke runs the typing and the click on the thread that owns the form's handle.
        form.Invoke(new MethodInvoker(delegate
        {
            form.Controls.OfType<TextBox>().Single().Text = "line out";
            form.Controls.OfType<Button>().Single().PerformClick();
        }));
        // The click stores the text synchronously, then the timer sends it through the chat
        // parser, so it comes back as the chat line and the queue is left null.
        Assert.Equal("line out", Globals.chatbox_string);
        wait(() => Globals.to_chat_string == "line out");
        Assert.Null(Globals.chatbox_string);

        click(window, "OffButton");
        Assert.Null(client(window));
        Assert.True(form.IsDisposed);
        window.host.Actions.InvokeChatParser("after close");
        Assert.DoesNotContain("after close", lines.Items.Cast<string>());
        window.Close();
    }

    [Fact]
    public void shutdown_after_the_client_window_closed_itself_unhooks_chat_and_stops_sending()
    {
        HostWindow window = load();
        Form2 form = start_client(window);
        form.Invoke(new MethodInvoker(form.Close));
        wait(() => client(window) == null);
        window.Close();
        window.host.Actions.InvokeChatParser("after shutdown");
        Assert.NotEqual("after shutdown", Globals.to_chat_string);

        Globals.chatbox_string = "queued";
        // This condition never holds, so all 75 rounds run, about 1.5 seconds, which is long
        // enough for a running timer to take the queued text.
        pump(() => false, 75);
        Assert.Equal("queued", Globals.chatbox_string);
        // This restores the shared static so later tests start with nothing queued.
        Globals.chatbox_string = null;
    }

    [Fact]
    public void failed_sends_are_appended_to_the_error_log()
    {
        HostWindow window = load();
        PluginCore plugin = (PluginCore)window.plugin;
        // Deleting the log first makes the count below cover only these two calls.
        File.Delete(plugin.errorLogFile);
        plugin.out_string();
        plugin.out_string();
        string log = File.ReadAllText(plugin.errorLogFile);
        // Splitting on the name yields one more piece than it has occurrences, so 2 means each
        // call logged exactly one ArgumentNullException.
        Assert.Equal(2, log.Split(new[] { "ArgumentNullException" }, StringSplitOptions.None).Length - 1);
        window.Close();
    }

    [Fact]
    public void chat_lines_before_the_client_window_has_a_handle_are_dropped()
    {
        // This form is never shown and has no handle, so the test passes only if chat_string
        // swallows the InvalidOperationException.
        new Form2(null).chat_string();
    }
}
