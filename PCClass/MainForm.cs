/*
 * Runs the catalogue's main window. At start it either loads a catalogue file named on the command
 * line or builds an empty catalogue, then wires the grid, filter, menu and file events inside the
 * constructor. All handlers share the DataSet in `data`: CreateDB replaces it, and the Fill… and
 * SetupGrids calls follow each load or new catalogue. Ticks in the property grid and in the main
 * grid's export column feed id lists before GetResultTable is called. Filter choices are kept as
 * text in rows of the filter table keyed by property id. Saving goes through WriteFile, and the
 * new, open and close paths first offer to save whenever `modified` is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Management;
using System.IO.Compression;
using System.Xml;

namespace PCClass
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Ids of properties whose "oblic" box is ticked in the property grid; cleared and rebuilt
        /// from every row on each cell change there.
        /// </summary>
        private List<int> obligatoryProps = new List<int>();
        /// <summary>
        /// Ids of properties whose "visic" box is ticked, rebuilt together with obligatoryProps by
        /// the same handler.
        /// </summary>
        private List<int> visibleProps = new List<int>();
        /// <summary>
        /// Ids of main-grid rows ticked in the export column; an id is added only if absent, so it
        /// holds no duplicates, and is removed when its tick is cleared.
        /// </summary>
        private List<int> exportProds = new List<int>();
        /// <summary>
        /// Path of the catalogue last opened or saved; null means the catalogue has no file yet, so
        /// Save falls back to the save dialog.
        /// </summary>
        private string filename = null;
        /// <summary>
        /// Set after loads into a new catalogue and after dialogs report changes, and cleared by
        /// WriteFile only when it writes this catalogue; the Idle handler copies it into the Save
        /// menu item's Enabled state.
        /// </summary>
        internal bool modified = false;
        /// <summary>
        /// While true, the main grid's cell-change handler returns before it looks at the export
        /// column, so exportProds stays untouched.
        /// </summary>
        private bool blockMainGridCellValueChanged = false;
        /// <summary>
        /// The whole catalogue. The open handler keeps the old reference and puts it back if
        /// reading a new file fails.
        /// </summary>
        internal DataSet data;
        /// <summary>
        /// productSource and productPropertySetSource call their Follow… handlers on both position
        /// and list changes; propertySource calls its handler on position changes only.
        /// </summary>
        internal BindingSource productSource = new BindingSource();
        internal BindingSource productPropertySetSource = new BindingSource();
        internal BindingSource productPropertyValuesSource = new BindingSource();
        internal BindingSource propertySource = new BindingSource();
        /// <summary>
        /// The value grid's source for every property type except Agent, which binds the agents
        /// table directly.
        /// </summary>
        internal BindingSource filterSource = new BindingSource();

        /// <summary>
        /// WinForms and its common dialogs need a single-threaded COM apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Visual styles and text rendering must be set before the first form is created, so
            // they come before Run.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Three blocks, in order: load or create the catalogue and set up the grids; hook grid,
        /// filter and menu events; then file commands sharing one save dialog. The Idle hook comes
        /// last.
        /// </summary>
        public MainForm()
        {
            // Declared outside the first block so the main grid's export handler, added later, can
            // compare column indexes against it.
            DataGridViewCheckBoxColumn excb;
            {
                InitializeComponent();
                // Moving through products or property sets runs the Follow… handlers that keep
                // dependent views in step.
                productSource.PositionChanged += FollowProduct;
                productPropertySetSource.PositionChanged += FollowPropertySet;
                // Mono raises no PositionChanged when a deletion moves the current row
                productSource.ListChanged += FollowProduct;
                productPropertySetSource.ListChanged += FollowPropertySet;
                propertySource.PositionChanged += FollowProperty;

                // Both columns go in at index 0, so "visic" ends up first and "oblic" second,
                // ahead of the generated columns.
                propertyGrid.Columns.Insert(0, new DataGridViewCheckBoxColumn() { Name = "oblic", HeaderText = "обяз." });
                propertyGrid.Columns.Insert(0, new DataGridViewCheckBoxColumn() { Name = "visic", HeaderText = "показ." });
                // The export column is appended after any existing columns; the name "export" is
                // what the export handler reads from each row.
                excb = new DataGridViewCheckBoxColumn();
                mainGrid.Columns.Add(excb);
                excb.Name = "export";
                excb.HeaderText = "Эксп.";
                // Mono drops a grid's generated columns when its handle is created after binding
                foreach (Control grid in new Control[] { propertyGrid, valueGrid, mainGrid }) grid.Handle.ToString();
                // загрузка файла при запуске
                string[] cmd = Environment.GetCommandLineArgs();
                // Argument 0 is the program itself, so a second entry is the catalogue to open.
                if (cmd.Length > 1)
                {
                    try
                    {
                        // Builds a fresh DataSet first, so ReadXml fills an empty catalogue with
                        // the expected tables.
                        CreateDB();

                        // The extension is taken from the last '.', so "shop.catalog" gives
                        // ".catalog"; the match is case-sensitive, and a name with no dot makes
                        // Substring(-1) throw, which ends in the error message below.
                        using (FileStream fs = new FileStream(cmd[1], FileMode.Open)) // closed on an error too, and no file is made
                            if (cmd[1].Substring(cmd[1].LastIndexOf('.')) == ".catalog")
                            {
                                // Skips a header of 3 + 16 + 16 = 35 bytes, the same size as the
                                // header WriteFile writes; the bytes read are discarded.
                                byte[] d = new byte[16];
                                fs.Read(d, 0, 3);
                                fs.Read(d, 0, 16);
                                fs.Read(d, 0, 16);
                                // The XML is inflated through two chained deflate streams.
                                // leaveOpen is true on both, so each stream is closed in turn from
                                // the innermost outward.
                                DeflateStream z = new DeflateStream(fs, CompressionMode.Decompress, true);
                                DeflateStream z2 = new DeflateStream(z, CompressionMode.Decompress, true);
                                // With DTDs prohibited, a file containing a DOCTYPE makes the
                                // reader throw, which lands in the catch.
                                data.ReadXml(XmlReader.Create(z2, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }));
                                z2.Close();
                                z.Close();
                                fs.Close();
                            }
                            else
                                throw new Exception("File Extension error!");

                        // The file name and title are set only after the read succeeded.
                        filename = cmd[1];
                        // These calls run after the read so they work on the loaded tables.
                        FillPropertyTypeDenominations();
                        FillProductDenominations();
                        SetupGrids();
                        this.Text = filename.Substring(filename.LastIndexOf(Path.DirectorySeparatorChar) + 1) + " - ProductCatalog";
                        // Cleared last, after the setup calls, so a freshly loaded catalogue
                        // starts unmodified.
                        modified = false;
                    }
                    catch
                    {
                        MessageBox.Show("Ошибка при чтении файла!", "ProductCatalog", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Any failure in the load, setup or title steps ends the process with exit
                        // code 1 before the window appears.
                        Environment.Exit(1);
                    }
                }
                else //New Database
                {
                    // An empty catalogue counts as modified, which enables Save and makes closing
                    // ask first.
                    CreateDB();
                    InitializeDB();

                    FillPropertyTypeDenominations();
                    FillProductDenominations();
                    SetupGrids();
                    this.Text = "без имени - ProductCatalog";
                    modified = true;
                }

                // Products cannot be added or removed in the main grid itself; the product dialog
                // does that.
                mainGrid.AllowUserToAddRows = mainGrid.AllowUserToDeleteRows = false;
            }
            {
                // Rebuilds both lists from every row on any change. Cells whose value is not a
                // bool (an unset box) count as unticked. For example, ticks on "oblic" for ids 3
                // and 7 and on "visic" for id 7 give obligatoryProps {3, 7} and visibleProps {7}.
                propertyGrid.CellValueChanged += new DataGridViewCellEventHandler((sender, e) =>
                {
                    obligatoryProps.Clear();
                    visibleProps.Clear();
                    foreach (DataGridViewRow dgvr in propertyGrid.Rows)
                    {
                        if (dgvr.Cells["oblic"].Value is bool && (bool)dgvr.Cells["oblic"].Value)
                            obligatoryProps.Add((int)dgvr.Cells["id"].Value);
                        if (dgvr.Cells["visic"].Value is bool && (bool)dgvr.Cells["visic"].Value)
                            visibleProps.Add((int)dgvr.Cells["id"].Value);
                    }
                    // Called only after both lists are complete.
                    GetResultTable();
                });
                // The tree stays hidden until a Classification property is selected.
                filterTree.Visible = false;
                // Collects the ticked nodes' GUIDs via CollateChecks and stores them, quoted and
                // comma-joined, as the selected property's filter. For GUIDs a and b the loop
                // builds ",'a','b'", and Substring(1) drops the leading comma to give "'a','b'".
                // No ticks store "".
                filterTree.AfterCheck += new TreeViewEventHandler((sender, e) =>
                {
                    List<Guid> chosenGuids = CollateChecks(filterTree.Nodes, false);
                    String strg = "";
                    foreach (Guid i in chosenGuids)
                        strg += ",'" + i + "'";

                    // The selected property is the row of the first selected cell; its id keys the
                    // filter row.
                    int pid = (int)propertyGrid.Rows[propertyGrid.SelectedCells[0].RowIndex].Cells["id"].Value;
                    // A DataTable.Select expression such as "propertyid=5". A property has at most
                    // one filter row here, because one is added only when none is found.
                    DataRow[] drs = data.Tables["filter"].Select("propertyid=" + pid);
                    if (drs.Length == 0)
                    {
                        DataRow i = data.Tables["filter"].NewRow();
                        i["propertyid"] = pid;
                        i["stringvalue"] = (strg == "") ? "" : strg.Substring(1);
                        data.Tables["filter"].Rows.Add(i);
                    }
                    else
                        drs[0]["stringvalue"] = (strg == "") ? "" : strg.Substring(1);
                });
                // The agent view's check column. It stays null until an Agent property is first
                // selected, and the value grid's change handler ignores everything until then.
                DataGridViewCheckBoxColumn cb = null;
                // Clearing the selection and reselecting the current row raises SelectionChanged
                // again, which rebuilds the value grid from the filter table.
                Action filterRowDone = () => // Mono's grid keeps stale rows after one is added or deleted: set up anew
                {
                    EndFilterEdit();
                    propertyGrid.ClearSelection();
                    propertyGrid.CurrentRow.Selected = true;
                };
                // Posted through BeginInvoke so it runs after the edit has finished. The rebuild
                // happens only if the current cell has gone or moved to another row; moving within
                // the edited row keeps the grid as it is.
                valueGrid.CellEndEdit += (sender, e) => BeginInvoke(new Action(() => // once Mono's grid has left the cell
                {
                    if (valueGrid.CurrentCell == null || valueGrid.CurrentCell.RowIndex != e.RowIndex) filterRowDone();
                }));
                valueGrid.KeyDown += (sender, e) => // Mono keeps a deleted current cell, and the next move throws: rows go off it
                {
                    // Acts only on the Delete key and only where deleting is allowed, that is, in
                    // the filter view and not the agent view.
                    if (e.KeyCode != Keys.Delete || !valueGrid.AllowUserToDeleteRows) return;
                    List<DataGridViewRow> rows = new List<DataGridViewRow>();
                    // The placeholder row for new entries is left out, so only rows bound to data
                    // are deleted.
                    foreach (DataGridViewRow r in valueGrid.SelectedRows) if (!r.IsNewRow) rows.Add(r);
                    valueGrid.CurrentCell = null;
                    // Deleting through the DataRowView removes the row from the filter table
                    // behind filterSource.
                    foreach (DataGridViewRow r in rows) ((DataRowView)r.DataBoundItem).Delete();
                    BeginInvoke(filterRowDone);
                };
                valueGrid.CellContentClick += (sender, e) => // Mono adds the new row again under a click: its tick goes to the row being added
                {
                    // When the current check cell sits on a later row than the clicked one, the
                    // clicked cell's editing value is copied onto it. For example, a click on row
                    // 2 while row 3 is current gives row 3 row 2's tick.
                    DataGridViewCheckBoxCell added = valueGrid.CurrentCell as DataGridViewCheckBoxCell;
                    if (added != null && e.RowIndex < added.RowIndex)
                        added.EditingCellFormattedValue = ((DataGridViewCheckBoxCell)valueGrid[e.ColumnIndex, e.RowIndex]).EditingCellFormattedValue;
                };
                valueGrid.DataError += (sender, e) => // Mono parses no emptied cell to DBNull, as .NET does
                {
                    // Only an edit whose text has been emptied is handled; other data errors are
                    // left as they are.
                    if (!valueGrid.IsCurrentCellInEditMode || valueGrid.EditingControl.Text != "") return;
                    // Stores DBNull, then cancels the edit so the unparsable empty text is not
                    // applied again.
                    valueGrid.CurrentCell.Value = DBNull.Value;
                    valueGrid.CancelEdit();
                };
                // Mirrors the agent checks into the filter table in the same quoted, comma-joined
                // form the tree uses. Changes in any other column are ignored.
                valueGrid.CellValueChanged += new DataGridViewCellEventHandler((sender, e) =>
                {
                    // The index is looked up each time because columns are inserted and removed
                    // whenever the selected property changes.
                    if (cb == null || e.ColumnIndex != valueGrid.Columns.IndexOf(cb)) return;
                    String strg = "";
                    foreach (DataGridViewRow i in valueGrid.Rows)
                        if (i.Cells["check"].Value is bool && (bool)i.Cells["check"].Value)
                            strg += ",'" + (Guid)i.Cells["uid"].Value + "'";

                    int pid = (int)propertyGrid.Rows[propertyGrid.SelectedCells[0].RowIndex].Cells["id"].Value;
                    DataRow[] drs = data.Tables["filter"].Select("propertyid=" + pid);
                    if (drs.Length == 0)
                    {
                        DataRow i = data.Tables["filter"].NewRow();
                        i["propertyid"] = pid;
                        i["stringvalue"] = (strg == "") ? "" : strg.Substring(1);
                        data.Tables["filter"].Rows.Add(i);
                    }
                    else
                        drs[0]["stringvalue"] = (strg == "") ? "" : strg.Substring(1);
                });
                // Rebuilds the value area to suit the selected property's type: the agent list
                // with check boxes, a filter grid reduced to that type's columns, or the
                // classification tree.
                propertyGrid.SelectionChanged += new EventHandler((e, dea) =>
                {
                    // With nothing selected the value area is left as it is.
                    if (propertyGrid.SelectedCells.Count == 0) return;

                    int pid = (int)propertyGrid.Rows[propertyGrid.SelectedCells[0].RowIndex].Cells["id"].Value;
                    // The type is read from the stdproperties row with this id and cast to
                    // PropertyType; it picks the branch below.
                    switch ((PropertyType)data.Tables["stdproperties"].Select("id=" + pid)[0]["type"])
                    {
                        case PropertyType.Agent:
                            filterTree.Visible = false;
                            // Columns are generated once with AutoGenerateColumns on, then it is
                            // switched off, so later source changes add no columns.
                            valueGrid.DataSource = data.Tables["agents"];
                            valueGrid.Columns.Clear();
                            valueGrid.AllowUserToAddRows = valueGrid.AllowUserToDeleteRows = false;
                            valueGrid.AutoGenerateColumns = true;
                            valueGrid.DataSource = null; // Mono regenerates the columns only on a new source
                            valueGrid.DataSource = data.Tables["agents"];
                            valueGrid.AutoGenerateColumns = false;
                            // A new check column is made on each selection, and cb is pointed at
                            // it, so the change handler tracks the one now shown.
                            cb = new DataGridViewCheckBoxColumn();
                            cb.Name = "check";
                            cb.HeaderText = "Выбор";
                            valueGrid.Columns.Insert(0, cb);
                            // Header texts and flags are matched to the columns by position, with
                            // the check column first.
                            ValueForm.SetupGridHeader(valueGrid, new string[] { "Выбор", "", 
                                "Наименование (Имя)", "", "", "" }, new bool[] { 
                                false, true, true, true, true, true });
                            // Parses the stored filter back into GUIDs by splitting on ',' and
                            // trimming quotes: "'a','b'" gives a and b.
                            List<Guid> chosenGuids = new List<Guid>();
                            DataRow[] drs = data.Tables["filter"].Select("propertyid=" + pid);
                            if (drs.Length != 0 && (string)drs[0]["stringvalue"] != "")
                            {
                                string strg = (string)drs[0]["stringvalue"];
                                foreach (string i in strg.Split(','))
                                    chosenGuids.Add(new Guid(i.Trim('\'')));
                            }
                            // Each tick raises CellValueChanged, whose handler rewrites the filter
                            // row from the rows ticked so far, so the row ends up listing the
                            // ticked agents still present in the table.
                            foreach (DataGridViewRow dgvr in valueGrid.Rows)
                                if (chosenGuids.Contains((Guid)dgvr.Cells["uid"].Value))
                                    dgvr.Cells["check"].Value = true;
                            break;

                        // Every other type edits filter rows through filterSource, where rows can
                        // be added and deleted.
                        default:
                            valueGrid.DataSource = filterSource;
                            valueGrid.AllowUserToAddRows = valueGrid.AllowUserToDeleteRows = true;
                            valueGrid.AutoGenerateColumns = true;
                            valueGrid.DataSource = null; // Mono regenerates the columns only on a new source
                            valueGrid.DataSource = filterSource;
                            valueGrid.AutoGenerateColumns = false;

                            // Columns to drop are gathered first and removed after the loops,
                            // since removing while enumerating Columns would alter the collection.
                            List<DataGridViewColumn> todelete = new List<DataGridViewColumn>();

                            filterTree.Visible = false;
                            valueGrid.DataSource = filterSource;

                            // Keeps only the columns that type filters on: "stringvalue" for Text,
                            // "lvalue" and "rvalue" as a range for Number, "boolvalue" for Check.
                            // File drops them all. Classification keeps the columns but shows the
                            // tree instead.
                            switch ((PropertyType)data.Tables["stdproperties"].Select("id=" + pid)[0]["type"])
                            {
                                case PropertyType.Text:
                                    foreach (DataGridViewColumn i in valueGrid.Columns)
                                        if (i.Name != "stringvalue")
                                            todelete.Add(i);
                                    break;
                                case PropertyType.Number:
                                    foreach (DataGridViewColumn i in valueGrid.Columns)
                                        if (i.Name != "lvalue" && i.Name != "rvalue")
                                            todelete.Add(i);
                                    break;
                                case PropertyType.Check:
                                    foreach (DataGridViewColumn i in valueGrid.Columns)
                                        if (i.Name != "boolvalue")
                                            todelete.Add(i);
                                    break;
                                case PropertyType.Classification:
                                    // The tree is refilled from partorder beneath the property's
                                    // subtype GUID, with nodes found in the stored filter
                                    // pre-ticked.
                                    filterTree.Visible = true;
                                    filterTree.CheckBoxes = true;
                                    filterTree.Nodes.Clear();
                                    List<Guid> checkedGuids = new List<Guid>();
                                    DataRow[] treeFilterRows = data.Tables["filter"].Select("propertyid=" + pid);
                                    if (treeFilterRows.Length != 0 && (string)treeFilterRows[0]["stringvalue"] != "")
                                    {
                                        string strg = (string)treeFilterRows[0]["stringvalue"];
                                        foreach (string i in strg.Split(','))
                                            checkedGuids.Add(new Guid(i.Trim('\'')));
                                    }
                                    ProductForm.FillSubnodes(data.Tables["partorder"], filterTree.Nodes,
                                        (Guid)data.Tables["stdproperties"].Select("id=" + pid)[0]["subtype"],
                                        checkedGuids);
                                    filterTree.ExpandAll();
                                    break;
                                case PropertyType.File:
                                    foreach (DataGridViewColumn i in valueGrid.Columns)
                                        todelete.Add(i);
                                    break;
                            }
                            // Any type not listed in the inner switch keeps all of its columns.
                            foreach (DataGridViewColumn i in todelete)
                                valueGrid.Columns.Remove(i); break;
                    }
                });
                // Mono selected the first row when the early handle was bound, before this handler existed
                propertyGrid.ClearSelection();
                // CurrentRow is null when there are no properties; otherwise reselecting it runs
                // the new handler once, to fill the value area.
                if (propertyGrid.CurrentRow != null) propertyGrid.CurrentRow.Selected = true;
                // Keeps exportProds in step with the export column, then refreshes the result.
                mainGrid.CellValueChanged += new DataGridViewCellEventHandler((sender, e) =>
                {
                    if (blockMainGridCellValueChanged) return;
                    // Only changes in the export column count.
                    if (excb == null || e.ColumnIndex != mainGrid.Columns.IndexOf(excb)) return;
                    // The export cell's value is cast straight to bool.
                    if ((bool)mainGrid.Rows[e.RowIndex].Cells["export"].Value)
                    {
                        if (!exportProds.Contains((int)mainGrid.Rows[e.RowIndex].Cells["id"].Value))
                            exportProds.Add((int)mainGrid.Rows[e.RowIndex].Cells["id"].Value);
                    }
                    else
                        exportProds.Remove((int)mainGrid.Rows[e.RowIndex].Cells["id"].Value);
                    GetResultTable();
                });
                // A click on a link cell opens the file whose path the cell holds.
                mainGrid.CellContentClick += new DataGridViewCellEventHandler((sender, e) =>
                {
                    // Header clicks (row −1) and non-link columns are ignored.
                    if (!(mainGrid.Columns[e.ColumnIndex] is DataGridViewLinkColumn) || e.RowIndex == -1) return;

                    Object v = mainGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    // An empty cell has nothing to open.
                    if (v is System.DBNull) return;
                    try
                    {
                        // First tries to show the path as an image. Bitmap throws for a file that
                        // isn't a readable image, which passes the path to Process.Start. If that
                        // also fails, the message tells a missing file apart from one with no
                        // handler.
                        PictureBox p = new PictureBox();
                        p.Image = new Bitmap((String)v);
                        p.AutoSize = true;
                        Form viewer = new Form { Controls = { p }, AutoScroll = true, Text = (String)v };
                        viewer.FormClosed += (s, a) => p.Image.Dispose(); // frees the file
                        viewer.Show();
                    }
                    catch
                    {
                        try
                        {
                            System.Diagnostics.Process.Start((String)v);
                        }
                        catch
                        {
                            if (!System.IO.File.Exists((String)v))
                                MessageBox.Show("Файл не существует!", "Ошибка",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            else
                                MessageBox.Show("Файл невозможно открыть: не известен тип файла!", "Ошибка",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                });

                // Edits the agents table in a dialog; only an OK result marks the catalogue
                // modified.
                организациилюдиToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    String header = "Организации и люди";
                    DataTable dt = data.Tables["agents"];
                    String[] headerColumns = { "", "Наименование (Имя)", 
                                                 "Вэб-сайт", "Эл. почта", "Телефоны" };
                    Boolean[] editColumns = { true, false, false, false, false };
                    if (new ValueForm(header, dt, headerColumns, editColumns, true).ShowDialog()
                        == DialogResult.OK) modified = true;
                });
                списокХарактеристикПродукцииToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    // ShowDialog blocks, so the lists and result below are refreshed only after
                    // the dialog closes.
                    new PropertiesForm(this) { selectionButton = { Visible = false, } }.ShowDialog();
                    FillPropertyTypeDenominations();
                    FillProductDenominations();
                    GetResultTable();
                });
                списокПродукцииToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    // Same refresh as for the properties dialog, run once the product dialog
                    // closes.
                    new ProductForm(this).ShowDialog();
                    FillPropertyTypeDenominations();
                    FillProductDenominations();
                    GetResultTable();
                });
                страницаВИнтернетToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    if (Environment.OSVersion.Platform == PlatformID.Unix) // Mono 6 hands no web address to the desktop
                        System.Diagnostics.Process.Start("xdg-open", "http://vendor.example");
                    else
                        System.Diagnostics.Process.Start("http://vendor.example");
                });
                // A modal about box built in code; the button's DialogResult closes it.
                оПрограммеToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    Form f = new Form();
                    f.Text = "О программе";
                    f.FormBorderStyle = FormBorderStyle.FixedDialog;
                    f.Height = 180;
                    f.MinimizeBox = f.MaximizeBox = false;
                    f.StartPosition = FormStartPosition.CenterParent;
                    PictureBox l = new PictureBox();
                    l.SizeMode = PictureBoxSizeMode.StretchImage;
                    l.Location = new Point(20, 20);
                    l.ClientSize = new Size(100, 100);
                    l.Image = this.Icon.ToBitmap();
                    f.Controls.Add(l);
                    Label l2 = new Label();
                    l2.Text = "ProductCatalog   Версия 1.01 Light";
                    l2.Location = new Point(130, 20);
                    l2.Width = 200;
                    f.Controls.Add(l2);
                    Label l3 = new Label();
                    l3.Text = "©ООО «Образец», 2010";
                    l3.Location = new Point(130, 50);
                    l3.Width = 200;
                    f.Controls.Add(l3);
                    Button b = new Button();
                    b.Text = "OK";
                    b.Location = new Point(165, 100);
                    f.Controls.Add(b);
                    b.DialogResult = DialogResult.OK;
                    f.ShowDialog();

                });
                // Fetched once here and captured by the help handler below.
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
                справкаToolStripMenuItem1.Click += new EventHandler((e, n) =>
                {
                    // Checked marks an open help window, so a second click while it is open does
                    // nothing; closing the window clears the mark.
                    if (справкаToolStripMenuItem1.Checked)
                        return;
                    Form f = new Form();
                    f.Text = "Справка";
                    WebBrowser wb = new WebBrowser();
                    // The "Help" resource is shown as an HTML document.
                    wb.DocumentText = (string)resources.GetObject("Help");
                    wb.Dock = DockStyle.Fill;
                    f.Controls.Add(wb);

                    справкаToolStripMenuItem1.Checked = true;
                    f.Closed += new EventHandler((i, a) =>
                    {
                        справкаToolStripMenuItem1.Checked = false;
                    });
                    f.Show();
                });
            }
            {
                // Shared by the export handlers and FileOk. While true, FileOk only confirms
                // overwriting, and the export handler writes its own data after the dialog
                // returns.
                bool exportMode = false;
                // One dialog serves Save, Save As, export, and the save offers made by new, open
                // and close, so a save made inside those offers also goes through FileOk.
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.Title = "Сохранение каталога продуктов";
                saveDialog.InitialDirectory = Environment.CurrentDirectory;
                // The filter offers only .xcatalog, but WriteFile also accepts a typed .xml name.
                saveDialog.Filter = "непубличные каталоги (*.xcatalog)|*.xcatalog";
                saveDialog.CreatePrompt = false;
                saveDialog.CheckFileExists = false;
                // Asks before overwriting; choosing Cancel keeps the dialog open. CheckFileExists
                // is off, so new names are allowed.
                saveDialog.FileOk += new System.ComponentModel.CancelEventHandler((sender_, e_) =>
                {
                    if (File.Exists(saveDialog.FileName))
                        if ((e_.Cancel = MessageBox.Show("Файл с именем " + saveDialog.FileName + " уже существует! Продолжить?",
                            "Сохранение файла", MessageBoxButtons.OKCancel) == DialogResult.Cancel)) return;
                    // On a normal save a successful write records the path and title; a failed
                    // write cancels OK so the dialog stays open.
                    if (!exportMode)
                        if (WriteFile(saveDialog.FileName, data))
                        {
                            filename = saveDialog.FileName;
                            // The title is the text after the last separator, so
                            // "/home/u/shop.xcatalog" becomes "shop.xcatalog - ProductCatalog".
                            this.Text = filename.Substring(filename.LastIndexOf(Path.DirectorySeparatorChar) + 1) + " - ProductCatalog";
                        }
                        else
                            e_.Cancel = true;
                });
                // Exports the DataSet built by Export(true, null). WriteFile gets a set other than
                // data, so `modified` is left as it is.
                экспортироватьСвойстваToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    exportMode = true;
                    if (saveDialog.ShowDialog() != DialogResult.OK)
                    { exportMode = false; return; }
                    // The result is not checked; WriteFile has already shown any error.
                    WriteFile(saveDialog.FileName, Export(true,null));
                    exportMode = false;
                });
                экспортироватьToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    exportMode = true;
                    if (saveDialog.ShowDialog() != DialogResult.OK)
                    { exportMode = false; return; }
                    WriteFile(saveDialog.FileName, Export(false, null));
                    exportMode = false;
                });
                // Offers to save first. Yes retries until the save succeeds or a save dialog
                // returns other than Cancel; No discards; Cancel keeps the current catalogue. For
                // example, Yes with a file name whose write fails asks again.
                создатьToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    if (modified)
                    {
                        DialogResult res;
                        while (true)
                        {
                            res = MessageBox.Show("Все несохранённые данные будут утеряны! Сохранить изменения?",
                                                "Создание нового файла", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            if (res != DialogResult.Yes) break;
                            if (filename != null)
                            {
                                if (WriteFile(filename, data)) break;
                            }
                            else
                            {
                                if (saveDialog.ShowDialog() != DialogResult.Cancel) break;
                            }
                        }
                        if (res == DialogResult.Cancel) return;
                    }
                    // The new catalogue replaces data before the grids are set up again.
                    CreateDB();
                    InitializeDB();

                    filename = null;
                    this.Text = "без имени - ProductCatalog";

                    FillPropertyTypeDenominations();
                    FillProductDenominations();
                    SetupGrids();
                    modified = true;
                });
                // Reads a file into an empty copy of the catalogue's schema and merges it through
                // MergeWithFile; the current file name and title stay as they are.
                импортироватьВТекущийToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    OpenFileDialog fileDialog = new OpenFileDialog();
                    fileDialog.Title = "Импорт каталога продуктов";
                    fileDialog.InitialDirectory = saveDialog.InitialDirectory;
                    fileDialog.Filter = "публичные каталоги (*.catalog)|*.catalog";
                    fileDialog.FileOk += new System.ComponentModel.CancelEventHandler((sender, e_) =>
                    {
                        try
                        {
                            // Clone copies the tables and structure without rows.
                            DataSet fileData = data.Clone();
                            // A typed .xml name is read as plain XML; anything else goes through
                            // the packed-file path.
                            if (fileDialog.FileName.Substring(fileDialog.FileName.LastIndexOf('.')) == ".xml")
                            {
                                using (XmlReader xr = XmlReader.Create(fileDialog.FileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                                    fileData.ReadXml(xr);
                                MergeWithFile(fileData);

                                FillPropertyTypeDenominations();
                                FillProductDenominations();
                                GetResultTable();
                                modified = true;
                            }
                            else
                            {
                                using (FileStream fs = new FileStream(fileDialog.FileName, FileMode.Open)) // closed on an error too
                                    if (fileDialog.FileName.Substring(fileDialog.FileName.LastIndexOf('.')) == ".catalog")
                                    {
                                        byte[] d = new byte[16];
                                        fs.Read(d, 0, 3);
                                        fs.Read(d, 0, 16);
                                        fs.Read(d, 0, 16);
                                        DeflateStream z = new DeflateStream(fs, CompressionMode.Decompress, true);
                                        DeflateStream z2 = new DeflateStream(z, CompressionMode.Decompress, true);
                                        fileData.ReadXml(XmlReader.Create(z2, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }));
                                        z2.Close();
                                        z.Close();
                                        fs.Close();
                                    }
                                    else
                                        throw new Exception("File Extension error!");

                                MergeWithFile(fileData);
                                FillPropertyTypeDenominations();
                                FillProductDenominations();
                                GetResultTable();
                                modified = true;
                            }
                        }
                        catch
                        {
                            MessageBox.Show("Ошибка при чтении файла!", "ProductCatalog", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Cancelling keeps the open dialog up after the error, so another file
                            // can be picked.
                            e_.Cancel = true;
                        }
                    });
                    fileDialog.ShowDialog();
                    saveDialog.InitialDirectory = fileDialog.InitialDirectory;
                });
                // Opens a catalogue in place of the current one, offering to save first as the new
                // command does.
                открытьToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    if (modified)
                    {
                        DialogResult res;
                        while (true)
                        {
                            res = MessageBox.Show("Все несохранённые данные будут утеряны! Сохранить изменения?",
                                                "Открытие файла", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            if (res != DialogResult.Yes) break;
                            if (filename != null)
                            {
                                if (WriteFile(filename, data)) break;
                            }
                            else
                            {
                                if (saveDialog.ShowDialog() != DialogResult.Cancel) break;
                            }
                        }
                        if (res == DialogResult.Cancel) return;
                    }
                    OpenFileDialog fileDialog = new OpenFileDialog();
                    fileDialog.Title = "Открытие каталога продуктов";
                    fileDialog.InitialDirectory = saveDialog.InitialDirectory;
                    fileDialog.Filter = "публичные каталоги (*.catalog)|*.catalog";
                    fileDialog.FileOk += new System.ComponentModel.CancelEventHandler((sender, e_) =>
                    {
                        // CreateDB replaces data, so the old set is kept to restore if reading
                        // fails.
                        DataSet previous = data;
                        try
                        {
                            CreateDB();
                            if (fileDialog.FileName.Substring(fileDialog.FileName.LastIndexOf('.')) == ".xml")
                            {
                                using (XmlReader xr = XmlReader.Create(fileDialog.FileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                                    data.ReadXml(xr);
                                filename = fileDialog.FileName;
                                FillPropertyTypeDenominations();
                                FillProductDenominations();
                                SetupGrids();
                                this.Text = filename.Substring(filename.LastIndexOf(Path.DirectorySeparatorChar) + 1) + " - ProductCatalog";
                                modified = false;
                            }
                            else
                            {
                                using (FileStream fs = new FileStream(fileDialog.FileName, FileMode.Open)) // closed on an error too
                                    if (fileDialog.FileName.Substring(fileDialog.FileName.LastIndexOf('.')) == ".catalog")
                                    {
                                        byte[] d = new byte[16];
                                        fs.Read(d, 0, 3);
                                        fs.Read(d, 0, 16);
                                        fs.Read(d, 0, 16);
                                        DeflateStream z = new DeflateStream(fs, CompressionMode.Decompress, true);
                                        DeflateStream z2 = new DeflateStream(z, CompressionMode.Decompress, true);
                                        data.ReadXml(XmlReader.Create(z2, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }));
                                        z2.Close();
                                        z.Close();
                                        fs.Close();
                                    }
                                    else
                                        throw new Exception("File Extension error!");

                                filename = fileDialog.FileName;
                                FillPropertyTypeDenominations();
                                FillProductDenominations();
                                SetupGrids();
                                this.Text =
                                    filename.Substring(filename.LastIndexOf(Path.DirectorySeparatorChar) + 1) +
                                    " - ProductCatalog";
                                modified = false;
                            }
                        }
                        catch
                        {
                            data = previous; // the grids still show it
                            MessageBox.Show("Ошибка при чтении файла!", "ProductCatalog", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e_.Cancel = true;
                        }
                    });
                    fileDialog.ShowDialog();
                    saveDialog.InitialDirectory = fileDialog.InitialDirectory;
                });
                // The save itself happens in FileOk when the dialog is confirmed.
                сохранитьКакToolStripMenuItem.Click += new EventHandler((e, n) => { saveDialog.ShowDialog(); });
                выходToolStripMenuItem.Click += new EventHandler((e, n) => { this.Close(); });
                // Writes straight to the known file; an unnamed catalogue goes through the save
                // dialog instead.
                сохранитьToolStripMenuItem.Click += new EventHandler((e, n) =>
                {
                    if (filename != null)
                        WriteFile(filename, data);
                    else
                        saveDialog.ShowDialog();
                });
                // Offers to save before the window closes. With a file name, a failed write
                // cancels the close. Without one, the dialog is shown, and a Cancel there asks
                // again. No closes without saving; Cancel keeps the window open.
                this.Closing += new System.ComponentModel.CancelEventHandler((sender, e) =>
                {
                    if (modified)
                    {
                        DialogResult res;
                        while (true)
                        {
                            res = MessageBox.Show("Все несохранённые данные будут утеряны! Сохранить изменения?",
                                                "Закрытие программы", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            if (res != DialogResult.Yes) break;
                            if (filename != null)
                            {
                                if (!WriteFile(filename, data))
                                    e.Cancel = true;
                                return;
                            }
                            if (saveDialog.ShowDialog() != DialogResult.Cancel) return;
                        }
                        if (res == DialogResult.Cancel) e.Cancel = true;
                    }
                });
            }
            // Runs whenever the message queue empties, so Save is enabled only while there are
            // unsaved changes.
            Application.Idle += new EventHandler((e, n) =>
            {
                сохранитьToolStripMenuItem.Enabled = modified;
            });
        }

        /// <summary>
        /// Writes by extension: .xml as plain XML, .xcatalog as a 35-byte header followed by
        /// deflated XML. Any other extension or any error shows a message and returns false.
        /// `modified` is cleared only when the set written is this catalogue.
        /// </summary>
        private bool WriteFile(string filename, DataSet data)
        {
            try
            {
                if (filename.Substring(filename.LastIndexOf('.')) == ".xml")
                {
                    // DataSet.WriteXml without a mode writes the rows without the schema.
                    data.WriteXml(filename);
                    if (data == this.data) modified = false; // an export leaves the catalogue unsaved
                    return true;
                }
                // The stream is opened before the extension is checked.
                using (FileStream fs = new FileStream(filename, FileMode.OpenOrCreate)) // closed on an error too
                    if (filename.Substring(filename.LastIndexOf('.')) == ".xcatalog")
                    {
                        fs.SetLength(0); // replaces the file, longer or not
                        // Write identification header
                        fs.WriteByte((byte)'P');
                        fs.WriteByte((byte)'C');
                        fs.WriteByte(0);
                        fs.Write(Guid.NewGuid().ToByteArray(), 0, 16);
                        fs.Write(Guid.NewGuid().ToByteArray(), 0, 16);
                        // Write zipped data to file
                        DeflateStream z = new DeflateStream(fs, CompressionMode.Compress, true);
                        data.WriteXml(z);
                        z.Close();

                        fs.Close();

                        if (data == this.data) modified = false; // an export leaves the catalogue unsaved
                        return true;
                    }
                // Reached for any name ending in something other than .xml or .xcatalog.
                throw new Exception("File Extension error!");
            }
            catch
            {
                MessageBox.Show("Ошибка при записи файла!", "ProductCatalog", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
