/*
 * Lets the user manage the property definitions held in the owner's "stdproperties" table. A grid
 * bound to that table lists them, and buttons add, copy, delete, accept or roll back changes, or
 * pick definitions into selection. The form reads and writes the owner's data set directly, so
 * rows removed in the grid change the shared table until Accept or Cancel settles them. Add, copy,
 * accept, cancel and select each call owner.FillPropertyTypeDenominations afterwards, so the
 * owner's type names follow the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PCClass;

namespace ProductCatalog00Rel
{
    class PropertiesForm : Form
    {
        private System.Windows.Forms.Button copyButton;
        internal System.Windows.Forms.Button selectionButton;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Button addButton;
        private DataGridView grid;
        /// <summary>
        /// Ids taken from the "id" column of rows picked with the select button; it starts empty,
        /// only grows, and holds each id once.
        /// </summary>
        internal List<int> selection = new List<int>();

        /// <summary>
        /// Builds every control in code and binds the grid straight to owner.data, so owner must
        /// already hold a "stdproperties" table when the form is created; the handlers below
        /// capture owner and keep using it after construction.
        /// </summary>
        public PropertiesForm(MainForm owner)
        {
            this.grid = new System.Windows.Forms.DataGridView();
            this.addButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.acceptButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.selectionButton = new System.Windows.Forms.Button();
            this.copyButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Location = new System.Drawing.Point(12, 12);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(382, 233);
            this.grid.TabIndex = 0;
            // DataSource plus DataMember bind the grid to the named table inside owner.data, so
            // edits and removals here act on that table's rows rather than on a copy.
            grid.DataSource = owner.data;
            grid.DataMember = "stdproperties";
            // The grid's own row adding and deleting are off, so within this form rows are added
            // only through PropertyForm and removed only through the delete button.
            grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = false;
            grid.AutoGenerateColumns = true; // the columns of the definitions, "id" among them
            // With full-row selection every cell of a chosen row is selected, so SelectedCells
            // repeats each row once per column; the delete and select handlers dedupe for that
            // reason.
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(12, 262);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 1;
            this.addButton.Text = "Добавить";
            this.addButton.UseVisualStyleBackColor = true;
            // PropertyForm is shown modally and disposed as soon as it closes, and the type names
            // are refreshed whatever the dialog result was.
            this.addButton.Click += (e, p) => { PropertyForm form = new PropertyForm(owner); form.ShowDialog(); form.Dispose(); owner.FillPropertyTypeDenominations(); };
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(102, 262);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(75, 23);
            this.deleteButton.TabIndex = 2;
            this.deleteButton.Text = "Удалить";
            this.deleteButton.UseVisualStyleBackColor = true;
            // Rows are gathered into a distinct list first and removed afterwards, because
            // SelectedCells has one entry per cell and removing rows while walking it would change
            // the collection under the loop; e.g. two selected rows of three columns give six
            // cells but two removals.
            deleteButton.Click += (e, p) => { List<DataGridViewRow> todelete = new List<DataGridViewRow>();foreach(DataGridViewCell cell in grid.SelectedCells) { if (!todelete.Contains(grid.Rows[cell.RowIndex])) todelete.Add(grid.Rows[cell.RowIndex]); }; foreach(DataGridViewRow row in todelete) grid.Rows.Remove(row); };
            // 
            // acceptButton
            // 
            this.acceptButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.acceptButton.Location = new System.Drawing.Point(227, 262);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new System.Drawing.Size(75, 23);
            this.acceptButton.TabIndex = 3;
            this.acceptButton.Text = "Принять";
            this.acceptButton.UseVisualStyleBackColor = true;
            // Only accepting and selecting set owner.modified. Accepting keeps the deletions,
            // Cancel brings them back and refreshes the type names.
            acceptButton.Click += (e, p) => { owner.data.Tables["stdproperties"].AcceptChanges(); owner.FillPropertyTypeDenominations(); owner.modified = true; };
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(319, 262);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Отменить";
            this.cancelButton.UseVisualStyleBackColor = true;
            // RejectChanges returns the table to its last accepted state, which also drops rows
            // added since then; closing the window by its title bar does not click this button, so
            // that path skips the rollback.
            cancelButton.Click += (e, p) => { owner.data.Tables["stdproperties"].RejectChanges(); owner.FillPropertyTypeDenominations(); };
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(12, 315);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(382, 190);
            this.dataGridView1.TabIndex = 5;
            // 
            // selectionButton
            // 
            this.selectionButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.selectionButton.Location = new System.Drawing.Point(227, 291);
            this.selectionButton.Name = "selectionButton";
            this.selectionButton.Size = new System.Drawing.Size(167, 23);
            this.selectionButton.TabIndex = 6;
            this.selectionButton.Text = "Выбрать";
            this.selectionButton.UseVisualStyleBackColor = true;
            // Each selected cell's "id" value is unboxed as int, so that column must hold int
            // values; the Contains check keeps one id per row, e.g. three selected rows of four
            // columns give twelve cells but three ids, and ids from earlier clicks are kept.
            selectionButton.Click += (e, p) => { foreach (DataGridViewCell cell in grid.SelectedCells) if (!selection.Contains((int)grid.Rows[cell.RowIndex].Cells["id"].Value)) selection.Add((int)grid.Rows[cell.RowIndex].Cells["id"].Value); owner.FillPropertyTypeDenominations(); owner.modified = true; };
            // 
            // copyButton
            // 
            this.copyButton.Location = new System.Drawing.Point(12, 291);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(75, 23);
            this.copyButton.TabIndex = 7;
            this.copyButton.Text = "Копировать";
            this.copyButton.UseVisualStyleBackColor = true;
            // Only the first selected row is copied, and PropertyForm receives its id; with no row
            // selected nothing is copied.
            this.copyButton.Click += (e, p) => { if (grid.SelectedRows.Count == 0) return; PropertyForm form = new PropertyForm(owner, (int)grid.SelectedRows[0].Cells["id"].Value); form.ShowDialog(); form.Dispose(); owner.FillPropertyTypeDenominations(); };
            // 
            // PropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 517);
            this.Controls.Add(this.copyButton);
            this.Controls.Add(this.selectionButton);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.grid);
            this.Name = "PropertiesForm";
            this.Text = "Определённые свойства";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
