// Stand-in for the CAD host program: does the host's part with an add-in and no more. It loads the
// add-in (its IQuariLio module: OnRegister, OnInit, OnInitGui, the host event "onMainStart", and
// OnExit at the end), registers the add-in's actions, verifications and message kinds by name
// (EplApiModuleAction), opens a project file of the API stand-in's format, selects objects, runs
// actions by name and prints what the host shows: the menu, the toolbars and the project's
// messages; then it saves the project. A dialog that opens is answered by the clicks given with
// --click (the user's part).
//
//   QuickPinHost.exe [--addin DLL] [--project FILE] [--page NAME] [--select DEVICETAG]...
//                    [--click TEXT]... [ACTION [name=value]...]...
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Quadato.EplApi.ApplicationFramework;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.EServices;
using Quadato.EplApi.Gui;
using Menu = Quadato.EplApi.Gui.Menu;
using Quadato.EplApi.HEServices;

namespace QuickPinHost
{
    public static class Program
    {
        private static readonly Queue<string> Clicks = new Queue<string>();

        [STAThread]
        public static int Main(string[] args)
        {
            // A URL the add-in opens goes to the browser (xdg-open on the PATH), as on a desktop.
            Browser.ShellUrlOpening.Install();
            string addIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Quadato.QuariLio.QuickPin.dll");
            string projectFile = null;
            var selection = new List<string>();
            var actions = new List<KeyValuePair<string, ActionCallingContext>>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--addin": addIn = Path.GetFullPath(args[++i]); break;
                    case "--project": projectFile = args[++i]; break;
                    case "--page":
                    case "--select": selection.Add(args[++i]); break;
                    case "--click": Clicks.Enqueue(args[++i]); break;
                    default:
                        int equals = args[i].IndexOf('=');
                        if (equals > 0 && actions.Count > 0) actions.Last().Value.AddParameter(args[i].Substring(0, equals), args[i].Substring(equals + 1));
                        else actions.Add(new KeyValuePair<string, ActionCallingContext>(args[i], new ActionCallingContext()));
                        break;
                }
            }

            // The host's main window; the add-in is loaded and run on its (GUI) thread.
            int failures = 0;
            var mainWindow = new Form { Text = "QuickPin host", ShowInTaskbar = false };
            mainWindow.Shown += delegate
            {
                failures = Run(addIn, projectFile, selection, actions);
                mainWindow.Close();
            };
            var user = new Timer { Interval = 100 };
            user.Tick += delegate { Click(); };
            user.Start();
            Application.Run(mainWindow);
            return failures;
        }

        private static int Run(string addIn, string projectFile, List<string> selection, List<KeyValuePair<string, ActionCallingContext>> actions)
        {
            var assembly = Assembly.LoadFrom(addIn);
            var module = (IQuariLio)Activator.CreateInstance(assembly.GetTypes().First(t => typeof(IQuariLio).IsAssignableFrom(t) && !t.IsAbstract));
            bool loadOnStart = false;
            module.OnRegister(ref loadOnStart);
            var register = new ActionCallingContext();
            register.AddParameter("register", addIn);
            new CommandLineInterpreter().Execute("EplApiModuleAction", register);
            module.OnInit();
            module.OnInitGui();
            Quadato.EplApi.ApplicationFramework.EventHandler.Raise("onMainStart");

            Console.WriteLine("Actions: " + string.Join(", ", ActionManager.Registered.Keys.OrderBy(k => k)));
            Console.WriteLine("Verifications: " + string.Join(", ", HostActions.Verifications.Keys.OrderBy(k => k)));
            Console.WriteLine("Message kinds: " + string.Join(", ", HostActions.Messages.OrderBy(m => m.Key).Select(m => m.Key + " " + m.Value)));
            Console.WriteLine("Menu:");
            foreach (string item in Menu.Items) Console.WriteLine("  " + item);
            foreach (var toolbar in Toolbar.Toolbars)
            {
                Console.WriteLine("Toolbar " + toolbar.Key + ":");
                foreach (var button in toolbar.Value) Console.WriteLine("  " + button.Key + " " + button.Value);
            }

            Project project = null;
            if (projectFile != null)
            {
                project = new ProjectManager().OpenProject(projectFile);
                if (project == null) Console.WriteLine("Project " + projectFile + " cannot be opened.");
            }
            if (project != null)
            {
                // Device tags select functions, names select pages (the page open in the editor).
                SelectionSet.Select(selection.SelectMany(name => project.Functions.Where(f => (string)f.Properties.FUNC_FULLDEVICETAG == name).Cast<StorableObject>()
                                                                        .Concat(project.Pages.Where(p => p.IdentifyingName == name))).ToArray());
            }

            int failures = 0;
            foreach (var action in actions)
            {
                bool done = new CommandLineInterpreter().Execute(action.Key, action.Value);
                Console.WriteLine("Action " + action.Key + ": " + (done ? "done" : "failed"));
                if (!done) failures++;
            }

            // The project open now: an action may have closed and opened it again, or opened one itself.
            project = new SelectionSet().GetCurrentProject(false);
            if (project != null)
            {
                Console.WriteLine("Messages:");
                foreach (var message in new PrjMessagesCollection(project)) Console.WriteLine("  " + message);
                project.Close();
            }
            module.OnExit();
            return failures;
        }

        /// <summary>
        /// The user: clicks the next given text (a button, a check box, an item of a context menu) in the
        /// dialog that is open, selects its list's row N for "#N", presses F1 for "F1", picks the folder of
        /// a folder path in the dialog's folder tree, and says so.
        /// </summary>
        private static void Click()
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dialog == null || Clicks.Count == 0) return;
            string text = Clicks.Peek();
            var control = Controls(dialog).OfType<ButtonBase>().FirstOrDefault(c => c.Text == text && c.Enabled && c.Visible);
            var menuItem = Controls(dialog).Where(c => c.ContextMenuStrip != null).SelectMany(c => c.ContextMenuStrip.Items.Cast<ToolStripItem>())
                                           .FirstOrDefault(i => i.Text == text && i.Available);
            var list = Controls(dialog).OfType<ListBox>().FirstOrDefault();
            var tree = Controls(dialog).OfType<TreeView>().FirstOrDefault();
            int row = 0;
            bool selectsRow = text.StartsWith("#") && int.TryParse(text.Substring(1), out row) && list != null && list.Items.Count >= row;
            bool picksFolder = tree != null && Path.IsPathRooted(text);
            if (control == null && menuItem == null && !selectsRow && !picksFolder && text != "F1") return;
            Clicks.Dequeue();
            Console.WriteLine("Dialog \"{0}\" ({1}): {2}", dialog.Text, string.Join(" | ", Controls(dialog).OfType<Label>().Select(l => l.Text).Where(t => t.Length > 0)), text);
            // After this tick, so that a dialog the click opens gets the next clicks.
            dialog.BeginInvoke((MethodInvoker)delegate
            {
                var checkBox = control as CheckBox;
                if (checkBox != null) checkBox.Checked = !checkBox.Checked;
                else if (control != null) ((Button)control).PerformClick();
                else if (menuItem != null) menuItem.PerformClick();
                else if (selectsRow) list.SetSelected(row - 1, true);
                // Mono's folder browser tree selects the node of a path through its SelectedPath.
                else if (picksFolder) tree.GetType().GetProperty("SelectedPath").SetValue(tree, text);
                else typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { new HelpEventArgs(Point.Empty) });
            });
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }
    }
}
