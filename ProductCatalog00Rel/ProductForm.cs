/*
 * Lets the user edit products, the properties attached to each product and the values of those
 * properties, working directly on the tables productsets, propertysets and productpropvalues of
 * owner.data. Three grids are bound to the owner's binding sources, and each list has its own add
 * and delete buttons. The add handlers open ValueForm dialogs, read the entered text, the check
 * box or the selected grid row, and insert rows whose productset comes from the current row of
 * owner.productSource. Deletes remove the selected grid rows. An Application.Idle handler keeps
 * the add and delete buttons in step with the canAdd and canDelete flags, and Принять sets
 * owner.modified.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PCClass;
using System.Data;

namespace ProductCatalog00Rel
{
    /// <summary>
    /// Every handler writes straight into the owner's DataSet while the form is open, so closing
    /// the form neither commits nor rolls back those edits.
    /// </summary>
    class ProductForm : Form
    {
        SplitContainer splitContainer3;
        SplitContainer splitContainer2;
        SplitContainer splitContainer1;
        Label label1;
        Label label2;
        Label label3;
        Button copyProductButton;
        internal PictureBox pictureBox;
        Button acceptButton;
        Button cancelButton;
        Button addProductButton;
        Button deleteProductButton;
        Button addPropertyButton;
        Button deletePropertyButton;
        Button addValueButton;
        Button deleteValueButton;
        DataGridView productGrid;
        DataGridView valueGrid;
        DataGridView propertyGrid;
        /// <summary>Cleared by a deletion, and by an addition: the Idle handler then disables the other buttons.</summary>
        bool canAdd = true, canDelete = true;

        /// <summary>
        /// The owner's three binding sources are assigned as grid data sources here, so they must
        /// exist before the form is built. The handlers look up the tables in owner.data only when
        /// a button is clicked.
        /// </summary>
        public ProductForm(MainForm owner)
        {
            #region Инициализация элементов формы
            label1             = new Label();
            label2             = new Label();
            label3             = new Label();
            acceptButton       = new Button();
            cancelButton       = new Button();
            productGrid          = new DataGridView();
            propertyGrid       = new DataGridView();
            valueGrid          = new DataGridView();
            addProductButton     = new Button();
            deleteProductButton  = new Button();
            addPropertyButton  = new Button();
            deletePropertyButton = new Button();
            addValueButton     = new Button();
            deleteValueButton  = new Button();
            pictureBox         = new PictureBox();
            copyProductButton    = new Button();
            splitContainer1    = new SplitContainer();
            splitContainer2    = new SplitContainer();
            splitContainer3    = new SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(productGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(propertyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(valueGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox)).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Location       = new Point( 3,  10);
            label1.Name           = "label1";
            label1.Size           = new Size(173, 23);
            label1.TabIndex       = 0;
            label1.Text           = "Наименование продукта:";
            // 
            // label2
            // 
            label2.Location       = new Point( 3,  10);
            label2.Name           = "label2";
            label2.Size           = new Size(173,  23);
            label2.TabIndex       = 2;
            label2.Text           = "Свойства продукта:";
            // 
            // label3
            // 
            label3.Location       = new Point( 3,  10);
            label3.Name           = "label3";
            label3.Size           = new Size(301,  23);
            label3.TabIndex       = 6;
            label3.Text           = "Список возможных значений свойства:";
            // 
            // acceptButton
            // 
            acceptButton.Anchor   = AnchorStyles.Bottom | AnchorStyles.Right;
            acceptButton.Location = new Point( 20,  489);
            acceptButton.Name     = "acceptButton";
            acceptButton.Size     = new Size(75,   23);
            acceptButton.TabIndex = 7;
            acceptButton.Text     = "Принять";
            acceptButton.UseVisualStyleBackColor = true;
            // A button's DialogResult closes a modal form with that result after its Click
            // handlers have run. This lets the Click handler attached further down set
            // owner.modified before ShowDialog returns OK.
            acceptButton.DialogResult = DialogResult.OK;
            // 
            // cancelButton
            // 
            cancelButton.Anchor   = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.Location = new Point( 113, 489);
            cancelButton.Name     = "cancelButton";
            cancelButton.Size     = new Size(75,   23);
            cancelButton.TabIndex = 8;
            cancelButton.Text     = "Отменить";
            cancelButton.UseVisualStyleBackColor = true;
            // No handler is attached here, so rows already added to or removed from owner.data
            // stay as they are after Отменить.
            cancelButton.DialogResult = DialogResult.Cancel;
            // 
            // productGrid
            // 
            productGrid.Anchor                  = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            productGrid.Location                = new Point(3, 36);
            productGrid.Name                    = "productGrid";
            productGrid.Size                    = new Size(200, 407);
            productGrid.TabIndex                = 9;
            productGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // 
            // propertyGrid
            // 
            propertyGrid.Anchor                  = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            propertyGrid.Location                = new Point(3, 36);
            propertyGrid.Name                    = "propertyGrid";
            propertyGrid.Size                    = new Size(203, 407);
            propertyGrid.TabIndex                = 10;
            propertyGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // 
            // valueGrid
            // 
            valueGrid.Dock                       = DockStyle.Fill;
            valueGrid.Location                   = new Point(0, 0);
            valueGrid.Name                       = "valueGrid";
            valueGrid.Size                       = new Size(216, 203);
            valueGrid.TabIndex                   = 11;
            valueGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // Unlike the other two grids, productGrid keeps the DataGridView defaults for adding
            // and deleting rows and for selecting several cells at once.
            productGrid.DataSource               = owner.productSource;
            propertyGrid.DataSource              = owner.productPropertySetSource;
            // The chained assignment turns off both options, so property rows are added only
            // through addPropertyButton.
            propertyGrid.AllowUserToAddRows      = propertyGrid.AllowUserToDeleteRows = false;
            // Columns are generated from the source once the grid is on the form; the delete and
            // add-value handlers read a column named "id".
            propertyGrid.AutoGenerateColumns     = true;
            // One whole row is selected at a time, so all selected cells belong to a single
            // property row and SelectedCells[0] in the add-value handler points at that row.
            propertyGrid.MultiSelect             = false;
            propertyGrid.SelectionMode           = DataGridViewSelectionMode.FullRowSelect;
            valueGrid.DataSource                 = owner.productPropertyValuesSource;
            valueGrid.AllowUserToAddRows         = valueGrid.AllowUserToDeleteRows = false;
            valueGrid.AutoGenerateColumns        = true; // the values' columns, as above
            // 
            // addProductButton
            // 
            addProductButton.Anchor   = AnchorStyles.Bottom | AnchorStyles.Left;
            addProductButton.Location = new Point(3,  449);
            addProductButton.Name     = "addProductButton";
            addProductButton.Size     = new Size(75,  23);
            addProductButton.TabIndex = 12;
            addProductButton.Text     = "Добавить";
            addProductButton.UseVisualStyleBackColor = true;
            addProductButton.Click   += delegate (object e, EventArgs p)
            {
                // The dialog opens for a text value with an empty starting string. After OK, the
                // name is read from its tb text box.
                ValueForm v = new ValueForm("Наименование нового продукта", PropertyType.Text, "");
                if (v.ShowDialog() == DialogResult.OK)
                {
                    DataRow dr;
                    // NewRow only creates the row. It joins the table at Rows.Add below.
                    dr = owner.data.Tables["productsets"].NewRow();
                    // The id is read from the new row before the row is added, so the (int) cast
                    // needs NewRow to have filled id already, as an auto-increment column does.
                    // With id 6, the propertysets and productpropvalues rows below both get
                    // productset 6.
                    int productsetId = (int)dr["id"];
                    dr["denomination"] = v.tb.Text;
                    owner.data.Tables["productsets"].Rows.Add(dr);
                    // Links the new product to the name pseudo-property, propertyid 0.
                    dr = owner.data.Tables["propertysets"].NewRow();
                    dr["propertyid"] = 0; // крайне спорное решение: typeid для псевдосвойства Наименование появлется там случайно :)
                    dr["productset"] = productsetId;
                    owner.data.Tables["propertysets"].Rows.Add(dr);
                    // Stores the name a second time as the value of propertyid 0. The copy handler
                    // finds a product's name through exactly this row.
                    dr = owner.data.Tables["productpropvalues"].NewRow();
                    dr["stringvalue"] = v.tb.Text;
                    dr["propertyid"] = 0; // крайне спорное решение, см выше
                    dr["productset"] = productsetId;
                    owner.data.Tables["productpropvalues"].Rows.Add(dr);
                    // An addition locks the delete buttons through the Idle handler below.
                    canDelete = false;
                }
            };
            // 
            // copyProductButton
            // 
            copyProductButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            copyProductButton.Location = new Point(3, 478);
            copyProductButton.Name = "copyProductButton";
            copyProductButton.Size = new Size(75, 23);
            copyProductButton.TabIndex = 20;
            copyProductButton.Text = "Копировать";
            copyProductButton.UseVisualStyleBackColor = true;
            copyProductButton.Click += delegate (object e, EventArgs p)
            {
                // Copies the current product of the list, selected or not.
                int productset  = (int)MainForm.CurrentRow(owner.productSource)["id"];
                // Prefills the dialog with the source product's name from its propertyid 0 value
                // row. For productset 6 the filter is "productset=6 AND propertyid=0". If that row
                // is missing, Select returns an empty array and indexing [0] throws.
                ValueForm v = new ValueForm("Наименование нового продукта", PropertyType.Text, (string)owner.data.Tables["productpropvalues"].Select("productset=" + productset + " AND propertyid=0")[0]["stringvalue"]);
                if (v.ShowDialog() == DialogResult.OK)
                {
                    DataRow dr;
                    dr = owner.data.Tables["productsets"].NewRow();
                    // As in the add handler, the new id must be present as soon as NewRow returns.
                    int copyId = (int)dr["id"];
                    dr["denomination"] = v.tb.Text;
                    owner.data.Tables["productsets"].Rows.Add(dr);
                    // Copies the property ids, not the values; the name gets its propertyid 0
                    // value row, as a product added with Добавить.
                    foreach (DataRow drt in owner.data.Tables["propertysets"].Select("productset=" + productset))
                    {
                        // The copy gets one link row for each link row of the source. A product
                        // made with Добавить already has a propertyid 0 link, so the copy receives
                        // one too.
                        dr = owner.data.Tables["propertysets"].NewRow();
                        dr["propertyid"] = drt["propertyid"];
                        dr["productset"] = copyId;
                        owner.data.Tables["propertysets"].Rows.Add(dr);
                    }
                    dr = owner.data.Tables["productpropvalues"].NewRow();
                    dr["stringvalue"] = v.tb.Text;
                    dr["propertyid"] = 0;
                    dr["productset"] = copyId;
                    owner.data.Tables["productpropvalues"].Rows.Add(dr);
                    // Copying counts as an addition, so the delete buttons are locked as well.
                    canDelete = false;
                }
            };
            // 
            // deleteProductButton
            // 
            deleteProductButton.Anchor   = AnchorStyles.Bottom | AnchorStyles.Right;
            deleteProductButton.Location = new Point(128, 449);
            deleteProductButton.Name     = "deleteProductButton";
            deleteProductButton.Size     = new Size(75,  23);
            deleteProductButton.TabIndex = 13;
            deleteProductButton.Text     = "Удалить";
            deleteProductButton.UseVisualStyleBackColor = true;
            deleteProductButton.Click   += delegate (object e, EventArgs p)
            {
                // Rows are gathered first so that the removals do not change SelectedCells while
                // it is being enumerated.
                List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
                foreach (DataGridViewCell cell in productGrid.SelectedCells)
                {
                    // Several selected cells in one row give that row once. Two cells in row 3 and
                    // one in row 5 give the list {row 3, row 5}.
                    if (!selectedRows.Contains(productGrid.Rows[cell.RowIndex]))
                    {
                        selectedRows.Add(productGrid.Rows[cell.RowIndex]);
                    }
                }
                foreach (DataGridViewRow row in selectedRows)
                {
                    // Removes the row from the bound grid, and with it from owner.productSource.
                    // This handler does not touch the product's rows in propertysets or
                    // productpropvalues.
                    productGrid.Rows.Remove(row);
                }
                // A deletion locks the add buttons until the form closes.
                canAdd = false;
            };
            // 
            // addPropertyButton
            // 
            addPropertyButton.Anchor   = AnchorStyles.Bottom | AnchorStyles.Left;
            addPropertyButton.Location = new Point(3,  449);
            addPropertyButton.Name     = "addPropertyButton";
            addPropertyButton.Size     = new Size(75,  23);
            addPropertyButton.TabIndex = 14;
            addPropertyButton.Text     = "Добавить";
            addPropertyButton.UseVisualStyleBackColor = true;
            addPropertyButton.Click   += delegate (object e, EventArgs p)
            {
                string caption = "Добавление свойства";
                DataTable sTab = owner.data.Tables["stdproperties"];
                // The dialog lists stdproperties in its grid, and after OK the selected cells of
                // v.grid are read. The header and flag arrays are passed exactly as they stand.
                ValueForm v  = new ValueForm(caption,
                                             sTab,
                                             new string[] { "",null, "Наименование", null, null, "Наименование типа", "Комментарий" },
                                             new bool[]   { true, true, true, true, true, true, true },
                                             false);
                if (v.ShowDialog() == DialogResult.OK)
                {
                    // Each selected cell is handled on its own, so a row with several selected
                    // cells is visited several times.
                    foreach (DataGridViewCell cell in v.grid.SelectedCells)
                    {
                        // For current product 6 and a stdproperties row with id 4, the filter is
                        // "productset=6 AND propertyid=4". The first cell of that row adds the
                        // link, so later cells of the same row, and properties already attached,
                        // find a match and are skipped.
                        if (owner.data.Tables["propertysets"].
                            Select("productset="
                                   + MainForm.CurrentRow(owner.productSource)["id"]+
                                   " AND propertyid="
                                   + (int)cell.OwningRow.Cells["id"].Value).Length == 0)
                        {
                            DataRow dr = owner.data.Tables["propertysets"].NewRow();
                            // The current product of the list, however it is sorted.
                            dr["productset"] = MainForm.CurrentRow(owner.productSource)["id"];
                            dr["propertyid"] = (int)cell.OwningRow.Cells["id"].Value;
                            owner.data.Tables["propertysets"].Rows.Add(dr);
                            canDelete = false;
                            // The ids are kept in locals because dr is reused for the value row
                            // further down.
                            int psid = (int)dr["productset"];
                            int pid  = (int)dr["propertyid"];
                            // The stored integer type is cast to PropertyType. It decides which
                            // dialog opens and which column of productpropvalues receives the
                            // value.
                            PropertyType pt = (PropertyType)owner.CellValue<int>(owner.data.Tables["stdproperties"], pid, "type");
                            string propertyName     = owner.CellValue<string>(owner.data.Tables["stdproperties"], pid, "denomination");
                            ValueForm vlf;
                            // Check opens with a label, Agent with a pick list over the agents
                            // table, and every other type with an empty text box.
                            if (pt == PropertyType.Check)
                            {
                                // The third argument is the property's own name, read again from
                                // stdproperties by id. It is the same value as propertyName.
                                vlf = new ValueForm("Значение свойства " + propertyName,
                                                                 pt,
                                                                 (string)owner.data.Tables["stdproperties"].Select("id=" + pid)[0]["denomination"]);
                            }
                            else if (pt == PropertyType.Agent)
                            {
                                vlf = new ValueForm("Значение свойства " + propertyName,
                                                                owner.data.Tables["agents"],
                                                                new string[] { "", "Наименование (Имя)", "Вэб-сайт", "Эл. почта", "Телефоны" },
                                                                new bool[] { true, false, false, false, false },
                                                                true);
                            }
                            else
                            {
                                vlf = new ValueForm("Значение свойства " + propertyName,
                                                                 pt, "");
                            }
                            // If this dialog is cancelled, the link row added above stays without
                            // a value row, and the loop moves on to the next selected cell.
                            if (vlf.ShowDialog() == DialogResult.OK)
                            {
                                dr               = owner.data.Tables["productpropvalues"].NewRow();
                                dr["productset"] = psid;
                                dr["propertyid"] = pid;
                                // Text and any type not listed go to stringvalue, Number to
                                // decvalue, Check to boolvalue, and Agent to refvalue with the
                                // agent's name also kept in stringvalue.
                                if (pt == PropertyType.Text)
                                {
                                    dr["stringvalue"] = vlf.tb.Text;
                                }
                                else if (pt == PropertyType.Number)
                                {
                                    // Parsed with the current culture; text that is not a number
                                    // adds no value, as when the dialog is cancelled.
                                    decimal number;
                                    if (!decimal.TryParse(vlf.tb.Text, out number)) { MessageBox.Show("Значение не является числом!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error); continue; }
                                    dr["decvalue"] = number;
                                }
                                else if (pt == PropertyType.Check)
                                {
                                    dr["boolvalue"] = vlf.cb.Checked;
                                }
                                else if (pt == PropertyType.Agent)
                                {
                                    // At least one cell must be selected in the agents grid, or
                                    // SelectedCells[0] throws. The grid needs columns named uid
                                    // and denomination.
                                    dr["refvalue"]    = vlf.grid.SelectedCells[0].OwningRow.Cells["uid"].Value;
                                    dr["stringvalue"] = vlf.grid.SelectedCells[0].OwningRow.Cells["denomination"].Value;
                                }
                                else
                                {
                                    dr["stringvalue"] = vlf.tb.Text;
                                }
                                // The value row is added only after every column for its type has
                                // been set.
                                owner.data.Tables["productpropvalues"].Rows.Add(dr);
                            }
                        }
                    }
                }
            };
            // 
            // deletePropertyButton
            // 
            deletePropertyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            deletePropertyButton.Location = new Point(131, 449);
            deletePropertyButton.Name = "deletePropertyButton";
            deletePropertyButton.Size = new Size(75, 23);
            deletePropertyButton.TabIndex = 15;
            deletePropertyButton.Text = "Удалить";
            deletePropertyButton.UseVisualStyleBackColor = true;
            deletePropertyButton.Click += delegate (object e, EventArgs p)
            {
                // The same collect-then-remove pattern as for products. With MultiSelect off and
                // whole-row selection, the list holds at most one row.
                List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
                foreach (DataGridViewCell cell in propertyGrid.SelectedCells)
                {
                    if (!selectedRows.Contains(propertyGrid.Rows[cell.RowIndex]))
                    {
                        selectedRows.Add(propertyGrid.Rows[cell.RowIndex]);
                    }
                }
                foreach (DataGridViewRow row in selectedRows)
                {
                    // Removes the link row through the bound grid. The value rows in
                    // productpropvalues for that property are not removed by this handler.
                    propertyGrid.Rows.Remove(row);
                }
                canAdd = false;
            };
            // 
            // addValueButton
            // 
            addValueButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            addValueButton.Location = new Point(3, 449);
            addValueButton.Name = "addValueButton";
            addValueButton.Size = new Size(75, 23);
            addValueButton.TabIndex = 16;
            addValueButton.Text = "Добавить";
            addValueButton.UseVisualStyleBackColor = true;
            addValueButton.Click += delegate (object e, EventArgs p)
            {
                // A property row must be selected, otherwise SelectedCells[0] throws. The value
                // read is the id of the propertysets row, not the standard property.
                int propertySetId = (int)propertyGrid.Rows[propertyGrid.SelectedCells[0].RowIndex].Cells["id"].Value;
                // For a selected link row with id 12 and propertyid 4, propertyId is 4, and the
                // type and name are then read from stdproperties row 4.
                int propertyId = owner.CellValue<int>(owner.data.Tables["propertysets"], propertySetId, "propertyid");
                PropertyType pt = (PropertyType)owner.CellValue<int>(owner.data.Tables["stdproperties"], propertyId, "type");
                string propertyName = owner.CellValue<string>(owner.data.Tables["stdproperties"], propertyId, "denomination");
                ValueForm vlf;
                // The dialog is chosen by type, exactly as in the add-property handler.
                if (pt == PropertyType.Check)
                {
                    vlf = new ValueForm("Значение свойства " + propertyName,
                                                    pt,
                                                    (string)owner.data.Tables["stdproperties"].Select("id=" + propertyId)[0]["denomination"]);
                }
                else if (pt == PropertyType.Agent)
                {
                    vlf = new ValueForm("Значение свойства " + propertyName,
                                                    owner.data.Tables["agents"],
                                                    new string[] { "", "Наименование (Имя)", "Вэб-сайт", "Эл. почта", "Телефоны" },
                                                    new bool[] { true, false, false, false, false },
                                                    true);
                }
                else
                {
                    vlf = new ValueForm("Значение свойства " + propertyName,
                                                    pt, "");
                }
                // Cancelling adds nothing. Unlike additions of products and properties, adding a
                // value leaves canDelete unchanged.
                if (vlf.ShowDialog() == DialogResult.OK)
                {
                    DataRow dr = owner.data.Tables["productpropvalues"].NewRow();
                    // The current product of the list, as when adding a property.
                    dr["productset"] = MainForm.CurrentRow(owner.productSource)["id"];
                    // Stores the standard property id (propertyId), not the propertysets id read from
                    // the grid.
                    dr["propertyid"] = propertyId;
                    if (pt == PropertyType.Text)
                    {
                        dr["stringvalue"] = vlf.tb.Text;
                    }
                    else if (pt == PropertyType.Number)
                    {
                        // Parsed with the current culture; text that is not a number adds no row.
                        decimal number;
                        if (!decimal.TryParse(vlf.tb.Text, out number)) { MessageBox.Show("Значение не является числом!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
                        dr["decvalue"] = number;
                    }
                    else if (pt == PropertyType.Check)
                    {
                        dr["boolvalue"] = vlf.cb.Checked;
                    }
                    else if (pt == PropertyType.Agent)
                    {
                        // The same requirements as in the add-property handler: a selected agent
                        // row with uid and denomination columns.
                        dr["refvalue"]    = vlf.grid.SelectedCells[0].OwningRow.Cells["uid"].Value;
                        dr["stringvalue"] = vlf.grid.SelectedCells[0].OwningRow.Cells["denomination"].Value;
                    }
                    else
                    {
                        dr["stringvalue"] = vlf.tb.Text;
                    }
                    // Several values may be added for the same product and property. Nothing here
                    // checks for an existing row.
                    owner.data.Tables["productpropvalues"].Rows.Add(dr);
                }
            };
            // 
            // deleteValueButton
            // 
            deleteValueButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            deleteValueButton.Location = new Point(141, 449);
            deleteValueButton.Name = "deleteValueButton";
            deleteValueButton.Size = new Size(75, 23);
            deleteValueButton.TabIndex = 17;
            deleteValueButton.Text = "Удалить";
            deleteValueButton.UseVisualStyleBackColor = true;
            deleteValueButton.Click += delegate (object e, EventArgs p)
            {
                // Collects the rows of the selected cells before removing them, as in the other
                // delete handlers. The flags are left unchanged, so removing values locks no
                // buttons.
                List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
                foreach (DataGridViewCell cell in valueGrid.SelectedCells)
                {
                    if (!selectedRows.Contains(valueGrid.Rows[cell.RowIndex]))
                    {
                        selectedRows.Add(valueGrid.Rows[cell.RowIndex]);
                    }
                }
                foreach (DataGridViewRow row in selectedRows)
                {
                    valueGrid.Rows.Remove(row);
                }
            };
            // 
            // pictureBox
            // 
            pictureBox.Dock              = DockStyle.Fill;
            pictureBox.Location          = new Point(0, 0);
            pictureBox.Name              = "pictureBox";
            pictureBox.Size              = new Size(216, 200);
            // Zoom scales an image to fit the box while keeping its aspect ratio. Nothing in this
            // form assigns the image.
            pictureBox.SizeMode          = PictureBoxSizeMode.Zoom;
            pictureBox.TabIndex          = 18;
            pictureBox.TabStop           = false;
            acceptButton.Click    += delegate (object e, EventArgs p)
            {
                // Marks the owner's data as changed. This runs before the OK result closes the
                // form.
                owner.modified = true;
            };

            
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(productGrid);
            splitContainer1.Panel1.Controls.Add(copyProductButton);
            splitContainer1.Panel1.Controls.Add(label1);
            splitContainer1.Panel1.Controls.Add(addProductButton);
            splitContainer1.Panel1.Controls.Add(deleteProductButton);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(splitContainer2);
            splitContainer1.Size = new Size(642, 524);
            // Keeps the product column about as wide as productGrid's designed width of 200 plus
            // margins.
            splitContainer1.SplitterDistance = 206;
            splitContainer1.TabIndex = 21;
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new Point(0, 0);
            splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            splitContainer2.Panel1.Controls.Add(label2);
            splitContainer2.Panel1.Controls.Add(propertyGrid);
            splitContainer2.Panel1.Controls.Add(addPropertyButton);
            splitContainer2.Panel1.Controls.Add(deletePropertyButton);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.Controls.Add(splitContainer3);
            splitContainer2.Panel2.Controls.Add(label3);
            splitContainer2.Panel2.Controls.Add(cancelButton);
            splitContainer2.Panel2.Controls.Add(deleteValueButton);
            splitContainer2.Panel2.Controls.Add(acceptButton);
            splitContainer2.Panel2.Controls.Add(addValueButton);
            splitContainer2.Size = new Size(432, 524);
            splitContainer2.SplitterDistance = 209;
            splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            splitContainer3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer3.Location = new Point(3, 36);
            splitContainer3.Name = "splitContainer3";
            // Horizontal orientation stacks its panels, putting the values grid over the picture.
            splitContainer3.Orientation = Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            splitContainer3.Panel1.Controls.Add(valueGrid);
            // 
            // splitContainer3.Panel2
            // 
            splitContainer3.Panel2.Controls.Add(pictureBox);
            splitContainer3.Size                  = new Size(216, 407);
            splitContainer3.SplitterDistance      = 203;
            splitContainer3.TabIndex              = 18;
            // 
            // ProductForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            ClientSize          = new Size(642, 524);
            Controls.Add(splitContainer1);
            Name                = "ProductForm";
            SizeGripStyle       = SizeGripStyle.Show;
            Text                = "Продукты и их свойства";
            ((System.ComponentModel.ISupportInitialize)(productGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(propertyGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(valueGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox)).EndInit();
            // ResumeLayout(false) re-enables layout without forcing an immediate layout pass.
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            splitContainer2.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            splitContainer3.ResumeLayout(false);
            ResumeLayout(false);
            #endregion
            // Runs on every idle tick while the form is open: adding locks deleting and the other
            // way round until the form closes.
            EventHandler permissions = delegate (object e, EventArgs p)
            {
                // The chained assignments let both add buttons share canAdd and both delete
                // buttons share canDelete. The copy and value buttons are not governed by the
                // flags.
                addProductButton.Enabled    = addPropertyButton.Enabled = canAdd;
                deleteProductButton.Enabled = deletePropertyButton.Enabled = canDelete;
            };
            Application.Idle += permissions;
            // Application.Idle is a static event, so without this removal the handler would keep
            // the closed form reachable and keep setting Enabled on its buttons.
            FormClosed += delegate { Application.Idle -= permissions; };
        }
    }
}
