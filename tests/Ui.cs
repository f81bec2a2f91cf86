using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PCClass;

namespace Tests
{
    /// <summary>
    /// Drives the program as a user does: the main window built as Main builds it, its menus
    /// clicked, and the modal dialogs they open answered by a timer that finds them by title.
    /// </summary>
    static class Ui
    {
        /// <summary>Runs a test body on a fresh STA thread, as Windows Forms wants, and rethrows its failure.</summary>
        public static void Run(Action body)
        {
            Exception failure = null;
            Thread t = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { failure = e; }
                finally { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose(); }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (failure != null) throw new Exception("in the UI thread: " + failure.Message, failure);
        }

        public static UserControl2 MainWindow()
        {
            UserControl2 w = new UserControl2();
            w.Show();
            Application.DoEvents();
            return w;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks the menu item with this text, as the user does.</summary>
        public static void Click(Form window, params string[] path)
        {
            ToolStripItemCollection items = window.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            item.PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// When a form with this title opens (a dialog or a message box), hands it to answer once.
        /// A System.Windows.Forms.Timer, since the dialog blocks the test's own code.
        /// </summary>
        public static void WhenOpen(string title, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Text == title && o.Visible);
                if (f == null) return;
                timer.Stop();
                timer.Dispose();
                f.BeginInvoke(new Action(() => answer(f)));
            };
            timer.Start();
        }
    }
}
