/*
 * Builds a modal Windows Forms dialog that adds one row to the owner's stdproperties table, and
 * along the way edits the owner's quantities, units and partorder tables. The base constructor
 * lays out the controls and binds the quantity combo box and unit grid to the owner's DataSet. It
 * also wires every button to an anonymous handler. The copying constructor runs the base
 * constructor first and then fills the fields from an existing property. Radio button clicks go
 * through TypeChange, which shows either the classification tree panel or the quantity and unit
 * panel. Table edits stay pending until the accept handler commits them with AcceptChanges or the
 * cancel handler rolls them back with RejectChanges.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace PCClass {
	/// <summary>
	/// Each property row stores a type and, for Number and Classification, a subtype Guid. That
	/// Guid is either the uid of the chosen unit row or the Guid tagged on the classification
	/// tree's root node. The owner supplies the shared DataSet in its data field, the Icon, and the
	/// modified flag that is set on accept.
	/// </summary>
	internal sealed class PropertyForm : System.Windows.Forms.Form {
		/// <summary>
		/// The controls are created, placed and wired in the single-argument constructor. The
		/// classification panel and the quantity/unit panel occupy the same area on the right, and
		/// TypeChange decides which one is visible.
		/// </summary>
		private System.Windows.Forms.TextBox commentSetter;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox quantitySelector;
		private System.Windows.Forms.Button addUnitButton;
		private System.Windows.Forms.Button deleteUnitButton;
		private System.Windows.Forms.Button addQuantButton;
		private System.Windows.Forms.Button deleteQuantButton;
		private System.Windows.Forms.Label quantityLabel;
		private System.Windows.Forms.Label unitsLabel;
		private System.Windows.Forms.DataGridView unitGrid;
		private System.Windows.Forms.RadioButton agentTypeSetter;
		private System.Windows.Forms.Button deleteClassButton;
		private System.Windows.Forms.Button addClassButton;
		private System.Windows.Forms.Label classificationLabel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button acceptButton;
		private System.Windows.Forms.TextBox denominationSetter;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TreeView classificationSetter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton classificationTypeSetter;
		private System.Windows.Forms.RadioButton imageTypeSetter;
		private System.Windows.Forms.RadioButton boolTypeSetter;
		private System.Windows.Forms.RadioButton numberTypeSetter;
		private System.Windows.Forms.RadioButton textTypeSetter;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// The contained components are released only on an explicit Dispose call; on
			// finalization just the base cleanup runs.
			if (disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Recursively duplicates the partorder subtree under oldparentid. Each child row gets a
		/// copy with a new uid and parentid newparentid, plus a matching TreeNode in nn tagged with
		/// that new uid. The recursion finds grandchildren by the old row's uid and attaches them
		/// under the new uid, so the copy has the same shape but shares no ids. Example: old root R
		/// with children A and B, where A has A1, copied to new root N gives A' and B' under N and
		/// A1' under A'. Rows are staged with Rows.Add and stay pending until the caller accepts or
		/// rejects them.
		/// </summary>
		internal static void CopySubnodes(DataTable t, TreeNodeCollection nn, Guid oldparentid, Guid newparentid) {
			// Select returns an array snapshot, so rows added inside the loop do not join this
			// iteration. The parent Guid is written into the filter in quotes.
			foreach(DataRow oldRow in t.Select("parentid='" + oldparentid + "'")) {
				DataRow newRow = t.NewRow();
				newRow["denomination"] = oldRow["denomination"];
				newRow["parentid"] = newparentid;
				newRow["uid"] = Guid.NewGuid();
				TreeNode newNode = nn.Add((string) oldRow["denomination"]);
				newNode.Tag = newRow["uid"];
				t.Rows.Add(newRow);
				CopySubnodes(t, newNode.Nodes, (Guid) oldRow["uid"], (Guid) newRow["uid"]);
			}
		}

		/* конструктор для копирования свойства */
		public PropertyForm(MainForm owner, int copiedPropertyId) : this(owner) {
			// Locks all six type buttons so the copy keeps the source property's type; only the
			// name, comment, unit choice and classification tree can change. Select(...)[0]
			// requires copiedPropertyId to exist in stdproperties, because an empty result makes
			// the index throw.
			textTypeSetter.Enabled = numberTypeSetter.Enabled = boolTypeSetter.Enabled = imageTypeSetter.Enabled = classificationTypeSetter.Enabled = agentTypeSetter.Enabled = false;
			DataRow o = owner.data.Tables["stdproperties"].Select("id=" + copiedPropertyId)[0];
			denominationSetter.Text = (string) o["denomination"];
			// A DBNull comment is not a string, so it becomes an empty text box.
			commentSetter.Text = o["comment"] is string ? (string) o["comment"] : "";
			// Clears the designer's default so the case below decides which button is checked.
			textTypeSetter.Checked = false;
			// Setting Checked in code does not raise Click, and TypeChange is wired to Click, so
			// each case calls it directly to show the matching panel.
			switch((PropertyType) owner.data.Tables["stdproperties"].Select("id=" + copiedPropertyId)[0]["type"]) {
			case PropertyType.Text:
				textTypeSetter.Checked = true;
				TypeChange(textTypeSetter, null);
				break;
			case PropertyType.Number:
				numberTypeSetter.Checked = true;
				TypeChange(numberTypeSetter, null);
				// For numbers the subtype is a unit uid. The unit row gives the quantity id, and
				// the quantity's row position in the quantities table becomes the combo box index,
				// which assumes the combo lists quantities in table row order.
				Guid uid = (Guid) owner.data.Tables["stdproperties"].Select("id=" + copiedPropertyId)[0]["subtype"];
				int quantityId = (int) owner.data.Tables["units"].Select("uid='" + uid + "'")[0]["quantity"];
				quantitySelector.SelectedIndex = owner.data.Tables["quantities"].Rows.IndexOf(owner.data.Tables["quantities"].Select("id=" + quantityId)[0]);
				// The unit grid shows the selected quantity's units through the quant2unit child
				// list, so the unit is chosen by its position among that quantity's units.
				// Example: if the units come out as metre, centimetre, millimetre and the subtype
				// is centimetre's uid, the loop stops at j = 1 and the grid's BindingSource moves
				// to the second row.
				int j = 0;
				foreach(DataRow u in owner.data.Tables["units"].Select("quantity=" + quantityId)) {
					if((Guid) u["uid"] == uid) break;
					j++;
				}
				((BindingSource) unitGrid.DataSource).Position = j;
				break;
			case PropertyType.Check:
				boolTypeSetter.Checked = true;
				TypeChange(boolTypeSetter, null);
				break;
			case PropertyType.File:
				imageTypeSetter.Checked = true;
				TypeChange(imageTypeSetter, null);
				break;
			case PropertyType.Classification:
				classificationTypeSetter.Checked = true;
				TypeChange(classificationTypeSetter, null);
				// The copy gets a fresh root Guid, which later becomes the new property's subtype.
				// The root node itself has no partorder row; only its descendants do, and
				// CopySubnodes rebuilds them under the new root from the source property's
				// subtype.
				Guid rootuid = Guid.NewGuid();
				classificationSetter.Nodes.Add("Классификация").Tag = rootuid;
				PropertyForm.CopySubnodes(owner.data.Tables["partorder"], classificationSetter.Nodes[0].Nodes, (Guid) owner.data.Tables["stdproperties"].Select("id=" + copiedPropertyId)[0]["subtype"], rootuid);
				break;
			case PropertyType.Agent:
				agentTypeSetter.Checked = true;
				TypeChange(agentTypeSetter, null);
				break;
			}
		}

		/// <summary>
		/// Builds the dialog for a new property. Designer code creates the controls first;
		/// everything after PerformLayout binds data and attaches handlers. All the handlers
		/// capture owner, so they read and write owner.data directly.
		/// </summary>
		public PropertyForm(MainForm owner) {
			//
			// Required for Windows Form Designer support
			//
			this.textTypeSetter = new System.Windows.Forms.RadioButton();
			this.numberTypeSetter = new System.Windows.Forms.RadioButton();
			this.boolTypeSetter = new System.Windows.Forms.RadioButton();
			this.imageTypeSetter = new System.Windows.Forms.RadioButton();
			this.classificationTypeSetter = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.classificationSetter = new System.Windows.Forms.TreeView();
			this.label2 = new System.Windows.Forms.Label();
			this.denominationSetter = new System.Windows.Forms.TextBox();
			this.classificationLabel = new System.Windows.Forms.Label();
			this.acceptButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.addClassButton = new System.Windows.Forms.Button();
			this.deleteClassButton = new System.Windows.Forms.Button();
			this.agentTypeSetter = new System.Windows.Forms.RadioButton();
			this.quantityLabel = new System.Windows.Forms.Label();
			this.unitsLabel = new System.Windows.Forms.Label();
			this.unitGrid = new System.Windows.Forms.DataGridView();
			this.deleteQuantButton = new System.Windows.Forms.Button();
			this.addQuantButton = new System.Windows.Forms.Button();
			this.deleteUnitButton = new System.Windows.Forms.Button();
			this.addUnitButton = new System.Windows.Forms.Button();
			this.quantitySelector = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.commentSetter = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.unitGrid)).BeginInit();
			// BeginInit and SuspendLayout pair with EndInit, ResumeLayout and PerformLayout after
			// the controls are added, so the grid and the layout settle once rather than after
			// every property set.
			this.SuspendLayout();
			// 
			// textTypeSetter
			// 
			this.textTypeSetter.Checked = true;
			this.textTypeSetter.Location = new System.Drawing.Point(32, 97);
			this.textTypeSetter.Name = "textTypeSetter";
			this.textTypeSetter.Size = new System.Drawing.Size(178, 24);
			this.textTypeSetter.TabIndex = 0;
			this.textTypeSetter.TabStop = true;
			this.textTypeSetter.Text = "текст";
			this.textTypeSetter.UseVisualStyleBackColor = true;
			// 
			// numberTypeSetter
			// 
			this.numberTypeSetter.Location = new System.Drawing.Point(32, 127);
			this.numberTypeSetter.Name = "numberTypeSetter";
			this.numberTypeSetter.Size = new System.Drawing.Size(178, 24);
			this.numberTypeSetter.TabIndex = 1;
			this.numberTypeSetter.Text = "числовая величина";
			this.numberTypeSetter.UseVisualStyleBackColor = true;
			// 
			// boolTypeSetter
			// 
			this.boolTypeSetter.Location = new System.Drawing.Point(32, 157);
			this.boolTypeSetter.Name = "boolTypeSetter";
			this.boolTypeSetter.Size = new System.Drawing.Size(178, 24);
			this.boolTypeSetter.TabIndex = 2;
			this.boolTypeSetter.Text = "галочка (булевый)";
			this.boolTypeSetter.UseVisualStyleBackColor = true;
			// 
			// imageTypeSetter
			// 
			this.imageTypeSetter.Location = new System.Drawing.Point(32, 187);
			this.imageTypeSetter.Name = "imageTypeSetter";
			this.imageTypeSetter.Size = new System.Drawing.Size(178, 24);
			this.imageTypeSetter.TabIndex = 3;
			this.imageTypeSetter.Text = "файл, папка или URL";
			this.imageTypeSetter.UseVisualStyleBackColor = true;
			// 
			// classificationTypeSetter
			// 
			this.classificationTypeSetter.Location = new System.Drawing.Point(32, 217);
			this.classificationTypeSetter.Name = "classificationTypeSetter";
			this.classificationTypeSetter.Size = new System.Drawing.Size(178, 24);
			this.classificationTypeSetter.TabIndex = 4;
			this.classificationTypeSetter.Text = "классификация";
			this.classificationTypeSetter.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(198, 23);
			this.label1.TabIndex = 5;
			this.label1.Text = "Наименование свойства:";
			// 
			// classificationSetter
			// 
			this.classificationSetter.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.classificationSetter.Location = new System.Drawing.Point(216, 97);
			this.classificationSetter.Name = "classificationSetter";
			this.classificationSetter.Size = new System.Drawing.Size(243, 212);
			this.classificationSetter.TabIndex = 6;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 71);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(198, 23);
			this.label2.TabIndex = 7;
			this.label2.Text = "Тип свойства:";
			// 
			// denominationSetter
			// 
			this.denominationSetter.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.denominationSetter.Location = new System.Drawing.Point(216, 15);
			this.denominationSetter.Name = "denominationSetter";
			this.denominationSetter.Size = new System.Drawing.Size(243, 20);
			this.denominationSetter.TabIndex = 8;
			// 
			// classificationLabel
			// 
			this.classificationLabel.Location = new System.Drawing.Point(216, 71);
			this.classificationLabel.Name = "classificationLabel";
			this.classificationLabel.Size = new System.Drawing.Size(243, 23);
			this.classificationLabel.TabIndex = 9;
			this.classificationLabel.Text = "Классификация:";
			// 
			// acceptButton
			// 
			this.acceptButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.acceptButton.Location = new System.Drawing.Point(245, 357);
			this.acceptButton.Name = "acceptButton";
			this.acceptButton.Size = new System.Drawing.Size(75, 23);
			this.acceptButton.TabIndex = 10;
			this.acceptButton.Text = "Принять";
			this.acceptButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			// Because the cancel button carries DialogResult.Cancel, clicking it closes the modal
			// dialog after its Click handler has rolled back the tables.
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(356, 357);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 11;
			this.cancelButton.Text = "Отменить";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// addClassButton
			// 
			this.addClassButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.addClassButton.Location = new System.Drawing.Point(216, 315);
			this.addClassButton.Name = "addClassButton";
			this.addClassButton.Size = new System.Drawing.Size(75, 23);
			this.addClassButton.TabIndex = 12;
			this.addClassButton.Text = "Добавить";
			this.addClassButton.UseVisualStyleBackColor = true;
			// 
			// deleteClassButton
			// 
			this.deleteClassButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.deleteClassButton.Location = new System.Drawing.Point(384, 315);
			this.deleteClassButton.Name = "deleteClassButton";
			this.deleteClassButton.Size = new System.Drawing.Size(75, 23);
			this.deleteClassButton.TabIndex = 13;
			this.deleteClassButton.Text = "Удалить";
			this.deleteClassButton.UseVisualStyleBackColor = true;
			// 
			// agentTypeSetter
			// 
			this.agentTypeSetter.Location = new System.Drawing.Point(32, 247);
			this.agentTypeSetter.Name = "agentTypeSetter";
			this.agentTypeSetter.Size = new System.Drawing.Size(178, 24);
			this.agentTypeSetter.TabIndex = 14;
			this.agentTypeSetter.TabStop = true;
			this.agentTypeSetter.Text = "организация или человек";
			this.agentTypeSetter.UseVisualStyleBackColor = true;
			// 
			// quantityLabel
			// 
			this.quantityLabel.Location = new System.Drawing.Point(216, 71);
			this.quantityLabel.Name = "quantityLabel";
			this.quantityLabel.Size = new System.Drawing.Size(243, 23);
			this.quantityLabel.TabIndex = 15;
			this.quantityLabel.Text = "Выбор подтипа величины (размерности):";
			// 
			// unitsLabel
			// 
			this.unitsLabel.Location = new System.Drawing.Point(216, 163);
			this.unitsLabel.Name = "unitsLabel";
			this.unitsLabel.Size = new System.Drawing.Size(243, 23);
			this.unitsLabel.TabIndex = 16;
			this.unitsLabel.Text = "Единицы измерения выбранной величины:";
			// 
			// unitGrid
			// 
			this.unitGrid.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.unitGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.unitGrid.Location = new System.Drawing.Point(216, 189);
			this.unitGrid.Name = "unitGrid";
			this.unitGrid.Size = new System.Drawing.Size(243, 120);
			this.unitGrid.TabIndex = 18;
			// 
			// deleteQuantButton
			// 
			this.deleteQuantButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.deleteQuantButton.Location = new System.Drawing.Point(384, 124);
			this.deleteQuantButton.Name = "deleteQuantButton";
			this.deleteQuantButton.Size = new System.Drawing.Size(75, 23);
			this.deleteQuantButton.TabIndex = 20;
			this.deleteQuantButton.Text = "Удалить";
			this.deleteQuantButton.UseVisualStyleBackColor = true;
			// 
			// addQuantButton
			// 
			this.addQuantButton.Location = new System.Drawing.Point(216, 124);
			this.addQuantButton.Name = "addQuantButton";
			this.addQuantButton.Size = new System.Drawing.Size(75, 23);
			this.addQuantButton.TabIndex = 19;
			this.addQuantButton.Text = "Добавить";
			this.addQuantButton.UseVisualStyleBackColor = true;
			// 
			// deleteUnitButton
			// 
			this.deleteUnitButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.deleteUnitButton.Location = new System.Drawing.Point(384, 315);
			this.deleteUnitButton.Name = "deleteUnitButton";
			this.deleteUnitButton.Size = new System.Drawing.Size(75, 23);
			this.deleteUnitButton.TabIndex = 22;
			this.deleteUnitButton.Text = "Удалить";
			this.deleteUnitButton.UseVisualStyleBackColor = true;
			// 
			// addUnitButton
			// 
			this.addUnitButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.addUnitButton.Location = new System.Drawing.Point(216, 315);
			this.addUnitButton.Name = "addUnitButton";
			this.addUnitButton.Size = new System.Drawing.Size(75, 23);
			this.addUnitButton.TabIndex = 21;
			this.addUnitButton.Text = "Добавить";
			this.addUnitButton.UseVisualStyleBackColor = true;
			// 
			// quantitySelector
			// 
			this.quantitySelector.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.quantitySelector.FormattingEnabled = true;
			this.quantitySelector.Location = new System.Drawing.Point(216, 97);
			this.quantitySelector.Name = "quantitySelector";
			this.quantitySelector.Size = new System.Drawing.Size(243, 21);
			this.quantitySelector.TabIndex = 23;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 44);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(198, 23);
			this.label3.TabIndex = 24;
			this.label3.Text = "Комментарий:";
			// 
			// commentSetter
			// 
			this.commentSetter.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.commentSetter.Location = new System.Drawing.Point(216, 41);
			this.commentSetter.Name = "commentSetter";
			this.commentSetter.Size = new System.Drawing.Size(243, 20);
			this.commentSetter.TabIndex = 25;
			// 
			// PropertyForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(489, 402);
			this.Controls.Add(this.commentSetter);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.quantitySelector);
			this.Controls.Add(this.deleteUnitButton);
			this.Controls.Add(this.addUnitButton);
			this.Controls.Add(this.deleteQuantButton);
			this.Controls.Add(this.addQuantButton);
			this.Controls.Add(this.unitGrid);
			this.Controls.Add(this.unitsLabel);
			this.Controls.Add(this.quantityLabel);
			this.Controls.Add(this.agentTypeSetter);
			this.Controls.Add(this.deleteClassButton);
			this.Controls.Add(this.addClassButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.acceptButton);
			this.Controls.Add(this.classificationLabel);
			this.Controls.Add(this.denominationSetter);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.classificationSetter);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.classificationTypeSetter);
			this.Controls.Add(this.imageTypeSetter);
			this.Controls.Add(this.boolTypeSetter);
			this.Controls.Add(this.numberTypeSetter);
			this.Controls.Add(this.textTypeSetter);
			this.Name = "PropertyForm";
			this.Text = "Определение нового свойства";
			((System.ComponentModel.ISupportInitialize)(this.unitGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

			// The dialog borrows the owner's icon and stays out of the taskbar.
			this.Icon = owner.Icon;
			this.ShowInTaskbar = false;

			// The combo box lists quantity denominations with uid as the value side, but the
			// handlers map SelectedIndex to a table row instead of reading SelectedValue.
			quantitySelector.DataSource = new BindingSource(owner.data, "quantities");
			quantitySelector.DisplayMember = "denomination";
			quantitySelector.ValueMember = "uid";

			// Chaining a second BindingSource on the first through the quant2unit relation makes
			// the grid show only the units of the quantity selected in the combo box. The grid
			// follows whenever that selection moves.
			unitGrid.Handle.ToString(); // Mono drops the generated columns when the handle comes after binding
			// set through the properties: Mono's constructor does not follow the parent's current row
			unitGrid.DataSource = new BindingSource { DataSource = quantitySelector.DataSource, DataMember = "quant2unit" };
			unitGrid.AutoGenerateColumns = false;
			// All six radio buttons share TypeChange, which tells them apart by the sender
			// reference.
			textTypeSetter.Click += new EventHandler(TypeChange);
			numberTypeSetter.Click += new EventHandler(TypeChange);
			boolTypeSetter.Click += new EventHandler(TypeChange);
			imageTypeSetter.Click += new EventHandler(TypeChange);
			classificationTypeSetter.Click += new EventHandler(TypeChange);
			agentTypeSetter.Click += new EventHandler(TypeChange);
			TypeChange(textTypeSetter, null); // the panels of the type checked at start

			// Full-row selection lets the accept handler read SelectedRows[0] for the chosen unit.
			// Editing is programmatic only and the grid cannot add or delete rows itself, so units
			// change only through the add and delete buttons.
			unitGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			unitGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
			unitGrid.AllowUserToAddRows = unitGrid.AllowUserToDeleteRows = false;
			ValueForm.SetupGridHeader(unitGrid, new string[] { "", "", null, "Наименование", "Кратность", "Условн.обозн.", "Междунар.обозн." }, new bool[] {true, true, true, true, true, true, true});

			// Adding a quantity asks four questions in turn: quantity name, first unit name,
			// Russian symbol and international symbol. Cancelling any prompt returns before any
			// table is touched, so a half-made quantity is never stored.
			addQuantButton.Click += delegate(object e, EventArgs x) {
				ValueForm f = new ValueForm("Наименование новой величины", PropertyType.Text, "");
				if(f.ShowDialog() != DialogResult.OK) {
					return;
				}
				string quantDenom = f.tb.Text;
				f = new ValueForm("Наименование единицы измерения", PropertyType.Text, "");
				if(f.ShowDialog() != DialogResult.OK) {
					return;
				}
				string unitDenom = f.tb.Text;
				f = new ValueForm("Российское обозначение ед. измер.", PropertyType.Text, "");
				if(f.ShowDialog() != DialogResult.OK) {
					return;
				}
				string ruSymbol = f.tb.Text;
				f = new ValueForm("Международное обозначение ед. измер.", PropertyType.Text, "");
				if(f.ShowDialog() != DialogResult.OK) {
					return;
				}
				string symbol = f.tb.Text;
				// The new quantity's id is read from the fresh row before the row is added, so the
				// first unit can reference it. That unit gets times 1, the ratio for the base
				// unit.
				DataRow d = owner.data.Tables["quantities"].NewRow();
				d["uid"] = Guid.NewGuid();
				int newId = (int) d["id"];
				d["denomination"] = quantDenom;
				owner.data.Tables["quantities"].Rows.Add(d);
				d = owner.data.Tables["units"].NewRow();
				d["uid"] = Guid.NewGuid();
				d["quantity"] = newId;
				d["denomination"] = unitDenom;
				d["times"] = 1;
				d["ruConditionalSymbol"] = ruSymbol;
				d["conditionalSymbol"] = symbol;
				owner.data.Tables["units"].Rows.Add(d);
			};
			// Deleting quantities opens a selection dialog over the whole quantities table and
			// removes the rows behind the cells selected in that dialog's grid.
			deleteQuantButton.Click += delegate(object e, EventArgs x) {
				ValueForm f = new ValueForm("Удаление типа величины", owner.data.Tables["quantities"], new string[] { "", "", "Наименование типа величины" }, new bool[] { true, true, true, true }, true);
				if(f.ShowDialog() != DialogResult.OK) return;
				// Rows are gathered first without duplicates, because a row with several selected
				// cells appears once per cell. They are removed in a second pass so SelectedCells
				// is not changed while it is being enumerated.
				System.Collections.Generic.List<DataGridViewRow> selectedRows = new System.Collections.Generic.List<DataGridViewRow>();
				foreach(DataGridViewCell c in f.grid.SelectedCells) {
					if(!selectedRows.Contains(f.grid.Rows[c.RowIndex])) selectedRows.Add(f.grid.Rows[c.RowIndex]);
				}
				foreach(DataGridViewRow c in selectedRows) {
					((DataRowView) c.DataBoundItem).Delete(); // as .NET deletes a bound row; Mono drops only the grid row
				}
			};
			// Adding a unit asks for the name, ratio, Russian symbol and international symbol, and
			// attaches the unit to the quantity selected in the combo box. Cancelling any prompt
			// aborts without changes.
			addUnitButton.Click += delegate(object e, EventArgs x) {
				ValueForm f = new ValueForm("Наименование единицы измерения", PropertyType.Text, "");
				if(f.ShowDialog() != DialogResult.OK) {
					return;
				}
				string unitDenom = f.tb.Text;
				f = new ValueForm("Кратность к основной ед. измер.", PropertyType.Text, "");
				if(f.ShowDialog() != DialogResult.OK) {
					return;
				}
				// Parsed with the current culture, so the typed decimal separator must match it.
				// Text that is not a number makes no row.
				decimal unitTimes;
				if(!Decimal.TryParse(f.tb.Text, out unitTimes)) {
					MessageBox.Show("Значение не является числом!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				f = new ValueForm("Российское обозначение ед. измер.", PropertyType.Text, "");
				if(f.ShowDialog() != DialogResult.OK) {
					return;
				}
				string ruSymbol = f.tb.Text;
				f = new ValueForm("Международное обозначение ед. измер.", PropertyType.Text, "");
				if(f.ShowDialog() != DialogResult.OK) {
					return;
				}
				string symbol = f.tb.Text;
				// The quantity id comes from the quantities row at the combo box's SelectedIndex,
				// the same index-to-row mapping the copying constructor uses.
				int quantityId = (int) owner.data.Tables["quantities"].Rows[quantitySelector.SelectedIndex]["id"];
				DataRow d = owner.data.Tables["units"].NewRow();
				d["uid"] = Guid.NewGuid();
				d["quantity"] = quantityId;
				d["denomination"] = unitDenom;
				d["times"] = 1;
				d["times"] = unitTimes;
				d["ruConditionalSymbol"] = ruSymbol;
				d["conditionalSymbol"] = symbol;
				owner.data.Tables["units"].Rows.Add(d);
			};
			// Removes every unit row that has a selected cell, using the same collect-then-remove
			// pattern as quantity deletion.
			deleteUnitButton.Click += delegate(object e, EventArgs x) {
				System.Collections.Generic.List<DataGridViewRow> selectedRows = new System.Collections.Generic.List<DataGridViewRow>();
				foreach(DataGridViewCell c in unitGrid.SelectedCells) {
					if(!selectedRows.Contains(unitGrid.Rows[c.RowIndex])) selectedRows.Add(unitGrid.Rows[c.RowIndex]);
				}
				foreach(DataGridViewRow c in selectedRows) {
					((DataRowView) c.DataBoundItem).Delete(); // as .NET deletes a bound row; Mono drops only the grid row
				}
			};
			// The tree root is created on first use with a fresh Guid tag and no partorder row;
			// that Guid becomes the property's subtype on accept. The new child goes under the
			// selected node, or under the root when nothing is selected, and opens straight into
			// label editing.
			addClassButton.Click += delegate(object e, EventArgs x) {
				if(classificationSetter.Nodes.Count == 0) {
					Guid uid = Guid.NewGuid();
					classificationSetter.Nodes.Add("Классификация").Tag = uid;
				}
				// LabelEdit must be on for BeginEdit to start in-place editing, and it is switched
				// off again once the edit ends.
				classificationSetter.LabelEdit = true;
				TreeNode n = classificationSetter.SelectedNode;
				if(n == null) n = classificationSetter.Nodes[0];
				TreeNode newNode = n.Nodes.Add("");
				n.Expand();
				newNode.BeginEdit();
			};
			// A new node's partorder row is made only when its label edit ends. Its parentid is
			// the parent node's Tag, which is either the root Guid or an earlier row's uid. The
			// node takes the new row's uid so it can be deleted later.
			classificationSetter.AfterLabelEdit += delegate(object sender, NodeLabelEditEventArgs e) {
				// Turning LabelEdit off here stops existing nodes from being renamed without a
				// matching row update.
				classificationSetter.LabelEdit = false;
				DataRow d = owner.data.Tables["partorder"].NewRow();
				d["denomination"] = e.Label;
				d["uid"] = Guid.NewGuid();
				d["parentid"] = e.Node.Parent.Tag;
				e.Node.Tag = d["uid"];
				owner.data.Tables["partorder"].Rows.Add(d);
			};
			// With no selected node nothing happens; otherwise the node and its whole subtree are
			// removed from both the tree and partorder.
			deleteClassButton.Click += delegate(object e, EventArgs x) {
				TreeNode n = classificationSetter.SelectedNode;
				if(n == null) return;
				DeleteNode(n, owner.data.Tables["partorder"]);
			};
			// An empty name shows an error and keeps the dialog open. Otherwise pending edits to
			// quantities, units and agents are committed and the owner is flagged as modified.
			// Then a stdproperties row with a fresh uid is built from the name, comment and
			// checked type.
			acceptButton.Click += delegate(object sender, EventArgs e) {
				if(denominationSetter.Text == "") {
					MessageBox.Show("Не задано наименование свойства!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				owner.data.Tables["quantities"].AcceptChanges();
				owner.data.Tables["units"].AcceptChanges();
				owner.data.Tables["agents"].AcceptChanges();
				owner.modified = true;
				DataRow d = owner.data.Tables["stdproperties"].NewRow();
				d["uid"] = Guid.NewGuid();
				d["denomination"] = denominationSetter.Text;
				d["comment"] = commentSetter.Text;
				if(textTypeSetter.Checked) {
					d["type"] = PropertyType.Text;
				} else if(numberTypeSetter.Checked) {
					d["type"] = PropertyType.Number;
					// The subtype is the uid cell of the first selected unit row, which relies on
					// the full-row selection set up above.
					d["subtype"] = unitGrid.SelectedRows[0].Cells["uid"].Value;
				} else if(boolTypeSetter.Checked) {
					d["type"] = PropertyType.Check;
				} else if(imageTypeSetter.Checked) {
					d["type"] = PropertyType.File;
				} else if(classificationTypeSetter.Checked) {
					d["type"] = PropertyType.Classification;
					// A classification property points at the tree root's Guid. This branch
					// commits the partorder rows built in this dialog and returns early, skipping
					// the rejection below.
					d["subtype"] = classificationSetter.Nodes.Count == 0 ? Guid.NewGuid() : (Guid) classificationSetter.Nodes[0].Tag; // a root with no classes yet
					owner.data.Tables["stdproperties"].Rows.Add(d);
					owner.data.Tables["partorder"].AcceptChanges();
					this.DialogResult = DialogResult.OK;
					this.Close();
					return;
				} else if(agentTypeSetter.Checked) {
					d["type"] = PropertyType.Agent;
				}
				owner.data.Tables["stdproperties"].Rows.Add(d);
				// For every other type, partorder rows staged while the classification panel was
				// in use are discarded, so only the chosen type's data is kept.
				owner.data.Tables["partorder"].RejectChanges();
				this.DialogResult = DialogResult.OK;
				this.Close();
			};
			cancelButton.Click += delegate(object sender, EventArgs x) {
				// Rolls back every pending change in the four tables this dialog edits. This
				// undoes added quantities, units and classification nodes as well as deletions.
				owner.data.Tables["partorder"].RejectChanges();
				owner.data.Tables["agents"].RejectChanges();
				owner.data.Tables["quantities"].RejectChanges();
				owner.data.Tables["units"].RejectChanges();
			};
		}

		/// <summary>
		/// Deletes depth-first, so children go before their parent. For each node, the partorder
		/// row found through the node's Tag uid is marked Deleted, then the node is removed. The
		/// row deletions stay pending, so accept or cancel decides whether they last.
		/// </summary>
		private void DeleteNode(TreeNode n, DataTable t) {
			foreach(TreeNode cn in new System.Collections.ArrayList(n.Nodes)) { // a copy: the loop removes the nodes
				DeleteNode(cn, t);
			}
			foreach(DataRow r in t.Select("uid='" + (Guid) n.Tag + "'")) r.Delete(); // the root has no row
			n.Remove();
		}

		/// <summary>
		/// The sender decides the layout. The classification button shows the tree and its buttons,
		/// the number button shows the quantity combo, unit grid and their buttons, and any other
		/// sender hides both panels. Calling this with a button as sender has the same effect as
		/// clicking that button.
		/// </summary>
		private void TypeChange(object sender, System.EventArgs e) {
			if(sender == classificationTypeSetter) {
				classificationLabel.Visible = true;
				classificationSetter.Visible = true;
				addClassButton.Visible = true;
				deleteClassButton.Visible = true;
			} else {
				classificationLabel.Visible = false;
				classificationSetter.Visible = false;
				addClassButton.Visible = false;
				deleteClassButton.Visible = false;
			}
			if(sender == numberTypeSetter) {
				quantityLabel.Visible = true;
				quantitySelector.Visible = true;
				unitsLabel.Visible = true;
				unitGrid.Visible = true;
				addQuantButton.Visible = true;
				deleteQuantButton.Visible = true;
				addUnitButton.Visible = true;
				deleteUnitButton.Visible = true;
			} else {
				quantityLabel.Visible = false;
				quantitySelector.Visible = false;
				unitsLabel.Visible = false;
				unitGrid.Visible = false;
				addQuantButton.Visible = false;
				deleteQuantButton.Visible = false;
				addUnitButton.Visible = false;
				deleteUnitButton.Visible = false;
			}
		}
	}
}
