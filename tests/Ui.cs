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
        [ThreadStatic] static Exception answerFailure;

        /// <summary>Runs a test body on a fresh STA thread, as Windows Forms wants, and rethrows its failure.</summary>
        public static void Run(Action body)
        {
            Exception failure = null;
            Thread t = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { failure = e; }
                finally { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose(); }
                failure = answerFailure ?? failure;
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            if (!t.Join(60000))
                throw new TimeoutException("left open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.Text)));
            if (failure != null) throw new Exception("in the UI thread: " + failure.Message, failure);
        }

        public static MainForm MainWindow()
        {
            MainForm w = new MainForm();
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
                f.BeginInvoke(new Action(() =>
                {
                    try { answer(f); }
                    catch (Exception failure) { answerFailure = answerFailure ?? failure; f.Close(); }
                }));
            };
            timer.Start();
        }

        /// <summary>Answers the message box or dialog with this title by pressing a button.</summary>
        public static void Press(string title, string button)
        {
            WhenOpen(title, f => Press(f, button));
        }

        public static void Press(Form f, string button)
        {
            Controls(f).OfType<Button>().Single(b => b.Text == button).PerformClick();
        }

        public static System.Collections.Generic.IEnumerable<Control> Controls(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Controls(k)));
        }

        /// <summary>Answers a ValueForm with this title: types the text, or ticks the check box, and presses Принять.</summary>
        public static void Type(string title, string text)
        {
            WhenOpen(title, f =>
            {
                foreach (TextBox t in f.Controls.OfType<TextBox>()) t.Text = text;
                foreach (CheckBox c in f.Controls.OfType<CheckBox>()) c.Checked = text == "да";
                Press(f, "Принять");
            });
        }

        /// <summary>Answers a ValueForm with a grid or a tree: selects the row or node that shows this text and presses Принять.</summary>
        public static void Pick(string title, string text)
        {
            WhenOpen(title, f =>
            {
                foreach (DataGridView g in f.Controls.OfType<DataGridView>())
                    g.CurrentCell = g.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).First(c => text.Equals(c.Value));
                foreach (TreeView t in f.Controls.OfType<TreeView>())
                    t.SelectedNode = All(t.Nodes).First(n => n.Text == text);
                Press(f, "Принять");
            });
        }

        static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        /// <summary>Types a value into a grid's cell as the user does: the cell made current, edited and left.</summary>
        public static void Edit(DataGridView grid, int row, string column, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(false);
            grid.EditingControl.Text = text;
            grid.EndEdit();
            Application.DoEvents();
        }

        /// <summary>Presses a key as the focused control hands it to this one (Enter, Tab, Escape), or as a key down (Delete).</summary>
        public static void Key(Control control, Keys key)
        {
            Protected(control, key == Keys.Delete ? "OnKeyDown" : "ProcessDialogKey", key == Keys.Delete ? (object)new KeyEventArgs(key) : key);
        }

        /// <summary>Clicks the middle of a grid's cell with the left button, as the mouse does.</summary>
        public static void Click(DataGridView grid, int row, string column)
        {
            System.Drawing.Rectangle r = grid.GetCellDisplayRectangle(grid.Columns[column].Index, row, false);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            Protected(grid, "OnMouseDown", e);
            Protected(grid, "OnMouseUp", e);
            Protected(grid, "OnMouseClick", e);
        }

        /// <summary>Calls a control's protected handler, as the message loop does, and rethrows what it throws.</summary>
        public static void Protected(Control control, string method, object argument)
        {
            try { control.GetType().GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new[] { argument }); }
            catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
            Application.DoEvents();
        }

        /// <summary>Selects the grid's row whose cell in this column holds the value, as a click does.</summary>
        public static void Select(DataGridView grid, string column, object value)
        {
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => value.Equals(r.Cells[column].Value));
            grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            Application.DoEvents();
        }

        /// <summary>Types a path into Mono's file dialog with this title and presses Save or Open.</summary>
        public static void ChooseFile(string title, string path)
        {
            WhenOpen(title, f =>
            {
                f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                f.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            });
        }
    }
}
