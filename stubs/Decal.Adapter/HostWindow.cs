// Stand-in for Decal and the game client: `Decal.Adapter.exe <plugin.dll> <type name>` loads the
// plug-in the way Decal does and shows its view above a chat box and a chat line.
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Decal.Adapter.Wrappers;

namespace Decal.Adapter
{
    public class HostWindow : Form
    {
        public readonly PluginBase plugin;
        public readonly PluginHost host = new PluginHost();
        private readonly CoreManager core = new CoreManager();
        private readonly Panel view = new Panel();
        private readonly ListBox chat_box = new ListBox();
        private readonly TextBox chat_line = new TextBox();

        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new HostWindow(args[0], args[1]));
        }

        public HostWindow(string dll, string typeName)
        {
            Type type = Assembly.LoadFrom(dll).GetType(typeName, true);
            plugin = (PluginBase)Activator.CreateInstance(type);
            plugin.path = System.IO.Path.GetDirectoryName(type.Assembly.Location) + System.IO.Path.DirectorySeparatorChar;
            plugin.core = core;
            plugin.host = host;
            host.Actions.core = core;
            core.show_line = delegate (string line) { chat_box.Items.Add(line); };

            XmlDocument xml = new XmlDocument();
            ViewAttribute viewAttribute = (ViewAttribute)Attribute.GetCustomAttribute(type, typeof(ViewAttribute));
            xml.Load(type.Assembly.GetManifestResourceStream(viewAttribute.resource));
            Text = xml.DocumentElement.GetAttribute("title") + " - game client (stand-in)";
            view.Height = number(xml.DocumentElement, "height");
            // Only DecalControls.PushButton elements become controls in this stub, while Decal
            // builds every control type the view declares, so a view with other controls shows
            // just its buttons here.
            foreach (XmlElement control in xml.GetElementsByTagName("control"))
                if (control.GetAttribute("progid") == "DecalControls.PushButton")
                    view.Controls.Add(new Button
                    {
                        Name = control.GetAttribute("name"),
                        Text = control.GetAttribute("text"),
                        Bounds = new System.Drawing.Rectangle(number(control, "left"), number(control, "top"),
                            number(control, "width"), number(control, "height"))
                    });

            BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (FieldInfo field in type.GetFields(members))
                foreach (ControlReferenceAttribute reference in field.GetCustomAttributes(typeof(ControlReferenceAttribute), false))
                {
                    find(reference.control);
                    // The field gets an empty ButtonWrapper that is not tied to the button just
                    // found, unlike Decal, whose wrapper works that button.
                    field.SetValue(plugin, new ButtonWrapper());
                }
            // Only Click bindings are hooked in this stub, and other event names are skipped,
            // unlike Decal, which hooks other control events too.
            if (type.IsDefined(typeof(WireUpControlEventsAttribute), false))
                foreach (MethodInfo method in type.GetMethods(members))
                    foreach (ControlEventAttribute binding in method.GetCustomAttributes(typeof(ControlEventAttribute), false))
                        if (binding.eventName == "Click")
                        {
                            Control control = find(binding.control);
                            control.Click += delegate { method.Invoke(plugin, new object[] { control, new ControlEventArgs(control) }); };
                        }

            chat_box.Dock = DockStyle.Fill;
            chat_line.Dock = DockStyle.Bottom;
            view.Dock = DockStyle.Top;
            Controls.Add(chat_box);
            Controls.Add(chat_line);
            Controls.Add(view);
            chat_line.KeyDown += delegate (object sender, KeyEventArgs e)
            {
                if (e.KeyCode != Keys.Enter)
                    return;
                host.Actions.InvokeChatParser(chat_line.Text);
                chat_line.Clear();
            };
            plugin.startup();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            plugin.shutdown();
            base.OnFormClosed(e);
        }

        private static int number(XmlElement element, string name)
        {
            return int.Parse(element.GetAttribute(name));
        }

        private Control find(string name)
        {
            Control[] found = view.Controls.Find(name, false);
            if (found.Length == 0)
                throw new ArgumentException("The view has no control named " + name);
            return found[0];
        }
    }
}
