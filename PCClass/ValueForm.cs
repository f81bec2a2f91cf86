/*
 * Shows one of three modal dialogs, chosen by the constructor overload: a tree for picking a node,
 * a bound table to view or edit, or an input for a single text, number, checkbox or file/folder
 * value. The caller creates the form, shows it and checks the DialogResult set by the
 * Принять/Отменить buttons. It then reads the public field filled by that overload: tree, grid, tb
 * or cb. SetupGridHeader is shared with other grids; it hides or removes bound columns by
 * position. The table viewer opens a double-clicked cell's value as an image, or else hands it to
 * the shell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
namespace PCClass
{
    sealed class ValueForm : Form
    {
        /// <summary>
        /// Set only by the Text/Number and File overload; null otherwise, so callers must read
        /// the field that matches the type they asked for.
        /// </summary>
        internal TextBox tb;
        internal CheckBox cb;
        internal TreeView tree;
        internal DataGridView grid;
        /// <summary>
        /// Tree picker: ProductForm.FillSubnodes fills the tree from ptab, starting under parentid,
        /// and the caller reads tree.SelectedNode after OK.
        /// </summary>
        internal ValueForm(string header, DataTable ptab, Guid parentid)
        {
            this.ShowInTaskbar = false;
            this.Width = 500; this.Height = 300;
            this.Text = header;
            tree = new TreeView();
            tree.Dock = DockStyle.Fill;
            this.Controls.Add(tree);
            ProductForm.FillSubnodes(ptab, tree.Nodes, parentid);
            Button b = new Button();
            // With the default 75x23 button on the 500x300 form, Принять lands at (500-225,
            // 300-69) = (275, 231) and Отменить at (387, 231). Anchoring keeps both pinned to the
            // bottom-right corner on resize.
            b.Location = new Point(Width - b.Width * 3, Height - b.Height * 3);
            b.Text = "Принять";
            b.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            b.DialogResult = DialogResult.OK;
            this.Controls.Add(b);
            b = new Button();
            b.Location = new Point((int)(Width - b.Width * 1.5), Height - b.Height * 3);
            b.Text = "Отменить";
            b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            b.DialogResult = DialogResult.Cancel;
            this.Controls.Add(b);
            // The tree fills the client area, so it is sent behind the buttons to keep them
            // visible over it.
            tree.SendToBack();
            // Mono destroys a closed dialog's handles, and the tree forgets its selected node with its own
            FormClosed += (sender, e) => Controls.Remove(tree);
        }
        internal static void SetupGridHeader(DataGridView grid, string[] headers, bool[] readOnly)
        {
            grid.RowHeadersWidth = 25;
            var list = new List<DataGridViewColumn>();
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                // Removal is deferred to the loop below, because removing here would shift later
                // columns and break the match between headers[i] and column i.
                if (headers[i] == null)
                    list.Add(grid.Columns[i]);
                else if (headers[i] == "")
                {
                    grid.Columns[i].Width = grid.Columns[i].MinimumWidth; // .NET clamps 0 to MinimumWidth, Mono throws
                    grid.Columns[i].Resizable = DataGridViewTriState.False;
                }
                else
                {
                    grid.Columns[i].HeaderText = headers[i];
                    grid.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    grid.Columns[i].ReadOnly = readOnly[i];
                }
            }
            foreach (DataGridViewColumn c in list)
                grid.Columns.Remove(c);
        }
        /// <summary>
        /// Table viewer/editor. When canChange is true, OK commits the table's pending edits and
        /// Cancel rolls them back; otherwise the buttons only close the dialog.
        /// </summary>
        internal ValueForm(string header, DataTable tab, string[] headers, bool[] readOnly, bool canChange)
        {

            this.ShowInTaskbar = false;
            this.Width = 500; this.Height = 300;
            this.Text = header;
            grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            this.Controls.Add(grid);
            grid.Handle.ToString(); // Mono drops the generated columns when the handle comes after binding
            grid.DataSource = tab;
            grid.RowLeave += (sender, e) => grid.BindingContext[tab].EndCurrentEdit(); // as .NET does; Mono loses the edit when the new row is entered
            // Columns are generated when DataSource is assigned above. Turning generation off
            // afterwards keeps that set, so SetupGridHeader's removals and captions stay in place.
            grid.AutoGenerateColumns = false;
            SetupGridHeader(grid, headers, readOnly);
            if (canChange)
                for (int i=2;i<grid.Columns.Count;i++)
                    grid.Columns[i].CellTemplate.Style.ForeColor = Color.Blue;
            Button b = new Button();
            b.Location = new Point(Width - b.Width * 3, Height - b.Height * 3);
            b.Text = "Принять";
            b.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            b.DialogResult = DialogResult.OK;
            this.Controls.Add(b);
            if (canChange)
                b.Click += (e, n) => { tab.AcceptChanges(); };

            b = new Button();
            b.Location = new Point((int)(Width - b.Width * 1.5), Height - b.Height * 3);
            b.Text = "Отменить";
            b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            b.DialogResult = DialogResult.Cancel;
            this.Controls.Add(b);
            if (canChange)
                b.Click += (e, n) => { tab.RejectChanges(); };

            grid.SendToBack();
            grid.CellDoubleClick += (object sender, DataGridViewCellEventArgs e) =>
            {
                // Skips the first two columns and the header row (RowIndex -1).
                if (1 < e.ColumnIndex && e.RowIndex != -1)
                {
                    object value = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    if (value is DBNull)
                        return;
                    // Fallback chain for a path value: first try to load it as a bitmap and show
                    // it in a scrollable, non-modal viewer. If that throws (not an image, missing
                    // file, or a non-string value), let the shell open it with its associated
                    // program. If that also fails, report whether the file is missing or only of
                    // an unknown type.
                    try
                    {
                        var pb = new PictureBox();
                        pb.Image = new Bitmap((string)value);
                        pb.AutoSize = true;
                        var f = new Form() {Controls={pb}, AutoScroll=true, Text=(string)value};
                        f.FormClosed += (s, a) => pb.Image.Dispose(); // frees the file
                        f.Show();
                    }
                    catch
                    {
                        try
                        {
                            Process.Start((string)value);
                        }
                        catch
                        {
                            if (!File.Exists(value as string)) // a number or a date is no file either
                            {
                                MessageBox.Show("Файл не существует!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            MessageBox.Show("Файл невозможно открыть: не известен тип файла!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                   }
                }
            };
        }
        /// <summary>
        /// Single-value input. Text and Number share a multiline text box prefilled with prompt.
        /// Check uses a checkbox captioned with prompt. File gives an empty path box, a scrolling
        /// image preview and Файл/Папка browse buttons. Any other type gets only the OK/Cancel
        /// buttons.
        /// </summary>
        internal ValueForm(string header, PropertyType t, string prompt)
        {
            {
                this.ShowInTaskbar = false;
                this.Width = 500; this.Height = 300;
                this.Text = header;
                PictureBox pb = null;
                Panel pan = null;
                if (t == PropertyType.Text || t == PropertyType.Number)
                {
                    tb = new TextBox();
                    tb.Multiline = true;
                    tb.Text = prompt;
                    tb.Dock = DockStyle.Fill;
                    this.Controls.Add(tb);
                }
                else if (t == PropertyType.Check)
                {
                    cb = new CheckBox();
                    cb.Text = prompt;
                    this.Controls.Add(cb);
                }
                else if (t==PropertyType.File)
                {
                    tb = new TextBox();
                    tb.Multiline = false; tb.Width = Width;
                    tb.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
                    Controls.Add(tb);
                    // The panel sits just below the text box and fills the rest of the form. With
                    // AutoScroll and an AutoSize picture box, large images scroll instead of being
                    // cropped.
                    pan = new Panel(); pan.Top = tb.Bottom; pan.Width = Width - 20; pan.Height = Height - tb.Height - 30;
                    this.Controls.Add(pan);
                    pan.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom);
                    pb = new PictureBox();
                    pan.Controls.Add(pb);
                    pb.AutoSize = true;
                    pan.AutoScroll = true;
                    Button b = new Button();
                    // Placed 4.5 button heights above the bottom edge, at (387, 196) for the
                    // default size, so the browse buttons sit in a row above OK/Cancel.
                    b.Location = new Point((int)(Width - b.Width * 1.5), (int)(Height-b.Height*4.5));
                    b.Text = "Файл";
                    b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                    Controls.Add(b);
                    b.Click += (e, n)=>
                    {
                        OpenFileDialog ofd = new OpenFileDialog();
                        if (ofd.ShowDialog() == DialogResult.OK)
                        {
                            tb.Text = ofd.FileName;
                            if (pb.Image != null) pb.Image.Dispose(); // frees the file chosen before
                            // A file that is not a readable image clears the preview instead of
                            // failing; the path is still kept in tb.
                            try
                            {
                                pb.Image = new Bitmap(ofd.FileName);
                            }
                            catch
                            {
                                pb.Image = null;
                            }
                        }
                    };
                    b = new Button();
                    b.Location = new Point(Width - b.Width * 3, (int)(Height - b.Height * 4.5));
                    b.Text = "Папка";
                    b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                    Controls.Add(b);
                    b.Click += (e, n)=>
                    {
                        FolderBrowserDialog ofd = new FolderBrowserDialog();
                        if (ofd.ShowDialog() == DialogResult.OK)
                        {
                            tb.Text = ofd.SelectedPath;
                            if (pb.Image != null) pb.Image.Dispose();
                            // A folder has no preview, so any image left from an earlier file
                            // choice is cleared.
                            pb.Image = null;
                        }
                    };
                }
                Button b1 = new Button();
                b1.Location = new Point(Width - b1.Width * 3, Height - b1.Height * 3);
                b1.Text = "Принять";
                b1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
                b1.DialogResult = DialogResult.OK;
                this.Controls.Add(b1);
                b1 = new Button();
                b1.Location = new Point((int)(Width - b1.Width * 1.5), Height - b1.Height * 3);
                b1.Text = "Отменить";
                b1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                b1.DialogResult = DialogResult.Cancel;
                this.Controls.Add(b1);
                // The docked fill controls (text box or preview panel) go behind the buttons. The
                // checkbox is not docked and needs no reordering.
                if (t == PropertyType.Text || t == PropertyType.Number)
                    tb.SendToBack(); 
                else if (t == PropertyType.Check)
                { }
                else if (t == PropertyType.File)
                    pan.SendToBack();
            }
        }
    }
}
