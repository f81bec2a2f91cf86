/*
 * Edits a product catalogue held in three tables of owner.data: productsets (products),
 * propertysets (which stdproperties entry each product carries) and productpropvalues (the typed
 * values). The three grids are bound to the owner's binding sources, and every button handler
 * writes rows straight into those shared tables. Selecting a property re-titles the value grid for
 * that property's type, and selecting a File value loads its path into the picture box. The canAdd
 * and canDelete flags, re-applied on each Application.Idle, keep one session from mixing additions
 * with deletions. Accept commits all three tables with AcceptChanges; Cancel rolls them back with
 * RejectChanges.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace PCClass
{
    /// <summary>
    /// Modal dialog built entirely in its constructor: controls are created and laid out, then
    /// bound to the owner's data, and all behaviour is attached as anonymous handlers that close
    /// over the owner.
    /// </summary>
    sealed internal class ProductForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button copyProductButton;
        /// <summary>
        /// Left internal rather than private, unlike the other controls, so code outside this class
        /// can reach the preview image.
        /// </summary>
        internal System.Windows.Forms.PictureBox pictureBox;

        /// <summary>
        /// Builds a tree under nn from a flat table whose rows link to their parent through
        /// parentid, and checks each node whose uid appears in checks. Every call selects the
        /// children of one parent and then recurses into each child, so the whole subtree below
        /// parentid is built depth first. If no row has that parentid, nothing is added and the
        /// recursion stops. Rows whose parentid links form a cycle would recurse without end.
        /// </summary>
        internal static void FillSubnodes(DataTable t, TreeNodeCollection nn, Guid parentid, List<Guid> checks) // заполнение подчинённых узлов дерева
        {
            // The Guid is quoted in the filter text so that it can be compared with the parentid
            // column. Children are added in the order Select returns them.
            foreach (DataRow row in t.Select("parentid='" + parentid + "'"))
            {
                TreeNode n = nn.Add((string)row["denomination"]);
                // The boxed uid is stored as the node's Tag, which lets callers read the selected
                // row's Guid back from the node. The Classification branches below do this through
                // tree.SelectedNode.Tag.
                n.Tag = row["uid"];
                // Checks are only ever set, never cleared, so nodes keep whatever Checked state
                // they already had unless their uid is listed.
                if (checks.Contains((Guid)n.Tag)) n.Checked = true;
                // The child's own uid becomes the parent filter for the next level. For example,
                // root R, child A (parentid R) and grandchild B (parentid A) produce R → A → B.
                FillSubnodes(t, n.Nodes, (Guid)row["uid"], checks);
            }
        }

        /// <summary>
        /// Same depth-first build as the overload above, without marking any nodes as checked.
        /// </summary>
        internal static void FillSubnodes(DataTable t, TreeNodeCollection nn, Guid parentid) // заполнение подчинённых узлов дерева
        {
            foreach (DataRow row in t.Select("parentid='" + parentid + "'"))
            {
                TreeNode n = nn.Add((string)row["denomination"]);
                n.Tag = row["uid"];
                FillSubnodes(t, n.Nodes, (Guid)row["uid"]);
            }
        }
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button addProductButton;
        private System.Windows.Forms.Button deleteProductButton;
        private System.Windows.Forms.Button addPropertyButton;
        private System.Windows.Forms.Button deletePropertyButton;
        private System.Windows.Forms.Button addValueButton;
        private System.Windows.Forms.Button deleteValueButton;
        private System.Windows.Forms.DataGridView productGrid;
        private System.Windows.Forms.DataGridView valueGrid;

        /// <summary>
        /// Cleared by deleting a product or a property. The Idle handler then disables both Add
        /// buttons for the rest of the session.
        /// </summary>
        internal bool canAdd = true;
        /// <summary>
        /// Cleared by adding or copying a product and by adding a property. Cancel also reads it to
        /// choose the order in which the tables are rolled back.
        /// </summary>
        internal bool canDelete = true;
        private System.Windows.Forms.DataGridView propertyGrid;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// The owner supplies the icon, the shared DataSet (data), the three binding sources the
        /// grids display, and the modified flag that Accept sets.
        /// </summary>
        public ProductForm(MainForm owner)
        {
            Icon = owner.Icon;
            // Keeps the dialog off the taskbar, so it shows only as a child of the owner's window.
            ShowInTaskbar = false;
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            acceptButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            productGrid = new System.Windows.Forms.DataGridView();
            propertyGrid = new System.Windows.Forms.DataGridView();
            valueGrid = new System.Windows.Forms.DataGridView();
            addProductButton = new System.Windows.Forms.Button();
            deleteProductButton = new System.Windows.Forms.Button();
            addPropertyButton = new System.Windows.Forms.Button();
            deletePropertyButton = new System.Windows.Forms.Button();
            addValueButton = new System.Windows.Forms.Button();
            deleteValueButton = new System.Windows.Forms.Button();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.copyProductButton = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(productGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(propertyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(valueGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            // Layout is suspended on every split container and panel while controls are added and
            // sized. The matching ResumeLayout calls come after the form's own properties are set.
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(3, 10);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(173, 23);
            label1.TabIndex = 0;
            label1.Text = "Наименование продукта:";
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(3, 10);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(173, 23);
            label2.TabIndex = 2;
            label2.Text = "Свойства продукта:";
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(3, 10);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(301, 23);
            label3.TabIndex = 6;
            label3.Text = "Список возможных значений свойства:";
            // 
            // acceptButton
            // 
            this.acceptButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // Pressing this button closes the dialog with OK once its Click handler has run. That
            // handler commits the tables.
            this.acceptButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.acceptButton.Location = new System.Drawing.Point(20, 489);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new System.Drawing.Size(75, 23);
            this.acceptButton.TabIndex = 7;
            this.acceptButton.Text = "Принять";
            this.acceptButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // Pressing this button closes the dialog with Cancel after its Click handler has
            // rolled back the tables.
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(113, 489);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 8;
            this.cancelButton.Text = "Отменить";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // productGrid
            // 
            this.productGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.productGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.productGrid.Location = new System.Drawing.Point(3, 36);
            this.productGrid.Name = "productGrid";
            this.productGrid.Size = new System.Drawing.Size(200, 407);
            this.productGrid.TabIndex = 9;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.propertyGrid.Location = new System.Drawing.Point(3, 36);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(203, 407);
            this.propertyGrid.TabIndex = 10;
            // 
            // valueGrid
            // 
            this.valueGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // Fills the top half of splitContainer3, so the value grid resizes with the splitter.
            // The picture box fills the bottom half.
            this.valueGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.valueGrid.Location = new System.Drawing.Point(0, 0);
            this.valueGrid.Name = "valueGrid";
            this.valueGrid.Size = new System.Drawing.Size(216, 203);
            this.valueGrid.TabIndex = 11;
            // 
            // addProductButton
            // 
            this.addProductButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addProductButton.Location = new System.Drawing.Point(3, 449);
            this.addProductButton.Name = "addProductButton";
            this.addProductButton.Size = new System.Drawing.Size(75, 23);
            this.addProductButton.TabIndex = 12;
            this.addProductButton.Text = "Добавить";
            this.addProductButton.UseVisualStyleBackColor = true;
            // 
            // deleteProductButton
            // 
            this.deleteProductButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.deleteProductButton.Location = new System.Drawing.Point(128, 449);
            this.deleteProductButton.Name = "deleteProductButton";
            this.deleteProductButton.Size = new System.Drawing.Size(75, 23);
            this.deleteProductButton.TabIndex = 13;
            this.deleteProductButton.Text = "Удалить";
            this.deleteProductButton.UseVisualStyleBackColor = true;
            // 
            // addPropertyButton
            // 
            this.addPropertyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addPropertyButton.Location = new System.Drawing.Point(3, 449);
            this.addPropertyButton.Name = "addPropertyButton";
            this.addPropertyButton.Size = new System.Drawing.Size(75, 23);
            this.addPropertyButton.TabIndex = 14;
            this.addPropertyButton.Text = "Добавить";
            this.addPropertyButton.UseVisualStyleBackColor = true;
            // 
            // deletePropertyButton
            // 
            this.deletePropertyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.deletePropertyButton.Location = new System.Drawing.Point(131, 449);
            this.deletePropertyButton.Name = "deletePropertyButton";
            this.deletePropertyButton.Size = new System.Drawing.Size(75, 23);
            this.deletePropertyButton.TabIndex = 15;
            this.deletePropertyButton.Text = "Удалить";
            this.deletePropertyButton.UseVisualStyleBackColor = true;
            // 
            // addValueButton
            // 
            this.addValueButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addValueButton.Location = new System.Drawing.Point(3, 449);
            this.addValueButton.Name = "addValueButton";
            this.addValueButton.Size = new System.Drawing.Size(75, 23);
            this.addValueButton.TabIndex = 16;
            this.addValueButton.Text = "Добавить";
            this.addValueButton.UseVisualStyleBackColor = true;
            // 
            // deleteValueButton
            // 
            this.deleteValueButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.deleteValueButton.Location = new System.Drawing.Point(141, 449);
            this.deleteValueButton.Name = "deleteValueButton";
            this.deleteValueButton.Size = new System.Drawing.Size(75, 23);
            this.deleteValueButton.TabIndex = 17;
            this.deleteValueButton.Text = "Удалить";
            this.deleteValueButton.UseVisualStyleBackColor = true;
            // 
            // pictureBox
            // 
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(216, 200);
            // Zoom scales the preview to fit the panel and keeps the image's aspect ratio.
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 18;
            this.pictureBox.TabStop = false;
            // 
            // copyProductButton
            // 
            this.copyProductButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.copyProductButton.Location = new System.Drawing.Point(3, 478);
            this.copyProductButton.Name = "copyProductButton";
            this.copyProductButton.Size = new System.Drawing.Size(75, 23);
            this.copyProductButton.TabIndex = 20;
            this.copyProductButton.Text = "Копировать";
            this.copyProductButton.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.productGrid);
            this.splitContainer1.Panel1.Controls.Add(this.copyProductButton);
            this.splitContainer1.Panel1.Controls.Add(label1);
            this.splitContainer1.Panel1.Controls.Add(this.addProductButton);
            this.splitContainer1.Panel1.Controls.Add(this.deleteProductButton);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(642, 524);
            // A splitter distance of 206 leaves room for the 200-pixel product grid and its
            // buttons in the left panel.
            this.splitContainer1.SplitterDistance = 206;
            this.splitContainer1.TabIndex = 21;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(label2);
            this.splitContainer2.Panel1.Controls.Add(this.propertyGrid);
            this.splitContainer2.Panel1.Controls.Add(this.addPropertyButton);
            this.splitContainer2.Panel1.Controls.Add(this.deletePropertyButton);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer2.Panel2.Controls.Add(label3);
            this.splitContainer2.Panel2.Controls.Add(this.cancelButton);
            this.splitContainer2.Panel2.Controls.Add(this.deleteValueButton);
            this.splitContainer2.Panel2.Controls.Add(this.acceptButton);
            this.splitContainer2.Panel2.Controls.Add(this.addValueButton);
            this.splitContainer2.Size = new System.Drawing.Size(432, 524);
            // The right half of this container holds the values area together with the Accept and
            // Cancel buttons, so those two buttons move with the splitter.
            this.splitContainer2.SplitterDistance = 209;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer3.Location = new System.Drawing.Point(3, 36);
            this.splitContainer3.Name = "splitContainer3";
            // Horizontal orientation stacks the panels vertically: the value grid above and the
            // image preview below.
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(valueGrid);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.pictureBox);
            this.splitContainer3.Size = new System.Drawing.Size(216, 407);
            this.splitContainer3.SplitterDistance = 203;
            this.splitContainer3.TabIndex = 18;
            // 
            // ProductForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 524);
            this.Controls.Add(this.splitContainer1);
            this.Name = "ProductForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Продукты и их свойства";
            ((System.ComponentModel.ISupportInitialize)(productGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(propertyGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(valueGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            // Layout is resumed in the same nesting order in which it was suspended, finishing
            // with the form itself.
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.ResumeLayout(false);

            // Наполняем содержимым управляющие элементы
            // Mono drops a grid's generated columns when its handle is created after binding
            foreach (Control grid in new Control[] { productGrid, propertyGrid, valueGrid }) grid.Handle.ToString();
            productGrid.DataSource = owner.productSource;

            // Список продуктов
            productGrid.AllowUserToAddRows = productGrid.AllowUserToDeleteRows = false;
            // Full-row selection with MultiSelect off means at most one product row is selected.
            productGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            productGrid.AutoGenerateColumns = false;
            productGrid.MultiSelect = false;
            productGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Column titles are set by the shared ValueForm helper. The property grid and value
            // grid are set up with the same call.
            ValueForm.SetupGridHeader(productGrid, new string[] { "", null, "Наименование" }, new bool[] { true, true, true });

            // Список свойст выбранного продукта
            propertyGrid.DataSource = owner.productPropertySetSource;
            // Adding or deleting rows directly in the grid is switched off. All row changes go
            // through the buttons, which keep the related tables in step.
            propertyGrid.AllowUserToAddRows = propertyGrid.AllowUserToDeleteRows = false;
            propertyGrid.AutoGenerateColumns = false;
            propertyGrid.MultiSelect = false;
            propertyGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // This header array has one more position than the product grid's, matching the
            // additional column in the bound property data.
            ValueForm.SetupGridHeader(propertyGrid, new string[] { "", null, null, "Наименование" }, new bool[] { true, true, true, true });

            // Список возможных значений свойства
            valueGrid.DataSource = owner.productPropertyValuesSource;
            // The value grid gets no headers here. They are set on each property selection,
            // because the value title's position depends on the property type.
            valueGrid.AllowUserToAddRows = valueGrid.AllowUserToDeleteRows = false;
            valueGrid.AutoGenerateColumns = false;
            valueGrid.MultiSelect = false;
            valueGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Смена свойства
            propertyGrid.SelectionChanged += delegate
            {
                // SelectionChanged also fires when the grid is cleared or rebound. The count check
                // skips those moments, when no row is selected.
                if (propertyGrid.SelectedCells.Count == 0) return;
                // Mono moves the selection onto rows of the bound list that a cascade is deleting
                if (!(propertyGrid.Rows[propertyGrid.SelectedCells[0].RowIndex].Cells["id"].Value is int)) return;
                // The id is the propertysets row id, not the stdproperties id. The next line maps
                // one to the other.
                int id = (int)propertyGrid.Rows[propertyGrid.SelectedCells[0].RowIndex].Cells["id"].Value;
                // The two Select(...)[0] calls expect exactly one matching row. If no row matches,
                // indexing the empty result throws.
                int itemid = (int)owner.data.Tables["propertysets"].Select("id=" + id)[0]["propertyid"];
                // Worked path: a propertysets row with id 12 and propertyid 3 leads to
                // stdproperties row 3. If that row's type is Number, the first switch case
                // applies.
                PropertyType itemtype = (PropertyType)owner.data.Tables["stdproperties"].Select("id=" + itemid)[0]["type"];
                valueGrid.AutoGenerateColumns = true;
                valueGrid.DataSource = null; // Mono regenerates the columns only on a new source
                valueGrid.DataSource = owner.productPropertyValuesSource;
                valueGrid.AutoGenerateColumns = false;
                // Only the position of the "Значение" title changes: position 4 for Number,
                // position 5 for Check, and position 3 for every other type.
                switch (itemtype)
                {
                    case PropertyType.Number:
                        ValueForm.SetupGridHeader(valueGrid, new string[] { "", null, null, null, "Значение", null, null }, new bool[] { true, true, true, true, true, true, true });
                        break;
                    case PropertyType.Check:
                        ValueForm.SetupGridHeader(valueGrid, new string[] { "", null, null, null, null, "Значение", null }, new bool[] { true, true, true, true, true, true, true });
                        break;
                    default:
                        ValueForm.SetupGridHeader(valueGrid, new string[] { "", null, null, "Значение", null, null, null }, new bool[] { true, true, true, true, true, true, true });
                        break;
                }
            };

            // Смена значения
            valueGrid.SelectionChanged += delegate
            {
                // This handler runs whenever the value selection moves. It updates the preview
                // from the newly selected row.
                if (valueGrid.SelectedCells.Count == 0) return;
                // Mono moves the selection onto rows of the bound list that a cascade is deleting
                if (!(valueGrid.Rows[valueGrid.SelectedCells[0].RowIndex].Cells["id"].Value is int)) return;
                int id = (int)valueGrid.Rows[valueGrid.SelectedCells[0].RowIndex].Cells["id"].Value;
                // The value row's propertyid leads to the stdproperties row, which decides whether
                // this value is shown as an image.
                int itemid = (int)owner.data.Tables["productpropvalues"].Select("id=" + id)[0]["propertyid"];
                PropertyType itemtype = (PropertyType)owner.data.Tables["stdproperties"].Select("id=" + itemid)[0]["type"];
                if (pictureBox.Image != null) pictureBox.Image.Dispose(); // frees the file shown before
                if (itemtype == PropertyType.File)
                {
                    // The row is looked up again in the table by id rather than read from the grid
                    // cell. This takes the stored stringvalue even if no grid column shows it.
                    object path = owner.data.Tables["productpropvalues"].Select("id=" + id)[0]["stringvalue"];
                    string filepath = "";
                    // DBNull or any non-string value leaves the path empty. new Bitmap("") then
                    // throws, and the catch clears the preview instead of failing.
                    if (path is string) filepath = (string)path;
                    try
                    {
                        // A missing file, an unreadable file or a path that is not an image all
                        // throw here. Each of these ends with no preview rather than an error.
                        pictureBox.Image = new Bitmap(filepath);
                    }
                    catch { pictureBox.Image = null; }
                }
                else pictureBox.Image = null;
            };
            // Mono selected the current property when the early handle was bound, before these handlers existed
            propertyGrid.ClearSelection();
            if (propertyGrid.CurrentRow != null) propertyGrid.CurrentRow.Selected = true;

            // Добавление продукта
            addProductButton.Click += delegate
            {
                // The name dialog starts empty and is typed as Text. Nothing is written to the
                // tables unless the user confirms with OK.
                ValueForm dlg = new ValueForm("Наименование нового продукта", PropertyType.Text, "");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The product row gets a fresh Guid for uid. Its name is kept both here in
                    // denomination and as the value of property 0.
                    DataRow row = owner.data.Tables["productsets"].NewRow();
                    row["uid"] = Guid.NewGuid();
                    // The id is read from the row before it is added, so the (int) cast needs the
                    // column to hold a value as soon as NewRow runs. If the value were DBNull,
                    // this cast would throw.
                    int id = (int)row["id"]; // id нового продукта
                    row["denomination"] = dlg.tb.Text;
                    // The row is added before its property and value rows, and those rows then
                    // refer to it through id.
                    owner.data.Tables["productsets"].Rows.Add(row);

                    // Базовое свойство – Denomination
                    row = owner.data.Tables["propertysets"].NewRow();
                    row["propertyid"] = 0; // Denomination – тривиальное свойство
                    // Links the property row to the id captured above. This is why the id had to
                    // be read before the product row was added.
                    row["productset"] = id;
                    owner.data.Tables["propertysets"].Rows.Add(row);

                    // Значение базового свойства - это название продукта
                    row = owner.data.Tables["productpropvalues"].NewRow();
                    row["stringvalue"] = dlg.tb.Text;
                    row["propertyid"] = 0; // Denomination – тривиальное свойство
                    row["productset"] = id;
                    owner.data.Tables["productpropvalues"].Rows.Add(row);

                    // From here on the product and property Delete buttons stay disabled until the
                    // dialog closes.
                    canDelete = false;
                }
                dlg.Dispose();
            };

            // Копирование продукта
            copyProductButton.Click += delegate
            {
                // Copies the current product of the list. Its name is read from the value with
                // propertyid 0, and Select(...)[0] throws if the product has no such value.
                int id = (int)MainForm.CurrentRow(owner.productSource)["id"];

                // Cохранить бывшее наименование
                ValueForm dlg = new ValueForm("Наименование нового продукта", PropertyType.Text,
                    (string)owner.data.Tables["productpropvalues"].Select("productset=" + id + " AND propertyid=0")[0]["stringvalue"]);
                // If the dialog is cancelled, nothing is copied. The suggested name is the source
                // product's name, which the user can edit before confirming.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    DataRow row = owner.data.Tables["productsets"].NewRow();
                    row["uid"] = Guid.NewGuid();
                    // As with Add, the new id is read before the row is added, so that the copied
                    // property and value rows can point to it.
                    int newid = (int)row["id"]; // id нового продукта
                    row["denomination"] = dlg.tb.Text;
                    owner.data.Tables["productsets"].Rows.Add(row);

                    // Cкопировать свойства продукта
                    foreach (DataRow r in owner.data.Tables["propertysets"].Select("productset=" + id))
                    {
                        row = owner.data.Tables["propertysets"].NewRow();
                        // Every property link is copied, including propertyid 0. For example,
                        // product 5 with properties 0 and 3 gives the copy two links, (newid, 0)
                        // and (newid, 3).
                        row["propertyid"] = r["propertyid"];
                        row["productset"] = newid;
                        owner.data.Tables["propertysets"].Rows.Add(row);
                    }

                    // Cкопировать значения свойств
                    foreach (DataRow r in owner.data.Tables["productpropvalues"].Select("productset=" + id))
                    {
                        row = owner.data.Tables["productpropvalues"].NewRow();
                        row["stringvalue"] = (int)r["propertyid"] == 0 ? dlg.tb.Text : r["stringvalue"]; // для свойства Название - скопировать новое имя
                        // The typed columns are copied exactly as they are, DBNull included, so
                        // the copy keeps the same kind of value as the source for each property.
                        row["decvalue"] = r["decvalue"];
                        row["boolvalue"] = r["boolvalue"];
                        row["refvalue"] = r["refvalue"];
                        row["propertyid"] = r["propertyid"];
                        row["productset"] = newid;
                        owner.data.Tables["productpropvalues"].Rows.Add(row);
                    }

                    // Copying counts as an addition, so product and property deletion are locked
                    // for the rest of the session.
                    canDelete = false;
                }
                dlg.Dispose();
            };

            // Удаление продукта
            deleteProductButton.Click += delegate
            {
                // Selected cells are first reduced to a list of distinct rows. A row with several
                // selected cells is then removed only once, and the grid's selection is not
                // changed while it is being enumerated.
                List<DataGridViewRow> deleteList = new List<DataGridViewRow>();
                foreach (DataGridViewCell c in productGrid.SelectedCells)
                {
                    if (!deleteList.Contains(productGrid.Rows[c.RowIndex])) deleteList.Add(productGrid.Rows[c.RowIndex]);
                }
                foreach (DataGridViewRow r in deleteList)
                {
                    // Removing a row from the bound grid removes the row behind it through the
                    // owner's product source. This change is pending until Accept or Cancel.
                    ((DataRowView)r.DataBoundItem).Delete(); // as .NET deletes a bound row; Mono drops only the grid row
                }
                // After a deletion, adding products and properties stays disabled until the dialog
                // closes.
                canAdd = false;
            };

            // Добавление свойства продукта
            addPropertyButton.Click += delegate
            {
                // Свойство добавляется только для выбранного элемента из каталога
                ValueForm dlg1 = new ValueForm(
                    "Добавление свойства",
                    owner.data.Tables["stdproperties"],
                    new[] { "", null, "Наименование", null, null, "Наименование типа", "Комментарий" },
                    new bool[] { true, true, true, true, true, true, true }, false);

                if (dlg1.ShowDialog() == DialogResult.OK)
                {
                    // Each selected cell of the chosen stdproperties rows is handled in turn. The
                    // Length == 0 check skips properties the product already has, so two selected
                    // cells in the same row add that property only once: the second cell finds the
                    // link the first cell created.
                    foreach (DataGridViewCell c in dlg1.grid.SelectedCells)
                    {
                        // Добавить только те свойства, которые отсутствуют у этого элемента
                        if (owner.data.Tables["propertysets"].Select("productset=" + MainForm.CurrentRow(owner.productSource)["id"] + " AND propertyid=" + (int)c.OwningRow.Cells["id"].Value).Length == 0)
                        {
                            DataRow row = owner.data.Tables["propertysets"].NewRow();

                            // The property goes to the current product of the list, however it is sorted.
                            row["productset"] = MainForm.CurrentRow(owner.productSource)["id"];
                            row["propertyid"] = c.OwningRow.Cells["id"].Value;
                            owner.data.Tables["propertysets"].Rows.Add(row);

                            // Adding even one property locks deletion, just as adding a product
                            // does.
                            canDelete = false;

                            // The product id and property id are taken back from the new row, so
                            // that the value dialog and the value row use exactly what was linked.
                            int productsetId = (int)row["productset"];
                            int propertyid = (int)row["propertyid"];
                            // The type decides which value dialog is shown and which column of
                            // productpropvalues receives the answer.
                            PropertyType t = (PropertyType)owner.CellValue<int>(owner.data.Tables["stdproperties"], propertyid, "type");
                            string propertyname = owner.CellValue<string>(owner.data.Tables["stdproperties"], propertyid, "denomination");

                            // Указать значение этого свойства для этого продукта
                            ValueForm dlg2;
                            // Classification offers the partorder tree, using the property's
                            // subtype Guid. Check gets the property's name as its initial text.
                            // Agent offers the agents grid. All other types get a plain dialog
                            // with empty initial text.
                            if (t == PropertyType.Classification)
                                dlg2 = new ValueForm("Значение свойства " + propertyname, owner.data.Tables["partorder"],
                                    (Guid)owner.data.Tables["stdproperties"].Select("id=" + propertyid)[0]["subtype"]);
                            else if (t == PropertyType.Check)
                                dlg2 = new ValueForm("Значение свойства " + propertyname, t, (string)owner.data.Tables["stdproperties"].Select("id=" + propertyid)[0]["denomination"]);
                            else if (t == PropertyType.Agent)
                                dlg2 = new ValueForm("Значение свойства " + propertyname, owner.data.Tables["agents"],
                                    new[] { "", "Наименование (Имя)", "Вэб-сайт", "Эл. почта", "Телефоны" },
                                    new bool[] { true, false, false, false, false }, true);
                            else
                                dlg2 = new ValueForm("Значение свойства " + propertyname, t, "");

                            // If the value dialog is cancelled, the property link added above
                            // stays in place without a value row.
                            if (dlg2.ShowDialog() == DialogResult.OK)
                            {
                                row = owner.data.Tables["productpropvalues"].NewRow();
                                row["productset"] = productsetId;
                                row["propertyid"] = propertyid;
                                // Text values go to stringvalue. Number values are parsed under
                                // the current culture; text that is not a number adds no value,
                                // as when the dialog is cancelled. Check values go to boolvalue.
                                if (t == PropertyType.Text) row["stringvalue"] = dlg2.tb.Text;
                                else if (t == PropertyType.Number)
                                {
                                    decimal number;
                                    if (!decimal.TryParse(dlg2.tb.Text, out number)) { MessageBox.Show("Значение не является числом!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error); dlg2.Dispose(); continue; }
                                    row["decvalue"] = number;
                                }
                                else if (t == PropertyType.Check) row["boolvalue"] = dlg2.cb.Checked;
                                else if (t == PropertyType.Classification)
                                {
                                    // Needs a selected tree node. Its Tag holds the partorder uid
                                    // that FillSubnodes stored there.
                                    row["refvalue"] = dlg2.tree.SelectedNode.Tag;
                                    // A copy of the selected node's name is stored next to the
                                    // reference, which saves a lookup whenever the value is
                                    // displayed.
                                    row["stringvalue"] = (owner.data.Tables["partorder"].Select("uid='" + (Guid)row["refvalue"] + "'"))[0]["denomination"];
                                }
                                else if (t == PropertyType.Agent)
                                {
                                    // Stores the chosen agent's uid as the reference and the
                                    // agent's denomination as the display text, taken from the
                                    // first selected cell's row.
                                    row["refvalue"] = dlg2.grid.SelectedCells[0].OwningRow.Cells["uid"].Value;
                                    row["stringvalue"] = dlg2.grid.SelectedCells[0].OwningRow.Cells["denomination"].Value;
                                }
                                else if (t == PropertyType.File) row["stringvalue"] = dlg2.tb.Text;
                                // Types not covered by the branches above still get a value row,
                                // holding only productset and propertyid.
                                owner.data.Tables["productpropvalues"].Rows.Add(row);
                            }
                            dlg2.Dispose();
                        }
                    }
                }
                dlg1.Dispose();
            };

            // Удаление свойства продукта
            deletePropertyButton.Click += delegate
            {
                // Same distinct-row collection as product deletion, applied to the selected
                // properties.
                List<DataGridViewRow> deleteList = new List<DataGridViewRow>();
                foreach (DataGridViewCell c in propertyGrid.SelectedCells)
                {
                    if (!deleteList.Contains(propertyGrid.Rows[c.RowIndex])) deleteList.Add(propertyGrid.Rows[c.RowIndex]);
                }
                foreach (DataGridViewRow r in deleteList)
                {
                    // Only the selected property links are removed here. Their value rows in
                    // productpropvalues are not touched by this handler.
                    ((DataRowView)r.DataBoundItem).Delete(); // as .NET deletes a bound row; Mono drops only the grid row
                }
                // Deleting a property also disables the Add buttons until the dialog closes.
                canAdd = false;
            };

            // Добавить значение
            addValueButton.Click += delegate
            {
                // The current property of the product, selected or not. The id is that propertysets row's id.
                int id = (int)MainForm.CurrentRow(owner.productPropertySetSource)["id"];
                // Maps the link row to its stdproperties id. CellValue is then used with that id
                // to read the type and the name.
                int itemid = owner.CellValue<int>(owner.data.Tables["propertysets"], id, "propertyid");
                PropertyType t = (PropertyType)owner.CellValue<int>(owner.data.Tables["stdproperties"], itemid, "type");
                string propertyname = owner.CellValue<string>(owner.data.Tables["stdproperties"], itemid, "denomination");

                ValueForm dlg;
                // The dialog choice matches the one in the Add Property handler: a tree for
                // Classification, the property name as initial text for Check, the agents grid for
                // Agent, and an empty plain dialog otherwise.
                if (t == PropertyType.Classification) dlg = new ValueForm("Значение свойства " + propertyname, owner.data.Tables["partorder"],
                        (Guid)owner.data.Tables["stdproperties"].Select("id=" + itemid)[0]["subtype"]);
                else if (t == PropertyType.Check) dlg = new ValueForm("Значение свойства " + propertyname, t, (string)owner.data.Tables["stdproperties"].Select("id=" + itemid)[0]["denomination"]);
                else if (t == PropertyType.Agent) dlg = new ValueForm("Значение свойства " + propertyname, owner.data.Tables["agents"], new[] { "", "Наименование (Имя)", "Вэб-сайт", "Эл. почта", "Телефоны" },
                    new bool[] { true, false, false, false, false }, true);
                else dlg = new ValueForm("Значение свойства " + propertyname, t, "");
                // A row is written only when the user confirms, so cancelling leaves
                // productpropvalues unchanged.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    DataRow row = owner.data.Tables["productpropvalues"].NewRow();
                    // The product id again comes from the current product of the list.
                    row["productset"] = MainForm.CurrentRow(owner.productSource)["id"];
                    row["propertyid"] = itemid;
                    // Each type is stored in its own column, the same mapping the Add Property
                    // handler uses. Text that is not a number adds no value.
                    if (t == PropertyType.Text) row["stringvalue"] = dlg.tb.Text;
                    else if (t == PropertyType.Number)
                    {
                        decimal number;
                        if (!decimal.TryParse(dlg.tb.Text, out number)) { MessageBox.Show("Значение не является числом!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error); dlg.Dispose(); return; }
                        row["decvalue"] = number;
                    }
                    else if (t == PropertyType.Check) row["boolvalue"] = dlg.cb.Checked;
                    else if (t == PropertyType.Classification)
                    {
                        // Requires a selected tree node whose Tag holds a partorder uid. The
                        // node's denomination is copied into stringvalue for display.
                        row["refvalue"] = dlg.tree.SelectedNode.Tag;
                        row["stringvalue"] = (owner.data.Tables["partorder"].Select("uid='" + (Guid)row["refvalue"] + "'"))[0]["denomination"];
                    }
                    else if (t == PropertyType.Agent)
                    {
                        row["refvalue"] = dlg.grid.SelectedCells[0].OwningRow.Cells["uid"].Value;
                        row["stringvalue"] = dlg.grid.SelectedCells[0].OwningRow.Cells["denomination"].Value;
                    }
                    else if (t == PropertyType.File) row["stringvalue"] = dlg.tb.Text;
                    // A value is added even if the product already has values for this property,
                    // so a property can end up with several possible values.
                    owner.data.Tables["productpropvalues"].Rows.Add(row);
                }
                dlg.Dispose();
            };

            // Удалить значение
            deleteValueButton.Click += delegate
            {
                // Distinct rows are collected first, as in the other delete handlers. Deleting
                // values does not change canAdd or canDelete.
                List<DataGridViewRow> deleteList = new List<DataGridViewRow>();
                foreach (DataGridViewCell c in valueGrid.SelectedCells)
                {
                    if (!deleteList.Contains(valueGrid.Rows[c.RowIndex])) deleteList.Add(valueGrid.Rows[c.RowIndex]);
                }
                foreach (DataGridViewRow r in deleteList)
                {
                    // The removal goes through the value source into productpropvalues and stays
                    // pending until Accept or Cancel.
                    ((DataRowView)r.DataBoundItem).Delete(); // as .NET deletes a bound row; Mono drops only the grid row
                }
            };

            // Нажатие кнопки ОК
            acceptButton.Click += delegate
            {
                // AcceptChanges makes every pending add and delete in the three tables permanent.
                // After this, RejectChanges can no longer undo them.
                owner.data.Tables["productsets"].AcceptChanges();
                owner.data.Tables["propertysets"].AcceptChanges();
                owner.data.Tables["productpropvalues"].AcceptChanges();
                // Tells the owner that its data changed in this dialog.
                owner.modified = true;
            };

            // Нажатие кнопки Отмена
            cancelButton.Click += delegate
            {
                // RejectChanges undoes every change to each table since its last AcceptChanges.
                // The two branches reject the same three tables and differ only in order: products
                // first while no additions were made, and value rows first otherwise.
                if (canDelete)
                {
                    owner.data.Tables["productsets"].RejectChanges();
                    owner.data.Tables["propertysets"].RejectChanges();
                    owner.data.Tables["productpropvalues"].RejectChanges();
                }
                else
                {
                    owner.data.Tables["productpropvalues"].RejectChanges();
                    owner.data.Tables["propertysets"].RejectChanges();
                    owner.data.Tables["productsets"].RejectChanges();
                }
            };

            // Перезаполнение разрешений
            EventHandler permissions = delegate
            {
                // Idle fires whenever the message queue empties, so the buttons reflect the flags
                // right after each handler runs, without separate update calls.
                addProductButton.Enabled = copyProductButton.Enabled = addPropertyButton.Enabled = canAdd;
                deleteProductButton.Enabled = deletePropertyButton.Enabled = canDelete;
            };
            Application.Idle += permissions;
            FormClosed += delegate { Application.Idle -= permissions; }; // the closed dialog is not shown again

        }

        /// <summary>
        /// Disposes the component container when disposing and a container exists, then lets the
        /// base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Stays null unless a container is assigned, and Dispose checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components;

    }
}
