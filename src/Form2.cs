using System;
using System.Windows.Forms;

namespace PelvaVik
{
    /// <summary>
    /// The client window: shows the chat lines and queues text for the plug-in's timer to send.
    /// The plug-in closes it, so it has no close box.
    /// </summary>
    public class Form2 : Form
    {
        private ListBox chat_list = new ListBox();
        private TextBox send_text = new TextBox();
        private Button send_button = new Button();
        private delegate void deladd(string txt);

        public Form2(PluginCore plugin)
        {
            Text = "PelvaVik";
            ControlBox = false;
            chat_list.Dock = DockStyle.Fill;
            send_text.Dock = DockStyle.Bottom;
            send_button.Dock = DockStyle.Bottom;
            send_button.Text = "Send";
            send_button.Click += new EventHandler(send_Click);
            AcceptButton = send_button;
            Controls.Add(chat_list);
            Controls.Add(send_text);
            Controls.Add(send_button);
        }

        /// <summary>
        /// Called on the game thread: takes the line before the next one overwrites it, and adds it
        /// on the window's own thread.
        /// </summary>
        public void chat_string()
        {
            string txt = Globals.to_chat_string;
            try
            {
                BeginInvoke(new deladd(addline), txt);
            }
            catch (InvalidOperationException)
            {
                // The window's handle does not exist yet or any more: the line has nowhere to go.
            }
        }

        private void addline(string txt)
        {
            chat_list.Items.Add(txt);
        }

        private void send_Click(object sender, EventArgs e)
        {
            Globals.chatbox_string = send_text.Text;
            send_text.Clear();
        }
    }
}
