/*
 * A dialog that defines one new row of the owner's "stdproperties" table: a name, a comment, one
 * of six property types and, for numeric properties, a unit picked from a grid. The base
 * constructor builds and places the controls and binds a quantity combo box and a unit grid to the
 * owner's data. It also wires buttons that add quantities, units and classification nodes, or
 * remove quantities and units, directly in that data. A second constructor runs the base one
 * first, then pre-fills the controls from an existing property and locks the type choice.
 * Accepting always adds a fresh row with a new uid, marks the owner modified and closes with
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PCClass;

namespace ProductCatalog00Rel
{
    /// <summary>
    /// Keeps no data of its own beyond its controls; every read and write goes to owner.data, which
    /// the handlers capture from the constructor argument.
    /// </summary>
    class PropertyForm : Form
    {
        private TextBox commentSetter;
        private Label label3;
        private ComboBox quantitySelector;
        private Button addUnitButton;
        private Button deleteUnitButton;
        private Button addQuantButton;
        private Button deleteQuantButton;
        private Label quantityLabel;
        private Label unitsLabel;
        private DataGridView unitGrid;
        private RadioButton agentTypeSetter;
        private Button deleteClassButton;
        private Button addClassButton;
        private Label classificationLabel;
        private Button cancelButton;
        private Button acceptButton;
        private TextBox denominationSetter;
        private Label label2;
        private TreeView classificationSetter;
        private Label label1;
        private RadioButton classificationTypeSetter;
        private RadioButton imageTypeSetter;
        private RadioButton boolTypeSetter;
        private RadioButton numberTypeSetter;
        private RadioButton textTypeSetter;

        /// <summary>
        /// Pre-fills the form from the stdproperties row whose id is copiedPropertyId; accepting
        /// still adds a new row, so the source row is not changed. The ": this(owner)" call runs
        /// first, so every control and both bindings exist before they are filled in here.
        /// </summary>
        public PropertyForm(MainForm owner, int copiedPropertyId)
            : this(owner)
        {
            // With all six radio buttons disabled, the type of the copy is fixed to the one
            // checked below.
            textTypeSetter.Enabled = numberTypeSetter.Enabled = boolTypeSetter.Enabled = imageTypeSetter.Enabled = classificationTypeSetter.Enabled = agentTypeSetter.Enabled = false;
            // Select takes a filter expression, so "id=" plus the number finds the row; [0] takes
            // the first match, and an id with no row throws at that index.
            DataRow frow = owner.data.Tables["stdproperties"].Select("id=" + copiedPropertyId)[0];
            this.denominationSetter.Text = (string)frow["denomination"];
            // The comment column can hold DBNull instead of a string, in which case the box is
            // left empty.
            this.commentSetter.Text = (frow["comment"] is string) ? (string)frow["comment"] : "";
            // Clears the default set in the base constructor, so a stored type outside the six
            // cases leaves no type button checked.
            textTypeSetter.Checked = false;
            // Reads the same row again and checks the radio button that matches its stored type
            // code.
            switch ((PropertyType)owner.data.Tables["stdproperties"].Select("id=" + copiedPropertyId)[0]["type"])
            {
                case PropertyType.Agent:
                    agentTypeSetter.Checked = true;
                    break;
                case PropertyType.Check:
                    boolTypeSetter.Checked = true;
                    break;
                case PropertyType.File:
                    imageTypeSetter.Checked = true;
                    break;
                case PropertyType.Classification:
                    classificationTypeSetter.Checked = true;
                    break;
                case PropertyType.Number:
                    numberTypeSetter.Checked = true;
                    // For numeric properties "subtype" holds the uid of a row in "units", and that
                    // unit's "quantity" column gives the id of its quantity.
                    Guid unitUid = (Guid)owner.data.Tables["stdproperties"].Select("id=" + copiedPropertyId)[0]["subtype"];
                    int quant = (int)owner.data.Tables["units"].Select("uid='" + unitUid + "'")[0]["quantity"];
                    // The combo box index is taken to be the quantity row's index in the table's
                    // Rows, which matches when the combo box lists rows in table order. Changing
                    // the selection switches the unit grid to that quantity's units.
                    this.quantitySelector.SelectedIndex = owner.data.Tables["quantities"].Rows.IndexOf(owner.data.Tables["quantities"].Select("id=" + quant)[0]);
                    // Counts where the unit sits among its quantity's units in Select order. For
                    // example, with units A, B, C and a subtype equal to C's uid, the loop stops
                    // with pos = 2; a uid that is not found leaves pos equal to the unit count.
                    int pos = 0;
                    foreach (DataRow r in owner.data.Tables["units"].Select("quantity=" + quant))
                    {
                        if ((Guid)r["uid"] == unitUid)
                            break;
                        pos++;
                    }
                    (unitGrid.DataSource as BindingSource).Position = pos;
                    break;
                case PropertyType.Text:
                    textTypeSetter.Checked = true;
                    break;
            }

        }

        /// <summary>
        /// Creates and lays out all controls, binds the quantity combo box and unit grid to
        /// owner.data, and attaches the button handlers. The text type starts checked, so accepting
        /// without changing the type makes a text property.
        /// </summary>
        public PropertyForm(MainForm owner)
        {
            this.textTypeSetter = new RadioButton();
            this.numberTypeSetter = new RadioButton();
            this.boolTypeSetter = new RadioButton();
            this.imageTypeSetter = new RadioButton();
            this.classificationTypeSetter = new RadioButton();
            this.label1 = new Label();
            this.classificationSetter = new TreeView();
            this.label2 = new Label();
            this.denominationSetter = new TextBox();
            this.classificationLabel = new Label();
            this.acceptButton = new Button();
            this.cancelButton = new Button();
            this.addClassButton = new Button();
            this.deleteClassButton = new Button();
            this.agentTypeSetter = new RadioButton();
            this.quantityLabel = new Label();
            this.unitsLabel = new Label();
            this.unitGrid = new DataGridView();
            this.deleteQuantButton = new Button();
            this.addQuantButton = new Button();
            this.deleteUnitButton = new Button();
            this.addUnitButton = new Button();
            this.quantitySelector = new ComboBox();
            this.label3 = new Label();
            this.commentSetter = new TextBox();
            ((ISupportInitialize)this.unitGrid).BeginInit();
            // Layout stays suspended while the many Location, Size and Anchor values are set, and
            // resumes once all controls are added, so the form is laid out once.
            this.SuspendLayout();

            // All radio buttons are added directly to the form, so they form one group and
            // checking one clears the others.
            this.textTypeSetter.Checked = true;
            this.textTypeSetter.Location = new Point(32, 97);
            this.textTypeSetter.Name = "textTypeSetter";
            this.textTypeSetter.Size = new Size(178, 24);
            this.textTypeSetter.TabIndex = 0;
            this.textTypeSetter.TabStop = true;
            this.textTypeSetter.Text = "текст";
            this.textTypeSetter.UseVisualStyleBackColor = true;

            this.numberTypeSetter.Location = new Point(32, 127);
            this.numberTypeSetter.Name = "numberTypeSetter";
            this.numberTypeSetter.Size = new Size(178, 24);
            this.numberTypeSetter.TabIndex = 1;
            this.numberTypeSetter.Text = "числовая величина";
            this.numberTypeSetter.UseVisualStyleBackColor = true;

            this.boolTypeSetter.Location = new Point(32, 157);
            this.boolTypeSetter.Name = "boolTypeSetter";
            this.boolTypeSetter.Size = new Size(178, 24);
            this.boolTypeSetter.TabIndex = 2;
            this.boolTypeSetter.Text = "галочка (булевый)";
            this.boolTypeSetter.UseVisualStyleBackColor = true;

            this.imageTypeSetter.Location = new Point(32, 187);
            this.imageTypeSetter.Name = "imageTypeSetter";
            this.imageTypeSetter.Size = new Size(178, 24);
            this.imageTypeSetter.TabIndex = 3;
            this.imageTypeSetter.Text = "файл, папка или URL";
            this.imageTypeSetter.UseVisualStyleBackColor = true;

            this.classificationTypeSetter.Location = new Point(32, 217);
            this.classificationTypeSetter.Name = "classificationTypeSetter";
            this.classificationTypeSetter.Size = new Size(178, 24);
            this.classificationTypeSetter.TabIndex = 4;
            this.classificationTypeSetter.Text = "классификация";
            this.classificationTypeSetter.UseVisualStyleBackColor = true;

            this.label1.Location = new Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(198, 23);
            this.label1.TabIndex = 5;
            this.label1.Text = "Наименование свойства:";

            this.classificationSetter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // The classification tree and the quantity combo box share this position, as do their
            // labels and their add and delete buttons. The classification controls and the
            // quantity and unit controls therefore lie on top of one another in the same area.
            this.classificationSetter.Location = new Point(216, 97);
            this.classificationSetter.Name = "classificationSetter";
            this.classificationSetter.Size = new Size(243, 212);
            this.classificationSetter.TabIndex = 6;

            this.label2.Location = new Point(12, 71);
            this.label2.Name = "label2";
            this.label2.Size = new Size(198, 23);
            this.label2.TabIndex = 7;
            this.label2.Text = "Тип свойства:";

            this.denominationSetter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.denominationSetter.Location = new Point(216, 15);
            this.denominationSetter.Name = "denominationSetter";
            this.denominationSetter.Size = new Size(243, 20);
            this.denominationSetter.TabIndex = 8;

            this.classificationLabel.Location = new Point(216, 71);
            this.classificationLabel.Name = "classificationLabel";
            this.classificationLabel.Size = new Size(243, 23);
            this.classificationLabel.TabIndex = 9;
            this.classificationLabel.Text = "Классификация:";

            // The accept button has no DialogResult of its own, so it closes the form only from
            // its Click handler after the name check passes. The cancel button's
            // DialogResult.Cancel closes a modal form without any handler.
            this.acceptButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.acceptButton.Location = new Point(245, 357);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new Size(75, 23);
            this.acceptButton.TabIndex = 10;
            this.acceptButton.Text = "Принять";
            this.acceptButton.UseVisualStyleBackColor = true;

            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(356, 357);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Отменить";
            this.cancelButton.UseVisualStyleBackColor = true;

            this.addClassButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addClassButton.Location = new Point(216, 315);
            this.addClassButton.Name = "addClassButton";
            this.addClassButton.Size = new Size(75, 23);
            this.addClassButton.TabIndex = 12;
            this.addClassButton.Text = "Добавить";
            this.addClassButton.UseVisualStyleBackColor = true;

            this.deleteClassButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.deleteClassButton.Location = new Point(384, 315);
            this.deleteClassButton.Name = "deleteClassButton";
            this.deleteClassButton.Size = new Size(75, 23);
            this.deleteClassButton.TabIndex = 13;
            this.deleteClassButton.Text = "Удалить";
            this.deleteClassButton.UseVisualStyleBackColor = true;

            this.agentTypeSetter.Location = new Point(32, 247);
            this.agentTypeSetter.Name = "agentTypeSetter";
            this.agentTypeSetter.Size = new Size(178, 24);
            this.agentTypeSetter.TabIndex = 14;
            this.agentTypeSetter.TabStop = true;
            this.agentTypeSetter.Text = "организация или человек";
            this.agentTypeSetter.UseVisualStyleBackColor = true;

            this.quantityLabel.Location = new Point(216, 71);
            this.quantityLabel.Name = "quantityLabel";
            this.quantityLabel.Size = new Size(243, 23);
            this.quantityLabel.TabIndex = 15;
            this.quantityLabel.Text = "Выбор подтипа величины (размерности):";

            this.unitsLabel.Location = new Point(216, 163);
            this.unitsLabel.Name = "unitsLabel";
            this.unitsLabel.Size = new Size(243, 23);
            this.unitsLabel.TabIndex = 16;
            this.unitsLabel.Text = "Единицы измерения выбранной величины:";

            this.unitGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.unitGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.unitGrid.Location = new Point(216, 189);
            this.unitGrid.Name = "unitGrid";
            this.unitGrid.Size = new Size(243, 120);
            this.unitGrid.TabIndex = 18;

            this.deleteQuantButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.deleteQuantButton.Location = new Point(384, 124);
            this.deleteQuantButton.Name = "deleteQuantButton";
            this.deleteQuantButton.Size = new Size(75, 23);
            this.deleteQuantButton.TabIndex = 20;
            this.deleteQuantButton.Text = "Удалить";
            this.deleteQuantButton.UseVisualStyleBackColor = true;

            this.addQuantButton.Location = new Point(216, 124);
            this.addQuantButton.Name = "addQuantButton";
            this.addQuantButton.Size = new Size(75, 23);
            this.addQuantButton.TabIndex = 19;
            this.addQuantButton.Text = "Добавить";
            this.addQuantButton.UseVisualStyleBackColor = true;

            this.deleteUnitButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.deleteUnitButton.Location = new Point(384, 315);
            this.deleteUnitButton.Name = "deleteUnitButton";
            this.deleteUnitButton.Size = new Size(75, 23);
            this.deleteUnitButton.TabIndex = 22;
            this.deleteUnitButton.Text = "Удалить";
            this.deleteUnitButton.UseVisualStyleBackColor = true;

            this.addUnitButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addUnitButton.Location = new Point(216, 315);
            this.addUnitButton.Name = "addUnitButton";
            this.addUnitButton.Size = new Size(75, 23);
            this.addUnitButton.TabIndex = 21;
            this.addUnitButton.Text = "Добавить";
            this.addUnitButton.UseVisualStyleBackColor = true;

            this.quantitySelector.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.quantitySelector.FormattingEnabled = true;
            this.quantitySelector.Location = new Point(216, 97);
            this.quantitySelector.Name = "quantitySelector";
            this.quantitySelector.Size = new Size(243, 21);
            this.quantitySelector.TabIndex = 23;

            this.label3.Location = new Point(12, 44);
            this.label3.Name = "label3";
            this.label3.Size = new Size(198, 23);
            this.label3.TabIndex = 24;
            this.label3.Text = "Комментарий:";

            this.commentSetter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.commentSetter.Location = new Point(216, 41);
            this.commentSetter.Name = "commentSetter";
            this.commentSetter.Size = new Size(243, 20);
            this.commentSetter.TabIndex = 25;

            // With AutoScaleMode.Font, the positions and sizes above are scaled when the form's
            // font differs from the 6 by 13 dimensions they were laid out for.
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(489, 402);

            // грид 

            this.unitGrid.AutoGenerateColumns = true; // the units' columns, "uid" among them, once bound below
            // Clicking any cell selects the whole unit row, which the accept handler reads through
            // SelectedRows and the delete handler reads through SelectedCells.
            this.unitGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The user cannot edit cells; units change only through the add and delete buttons.
            this.unitGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
            // Without these settings the grid would show a blank new-row line and accept the
            // Delete key; here, units are added only through the dialog sequence below.
            this.unitGrid.AllowUserToAddRows = this.unitGrid.AllowUserToDeleteRows = false;
            this.Controls.Add(commentSetter);
            this.Controls.Add(label3);
            this.Controls.Add(quantitySelector);

            this.Controls.Add(deleteUnitButton);
            this.Controls.Add(addUnitButton);

            this.Controls.Add(deleteQuantButton);
            this.Controls.Add(addQuantButton);

            this.Controls.Add(unitGrid);

            this.Controls.Add(unitsLabel);
            this.Controls.Add(quantityLabel);

            this.Controls.Add(agentTypeSetter);
            this.Controls.Add(deleteClassButton);
            this.Controls.Add(addClassButton);
            // The combo box lists the rows of the "quantities" table through its own
            // BindingSource, whose current item follows the selected entry.
            this.quantitySelector.DataSource = new BindingSource(owner.data, "quantities");
            this.Controls.Add(cancelButton);
            // Built on the combo box's BindingSource with the member "quant2unit", so the grid
            // shows the units reached from the current quantity and refills when the selection
            // changes. It therefore has to come after the combo box binding above.
            this.unitGrid.DataSource = new BindingSource(quantitySelector.DataSource, "quant2unit");

            this.Controls.Add(acceptButton);
            this.Controls.Add(classificationLabel);
            this.Controls.Add(denominationSetter);
            this.Controls.Add(label2);
            this.Controls.Add(classificationSetter);
            this.Controls.Add(label1);
            this.Controls.Add(classificationTypeSetter);
            this.Controls.Add(imageTypeSetter);
            this.Controls.Add(boolTypeSetter);
            this.Controls.Add(numberTypeSetter);
            this.Controls.Add(textTypeSetter);
            this.Name = "PropertyForm";
            this.Text = "Определение нового свойства";
            ((ISupportInitialize)this.unitGrid).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            //дальше - обработчики тяжелых кнопок

            addQuantButton.Click += delegate(object e, EventArgs p)
            {
                // Asks in turn for the quantity name, the unit name, and the unit's Russian and
                // international symbols. Cancelling any of the four dialogs returns before a row
                // is made, so nothing is half added.
                ValueForm vf = new ValueForm("Наименование новой величины", PropertyType.Text, "");
                if (vf.ShowDialog() != DialogResult.OK) return;
                string quant = vf.tb.Text;
                vf = new ValueForm("Наименование единицы измерения", PropertyType.Text, "");
                if (vf.ShowDialog() != DialogResult.OK) return;
                string unit = vf.tb.Text;
                vf = new ValueForm("Российское обозначение ед. измер.", PropertyType.Text, "");
                if (vf.ShowDialog() != DialogResult.OK) return;
                string runit = vf.tb.Text;
                vf = new ValueForm("Международное обозначение ед. измер.", PropertyType.Text, "");
                if (vf.ShowDialog() != DialogResult.OK) return;
                string iunit = vf.tb.Text;
                // Добавим ед. измер., тип её величины и кратность единицы
                DataRow dr = owner.data.Tables["quantities"].NewRow();
                // The id is read from the new row before it is added, and the unit row below
                // stores it as its quantity.
                int quantId = (int)dr["id"];
                dr["uid"] = Guid.NewGuid(); // each uid is unique
                dr["denomination"] = quant;
                owner.data.Tables["quantities"].Rows.Add(dr);
                dr = owner.data.Tables["units"].NewRow();
                dr["uid"] = Guid.NewGuid();
                dr["quantity"] = quantId;
                dr["denomination"] = unit;
                // The first unit of a new quantity gets a multiple of 1, making it the base unit
                // that later units' multiples refer to.
                dr["times"] = 1;
                dr["ruConditionalSymbol"] = runit;
                dr["conditionalSymbol"] = iunit;
                // Added after the quantity row, so the unit's quantity id names a row already in
                // the table.
                owner.data.Tables["units"].Rows.Add(dr);
            };
            deleteQuantButton.Click += delegate(object e, EventArgs p)
            {
                // Shows the quantities table in a ValueForm; the rows still selected in its grid
                // when it returns OK are the ones removed below.
                ValueForm vf = new ValueForm("Удаление типа величины", owner.data.Tables["quantities"], new string[] { "", "", "Наименование типа величины" }, new bool[] { true, true, true, true }, true);
                if (vf.ShowDialog() != DialogResult.OK) return;
                // Several selected cells can lie in one row, so each row is gathered once, and all
                // are gathered before any is removed.
                List<DataGridViewRow> list = new List<DataGridViewRow>();
                foreach (DataGridViewCell cell in vf.grid.SelectedCells)
                {
                    if (!list.Contains(vf.grid.Rows[cell.RowIndex]))
                        list.Add(vf.grid.Rows[cell.RowIndex]);
                }
                foreach (DataGridViewRow dgvr in list)
                {
                    vf.grid.Rows.Remove(dgvr);
                }
            };

            // Adds one unit to the quantity chosen in the combo box, asking for its name, its
            // multiple of the base unit and both symbols. Cancelling any dialog, or entering a
            // multiple that is not a number, adds nothing.
            addUnitButton.Click += delegate(object e, EventArgs p)
            {
                ValueForm vf = new ValueForm("Наименование единицы измерения", PropertyType.Text, "");
                if (vf.ShowDialog() != DialogResult.OK) return;
                string unit = vf.tb.Text;
                vf = new ValueForm("Кратность к основной ед. измер.", PropertyType.Text, "");
                if (vf.ShowDialog() != DialogResult.OK) return;
                // Parsed with the current culture, e.g. "1000" is accepted but "1 000" may not be;
                // text that is not a number adds no unit.
                decimal times;
                if (!decimal.TryParse(vf.tb.Text, out times)) { MessageBox.Show("Значение не является числом!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
                vf = new ValueForm("Российское обозначение ед. измер.", PropertyType.Text, "");
                if (vf.ShowDialog() != DialogResult.OK) return;
                string runit = vf.tb.Text;
                vf = new ValueForm("Международное обозначение ед. измер.", PropertyType.Text, "");
                if (vf.ShowDialog() != DialogResult.OK) return;
                string iunit = vf.tb.Text;
                // Maps the combo box index to the same index in the table's Rows, as the copy
                // constructor does; for example, the third entry selected reads the id of Rows[2].
                int quantId = (int)owner.data.Tables["quantities"].Rows[quantitySelector.SelectedIndex]["id"];
                DataRow dr = owner.data.Tables["units"].NewRow();
                dr["uid"] = Guid.NewGuid();
                dr["quantity"] = quantId;
                dr["denomination"] = unit;
                dr["times"] = 1;
                // Replaces the 1 set just before; for example, a unit a thousand times the base,
                // entered as 1000, stores 1000.
                dr["times"] = times;
                dr["ruConditionalSymbol"] = runit;
                dr["conditionalSymbol"] = iunit;
                owner.data.Tables["units"].Rows.Add(dr);
            };

            // Removes from the unit grid every row that has a selected cell. With FullRowSelect, a
            // selection covers whole rows, and the list keeps each row only once.
            deleteUnitButton.Click += delegate(object e, EventArgs p)
            {
                List<DataGridViewRow> list = new List<DataGridViewRow>();
                foreach (DataGridViewCell cell in unitGrid.SelectedCells)
                {
                    if (!list.Contains(unitGrid.Rows[cell.RowIndex]))
                        list.Add(unitGrid.Rows[cell.RowIndex]);
                }
                foreach (DataGridViewRow dgvr in list)
                {
                    unitGrid.Rows.Remove(dgvr);
                }
            };

            // Adds an empty child under the selected node and opens it for editing, so the user
            // types the new class name in place.
            addClassButton.Click += delegate(object sender, EventArgs e)
            {
                // BeginEdit below needs LabelEdit switched on for the new node's label to become
                // editable.
                this.classificationSetter.LabelEdit = true;
                TreeNode tn = classificationSetter.SelectedNode;
                // With no node selected, the new class goes under the first root node.
                if (tn == null) tn = classificationSetter.Nodes[0];
                TreeNode newNode = tn.Nodes.Add("");
                // Expanding the parent makes the new child visible, so its label can be edited in
                // place.
                tn.Expand();
                newNode.BeginEdit();
            };

            // Builds a new stdproperties row from the controls; only the name is validated, and
            // the row is added before the dialog closes with OK.
            acceptButton.Click += new System.EventHandler((object sender, System.EventArgs e) =>
            {
                // An empty name stops here with a message and the form stays open, with no flag
                // set and no row added.
                if (this.denominationSetter.Text == "")
                {
                    MessageBox.Show("Не задано наименование свойства!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                // Marks the owner's data as changed, and only once the name check has passed.
                owner.modified = true;
                DataRow n = owner.data.Tables["stdproperties"].NewRow();
                // Always a fresh uid, so even a form opened as a copy yields a separate property.
                n["uid"] = Guid.NewGuid();
                n["denomination"] = this.denominationSetter.Text;
                n["comment"] = this.commentSetter.Text;
                if (textTypeSetter.Checked) n["type"] = PropertyType.Text;
                else if (numberTypeSetter.Checked)
                {
                    n["type"] = PropertyType.Number;
                    // The unit comes from the "uid" cell of the first selected grid row, so a
                    // number property needs a unit row selected; the other types leave subtype
                    // unset.
                    n["subtype"] = unitGrid.SelectedRows[0].Cells["uid"].Value;
                }
                else if (boolTypeSetter.Checked)
                {
                    n["type"] = PropertyType.Check;
                }
                else if (imageTypeSetter.Checked)
                {
                    n["type"] = PropertyType.File;
                }
                else if (classificationTypeSetter.Checked)
                {
                    n["type"] = PropertyType.Classification;
                }
                else if (agentTypeSetter.Checked)
                {
                    n["type"] = PropertyType.Agent;
                }
                // Rows.Add puts the row into the table; NewRow alone only creates a row matching
                // the table's columns.
                owner.data.Tables["stdproperties"].Rows.Add(n);
                // Setting DialogResult before Close lets the caller of ShowDialog receive OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            });
        }
    }

    /// <summary>
    /// Explicit values keep each type's stored code fixed regardless of member order; the copy
    /// constructor casts the stored value back to this enum for its switch.
    /// </summary>
    enum PropertyType { Text=0, Number=1, Check=2, File=3, Classification=4, Agent=5 } // the codes stored in stdproperties
}
