/*
 * A Decal plugin that relays text in both directions between the game client's chat and a separate
 * Windows Forms window. Each chat-box line is trimmed and stored in Globals.to_chat_string, and
 * the window is told about it while it exists. Going the other way, a one-second timer polls
 * Globals.chatbox_string and passes any pending text to the client's chat parser, then clears it.
 * The On button starts the window on its own thread together with the timer. The Off button and
 * Shutdown close the window by invoking formthreadkill on that thread. Startup and Shutdown attach
 * and detach the chat handlers, and every exception is written to errorLog.txt instead of being
 * raised to the host.
 */
using System;

using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web;
using Decal.Adapter;
using Decal.Adapter.Wrappers;
using System.Windows.Forms;
using System.Threading;
using System.Media;
namespace PelvaVik
{
    /// <summary>
    /// Decal attributes: the view is loaded from the embedded resource named here, and
    /// WireUpControlEvents binds the ControlReference fields and ControlEvent methods below to that
    /// view's controls.
    /// </summary>
    [WireUpControlEvents]
    [View("PelvaVik.ViewXML.mainView.xml")]
    public class PluginCore : PluginBase
    {
        /// <summary>
        /// Created, run and cleared on formthread; other threads only test it for null before
        /// calling into it.
        /// </summary>
        private Form2 myform;
        private System.Windows.Forms.ListBox mylist;
        /// <summary>
        /// Kept so onClick can refuse to start a second window while this thread is still alive.
        /// </summary>
        private System.Threading.Thread formthread;
        /// <summary>
        /// The plugin's Path is joined directly with the file name, so no separator is inserted
        /// between them.
        /// </summary>
        public string errorLogFile { get { return this.Path + @"errorLog.txt"; } }
        //***************************************************************
        //
        //    ChatBoxMessage, CommandLineText
        //
        //***************************************************************
        //ChatBoxMessage - gets what is displayed in your chatbox, such as:
        //                  tell from, emotes, etc
        //
        //CommandLineText - Commands being sent from your client to
        //                  the command line parser
        //
        //***************************************************************
        private void initChatEvents()
        {
            // Subscribed in Startup and removed in destroyChatEvents.
            Core.ChatBoxMessage += new EventHandler<ChatTextInterceptEventArgs>(Core_ChatBoxMessage);
            Core.CommandLineText += new EventHandler<ChatParserInterceptEventArgs>(Core_CommandLineText);
        }

        private void Core_CommandLineText(object sender, ChatParserInterceptEventArgs e)
        {
            ////////////////////GET COMMANDS SENT FROM CLIENT
        }
        /// <summary>
        /// Each message overwrites to_chat_string, so only the latest line is held; for example
        /// "Hello\n" is stored as "Hello", and "a\n\n" loses both newlines to become "a".
        /// </summary>
        private void Core_ChatBoxMessage(object sender, ChatTextInterceptEventArgs e)
        {

            //////////////////GET STRINGS ADDED TO CHATBOX
            Globals.to_chat_string = e.Text.TrimEnd('\n');
            if (myform != null)
                myform.chat_string();



        }


        //***************************************************************
        //
        //THIS DESTROYS THE FUNCTIONS FOR THE ABOVE CHAT EVENTS
        //
        //***************************************************************
        private void destroyChatEvents()
        {
            // Removing a new delegate works because delegates compare equal when their target and
            // method match, so this drops the handler added in initChatEvents.
            Core.ChatBoxMessage -= new EventHandler<ChatTextInterceptEventArgs>(Core_ChatBoxMessage);
            Core.CommandLineText -= new EventHandler<ChatParserInterceptEventArgs>(Core_CommandLineText);
        }


        //***************************************************************
        //
        //    TIMER FOR THE PROGRAM
        //
        //***************************************************************

        public void TimerEventProcessor(Object source, EventArgs e)
        {
            // Runs once per second while the timer is on; a null value means nothing is queued.
            if (Globals.chatbox_string != null)
            {
                WriteToChat(Globals.chatbox_string);
            }
            
        }

        /// <summary>
        /// The pending string is cleared only after InvokeChatParser returns, so if it throws, the
        /// text stays queued, the error is logged, and the next tick tries again a second later.
        /// </summary>
        public void WriteToChat(string Message)
        {
            try
            {
                Host.Actions.InvokeChatParser(Message);
                Globals.chatbox_string = null;
            }

            catch (Exception ex)
            {
                errorLogging.LogError(errorLogFile, ex);
            }
        }
        /// <summary>
        /// Attaches fourteen trade and object handlers, all with empty bodies.
        /// </summary>
        private void initWorldFilter()
        {
            Core.WorldFilter.ResetTrade += new EventHandler<ResetTradeEventArgs>(WorldFilter_ResetTrade);
            Core.WorldFilter.ReleaseObject += new EventHandler<ReleaseObjectEventArgs>(WorldFilter_ReleaseObject);
            Core.WorldFilter.ReleaseDone += new EventHandler(WorldFilter_ReleaseDone);
            Core.WorldFilter.MoveObject += new EventHandler<MoveObjectEventArgs>(WorldFilter_MoveObject);
            Core.WorldFilter.FailToCompleteTrade += new EventHandler(WorldFilter_FailToCompleteTrade);
            Core.WorldFilter.FailToAddTradeItem += new EventHandler<FailToAddTradeItemEventArgs>(WorldFilter_FailToAddTradeItem);
            Core.WorldFilter.EnterTrade += new EventHandler<EnterTradeEventArgs>(WorldFilter_EnterTrade);
            Core.WorldFilter.EndTrade += new EventHandler<EndTradeEventArgs>(WorldFilter_EndTrade);
            Core.WorldFilter.DeclineTrade += new EventHandler<DeclineTradeEventArgs>(WorldFilter_DeclineTrade);
            Core.WorldFilter.CreateObject += new EventHandler<CreateObjectEventArgs>(WorldFilter_CreateObject);
            Core.WorldFilter.ChangeObject += new EventHandler<ChangeObjectEventArgs>(WorldFilter_ChangeObject);
            Core.WorldFilter.ApproachVendor += new EventHandler<ApproachVendorEventArgs>(WorldFilter_ApproachVendor);
            Core.WorldFilter.AddTradeItem += new EventHandler<AddTradeItemEventArgs>(WorldFilter_AddTradeItem);
            Core.WorldFilter.AcceptTrade += new EventHandler<AcceptTradeEventArgs>(WorldFilter_AcceptTrade);
        }
        private void WorldFilter_AcceptTrade(object sender, AcceptTradeEventArgs e)
        {
        }
        private void WorldFilter_AddTradeItem(object sender, AddTradeItemEventArgs e)
        {
        }
        private void WorldFilter_ApproachVendor(object sender, ApproachVendorEventArgs e)
        {
        }
        private void WorldFilter_ChangeObject(object sender, ChangeObjectEventArgs e)
        {
        }
        private void WorldFilter_CreateObject(object sender, CreateObjectEventArgs e)
        {
        }
        private void WorldFilter_DeclineTrade(object sender, DeclineTradeEventArgs e)
        {
        }
        private void WorldFilter_EndTrade(object sender, EndTradeEventArgs e)
        {
        }
        private void WorldFilter_EnterTrade(object sender, EnterTradeEventArgs e)
        {
        }
        private void WorldFilter_FailToAddTradeItem(object sender, FailToAddTradeItemEventArgs e)
        {
        }
        private void WorldFilter_FailToCompleteTrade(object sender, EventArgs e)
        {
        }
        private void WorldFilter_MoveObject(object sender, MoveObjectEventArgs e)
        {
        }
        private void WorldFilter_ReleaseDone(object sender, EventArgs e)
        {
        }
        private void WorldFilter_ReleaseObject(object sender, ReleaseObjectEventArgs e)
        {
        }
        private void WorldFilter_ResetTrade(object sender, ResetTradeEventArgs e)
        {
        }
        private void destroyWorldFilter()
        {

        }
        /// <summary>
        /// Entry point of formthread: Application.Run blocks here until the form's message loop
        /// ends, and only then is myform cleared, which lets later null checks see that no window
        /// exists.
        /// </summary>
        private void formthreadstartup()
        {
            myform = new Form2(this);
            myform.Controls.Add(mylist);
            Application.Run(myform);
            myform = null;
            
        }

        /// <summary>
        /// Sends whatever is currently queued and always returns null.
        /// </summary>
        public System.Delegate out_string()
        {
            WriteToChat(Globals.chatbox_string);
            return null;
        }
        private delegate void deladd(string txt);
        /// <summary>
        /// Must run on the form's own thread, which is why callers reach it through Invoke;
        /// disposing the form ends Application.Run in formthreadstartup, which lets the thread
        /// finish.
        /// </summary>
        private void formthreadkill()
        {
            myform.Dispose();
            myform = null;
            mylist = null;
        }
        private void formthreadaddstr(string txt)
        {
            mylist.Items.Add(txt.TrimEnd('\n'));
        }
        private delegate void delempty();
        /// <summary>
        /// An exception in one init step skips the steps after it and is only logged.
        /// </summary>
        protected override void Startup()
        {
            try
            {
                initCharStats();
                initWorldFilter();
                initChatEvents();
            }
            catch (Exception ex)
            {
                errorLogging.LogError(errorLogFile, ex);
            }


        }
        /// <summary>
        /// The window is closed first on its own thread; any exception in the try block skips the
        /// remaining teardown steps and is only logged.
        /// </summary>
        protected override void Shutdown()
        {
            if (myform != null)
                myform.Invoke(new delempty(formthreadkill));
            try
            {
                myTimer.Dispose();
                destroyChatEvents();
                destroyCharStats();
                destroyWorldFilter();
            }
            catch (Exception ex)
            {
                errorLogging.LogError(errorLogFile, ex);
            }
        }

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that started it, which is the thread
        /// that handled the On click, so WriteToChat runs there and not on formthread.
        /// </summary>
        private System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer();

        [ControlReference("OnButton")]
        private ButtonWrapper OnButton;

        [ControlReference("OffButton")]
        private ButtonWrapper OffButton;

        [ControlEvent("OnButton", "Click")]
        private void onClick(object sender, ControlEventArgs args)
        {
            try
            {
                // The window gets its own thread so its message loop runs apart from the game
                // client's. One window at a time: its thread lives as long as it does.
                if (formthread != null && formthread.IsAlive)
                    return;
                formthread = new System.Threading.Thread(new ThreadStart(formthreadstartup));
                formthread.Start();
                // Removing before adding keeps a single Tick subscription even if the window is
                // started more than once.
                myTimer.Tick -= new EventHandler(TimerEventProcessor);
                myTimer.Tick += new EventHandler(TimerEventProcessor);
                myTimer.Enabled = true;
                // With a 1000 ms interval, text queued in chatbox_string waits up to about one
                // second before it is sent.
                myTimer.Interval = 1000;
                myTimer.Start();
            }
            catch (Exception ex)
            {
                errorLogging.LogError(errorLogFile, ex);
            }
        }

        /// <summary>
        /// Only the window is closed; the timer keeps running, so text queued in chatbox_string is
        /// still sent.
        /// </summary>
        [ControlEvent("OffButton", "Click")]
        private void offClick(object sender, ControlEventArgs args)
        {
            try
            {
                if (myform != null)
                    myform.Invoke(new delempty(formthreadkill));
            }
            catch (Exception ex)
            {
                errorLogging.LogError(errorLogFile, ex);
            }
        }
        //***************************************************************
        //
        //    CHAR_DATA
        //
        //***************************************************************
        private void initCharStats()
        {

        }

        private void destroyCharStats()
        {
        }

        //***************************************************************
        //
        //    CHAR_DATA_EVENTS
        //
        //***************************************************************
        private void CharacterFilter_ActionComplete(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Like the other character handlers in this section, this one has an empty body.
        /// </summary>
        private void CharacterFilter_SpellCast(object sender, SpellCastEventArgs e)
        {
        }

        private void CharacterFilter_ChangeEnchantments(object sender, ChangeEnchantmentsEventArgs e)
        {
        }

        private void CharacterFilter_ChangeFellowship(object sender, ChangeFellowshipEventArgs e)
        {
        }

        private void CharacterFilter_ChangePlayer(object sender, ChangePlayerEventArgs e)
        {

        }

        private void CharacterFilter_ChangePortalMode(object sender, ChangePortalModeEventArgs e)
        {

        }

        //This event is triggered if a player changes a setting in the client
        private void CharacterFilter_ChangeSettings(object sender, SettingsEventArgs e)
        {
        }

        private void CharacterFilter_ChangeShortcut(object sender, ChangeShortcutEventArgs e)
        {
        }

        private void CharacterFilter_ChangeSpellbar(object sender, ChangeSpellbarEventArgs e)
        {
        }

        private void CharacterFilter_ChangeVital(object sender, ChangeVitalEventArgs e)
        {
        }

        private void CharacterFilter_ChangeExperience(object sender, ChangeExperienceEventArgs e)
        {
        }

        private void CharacterFilter_Death(object sender, DeathEventArgs e)
        {

        }

        private void CharacterFilter_Login(object sender, LoginEventArgs e)
        {

        }

        private void CharacterFilter_LoginComplete(object sender, EventArgs e)
        {

        }

        private void CharacterFilter_Logoff(object sender, LogoffEventArgs e)
        {

        }

        private void CharacterFilter_SpellbookChange(object sender, SpellbookEventArgs e)
        {
        }

        private void CharacterFilter_StatusMessage(object sender, StatusMessageEventArgs e)
        {
        }

    }
    /// <summary>
    /// Static state shared between the plugin and the window running on its own thread.
    /// </summary>
    public static class Globals
    {
        
        
        
        /// <summary>
        /// Outgoing text waiting for the timer; one slot only, so a value set before the next tick
        /// replaces any earlier unsent one, and WriteToChat sets it back to null after a successful
        /// send.
        /// </summary>
        public static string chatbox_string;
        /// <summary>
        /// Latest chat-box line, written by Core_ChatBoxMessage just before it calls the window's
        /// chat_string.
        /// </summary>
        public static string to_chat_string;
        public static void to_client()
        {

        }
    }
}
