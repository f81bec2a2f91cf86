/*
 * Builds a small modal editor whose shape depends on the constructor used: a tree, a grid bound to
 * a DataTable, or an input control chosen by PropertyType. Each shape fills the 500 by 300 form
 * with its main control and overlays Accept and Cancel buttons anchored bottom right, whose dialog
 * results end a ShowDialog call with OK or Cancel. The created controls sit in internal fields
 * that code in the same assembly can read after the dialog closes; fields a constructor does not
 * create stay null.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ProductCatalog00Rel
{
    class ValueForm : Form
    {
        internal TextBox tb;
        internal CheckBox cb;
        internal TreeView tree;
        internal DataGridView grid;
        /// <summary>
        /// Only the header is used here; the tree is created empty.
        /// </summary>
        internal ValueForm(string header, DataTable ptab, Guid parentid)
        {
            Width = 500; Height = 300; Text = header;
            
            tree = new TreeView(); tree.Dock = DockStyle.Fill; Controls.Add(tree);
            // Positions come from the form size and the default 75 by 23 button: Accept sits at
            // (500 − 225, 300 − 69) = (275, 231) and Cancel at x = 500 − 112.5, truncated to 387.
            // Bottom-right anchoring keeps that gap when the form is resized.
            Button b = new Button(); b.Location = new Point(Width - b.Width * 3, Height - b.Height * 3); b.Text = "Принять"; b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right; b.DialogResult = DialogResult.OK;
            Controls.Add(b);
            b = new Button(); b.Location = new Point((int)(Width - b.Width * 1.5), Height - b.Height * 3); b.Text = "Отменить"; b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;b.DialogResult = DialogResult.Cancel;
            Controls.Add(b);
            // The fill-docked tree goes to the back of the z-order, so the buttons stay drawn on
            // top of it.
            tree.SendToBack();
        }
        internal ValueForm(string header, DataTable tab, string[] headers, bool[] readOnly, bool canChange)
        {
            Width = 500; Height = 300; Text = header;

            // Double-clicking a cell in any column after the second, outside the header row,
            // treats its value as an image file path and opens it in a separate non-modal
            // scrolling window; DBNull cells are ignored, and the bitmap is disposed when that
            // window closes so the file is released.
            grid = new DataGridView(); grid.Dock = DockStyle.Fill; grid.DataSource = tab; grid.CellDoubleClick += (e, ce) => { if (1 < ce.ColumnIndex && ce.RowIndex != -1) { object o = grid.Rows[ce.RowIndex].Cells[ce.ColumnIndex].Value; if (o is DBNull) { return; } PictureBox p = new PictureBox(); p.Image = new Bitmap((string)o); p.AutoSize = true; Form f = new Form() { Controls = { p }, AutoScroll = true, Text = (string)o }; f.FormClosed += (s, a) => p.Image.Dispose(); f.Show(); } };
            Controls.Add(grid);
            Button b = new Button(); b.Location = new Point(Width - b.Width * 3, Height - b.Height * 3); b.Text = "Принять"; b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right; b.DialogResult = DialogResult.OK;
            Controls.Add(b);
            b = new Button(); b.Location = new Point((int)(Width - b.Width * 1.5), Height - b.Height * 3); b.Text = "Отменить"; b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right; b.DialogResult = DialogResult.Cancel;
            Controls.Add(b);
            grid.SendToBack();
        }
        /// <summary>
        /// Layout depends on t. Text and Number get a multiline box, Check gets a checkbox, and
        /// File gets a path box with a scrollable picture area.
        /// </summary>
        internal ValueForm(string header, PropertyType t, string prompt)
        {
            Width = 500; Height = 300; Text = header;
            // p1 stays null except in the File branch, which is the only branch that later sends
            // it to the back.
            Panel p1 = null;

            if (t == PropertyType.Text || t == PropertyType.Number)
            {
                tb = new TextBox();tb.Multiline = true; tb.Text = prompt;
                tb.Dock = DockStyle.Fill;
                Controls.Add(tb);
            }
            else if(t == PropertyType.Check)
            {
                // The checkbox is not docked, so it keeps its default top-left place and needs no
                // reordering later.
                cb = new CheckBox();
                cb.Text = prompt;
                Controls.Add(cb);
            }
            else if (t == PropertyType.File)
            {
                // The path box spans the form width and stretches with it; the panel below starts
                // at the box's bottom and takes 300 minus the box height minus 30 in height.
                tb = new TextBox(); tb.Multiline = false; tb.Width = Width; tb.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                Controls.Add(tb);
                p1 = new Panel(); p1.Top = tb.Bottom; p1.Width = Width - 20; p1.Height = Height - tb.Height - 30; Controls.Add(p1); p1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
                // An AutoSize picture inside an AutoScroll panel grows to the image size, and the
                // panel scrolls when the image is larger than the visible area.
                PictureBox p = new PictureBox(); p1.Controls.Add(p); p.AutoSize = true; p1.AutoScroll = true;
                // These two buttons sit above Accept and Cancel at y = 300 − 23 × 4.5 = 196.5,
                // truncated to 196.
                Button b = new Button(); b.Location = new Point((int)(Width - b.Width * 1.5), (int)(Height - b.Height * 4.5)); b.Text = "Файл"; b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                Controls.Add(b);
                b = new Button(); b.Location = new Point(Width- b.Width * 3, (int)(Height - b.Height * 4.5)); b.Text = "Папка"; b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                Controls.Add(b);
                // Choosing a folder puts its path in the box and clears the preview image;
                // cancelling the folder dialog leaves both unchanged.
                b.Click += (e, ce) => { FolderBrowserDialog d = new FolderBrowserDialog(); if(d.ShowDialog() == DialogResult.OK) { tb.Text = d.SelectedPath; p.Image = null; } };
            }
            Button b1 = new Button(); b1.Location = new Point(Width - b1.Width * 3, Height - b1.Height * 3); b1.Text = "Принять"; b1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;b1.DialogResult = DialogResult.OK;
            Controls.Add(b1);
            b1 = new Button(); b1.Location = new Point((int)(Width - b1.Width * 1.5), Height - b1.Height * 3); b1.Text = "Отменить"; b1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right; b1.DialogResult = DialogResult.Cancel;
            Controls.Add(b1);
            // The main control goes to the back so the buttons remain visible over it; the Check
            // branch returns because its checkbox is not docked and does not reach the buttons.
            if (t == PropertyType.Text || t == PropertyType.Number)
                tb.SendToBack();
            else if (t == PropertyType.Check)
                return;
            else if (t == PropertyType.File)
                p1.SendToBack();
        }
    } 
}
