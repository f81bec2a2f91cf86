/*
 * Edits the owner's "stdproperties" table through a grid, as a modal dialog over the owner's
 * shared DataSet. Add and Copy open PropertyForm on the owner, then refresh the owner's type
 * names. Delete removes the selected rows from the bound table. Принять commits the table and
 * marks the owner modified, while Отменить rolls back every change made since the last commit.
 * Выбрать also commits, collects the ids of the selected rows into selection and closes with
 * DialogResult.Yes, so the caller reads selection only after that result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PCClass
{
    sealed class PropertiesForm : Form
    {
        private DataGridView grid;
        private Button addButton;
        private Button deleteButton;
        private Button acceptButton;
        private Button cancelButton;
        /// <summary>
        /// Internal so the owner can reach the Выбрать button from outside the form.
        /// </summary>
        internal Button selectionButton;
        private Button copyButton;
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Distinct "id" values of rows chosen with Выбрать. It grows across clicks on the same
        /// instance and is never cleared here.
        /// </summary>
        internal List<int> selection = new List<int>();
        public PropertiesForm(MainForm owner)
        {
            this.grid = new System.Windows.Forms.DataGridView();
            this.addButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.acceptButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.selectionButton = new System.Windows.Forms.Button();
            this.copyButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Location = new System.Drawing.Point(12, 12);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(382, 233);
            this.grid.TabIndex = 0;
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(12, 262);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 1;
            this.addButton.Text = "Добавить";
            this.addButton.UseVisualStyleBackColor = true;
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(102, 262);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(75, 23);
            this.deleteButton.TabIndex = 2;
            this.deleteButton.Text = "Удалить";
            this.deleteButton.UseVisualStyleBackColor = true;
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
            // 
            // copyButton
            // 
            this.copyButton.Location = new System.Drawing.Point(12, 291);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(75, 23);
            this.copyButton.TabIndex = 7;
            this.copyButton.Text = "Копировать";
            this.copyButton.UseVisualStyleBackColor = true;
            // 
            // PropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 327);
            this.Controls.Add(this.copyButton);
            this.Controls.Add(this.selectionButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.grid);
            this.Name = "PropertiesForm";
            this.Text = "Определённые свойства";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
            // Everything below runs after designer-style layout: the form takes the owner's icon
            // and the grid is bound to the owner's DataSet.
            Icon = owner.Icon;
            ShowInTaskbar = false;
            grid.Handle.ToString(); // Mono drops the generated columns when the handle comes after binding
            grid.DataSource = owner.data;
            grid.DataMember = "stdproperties";
            // Rows can only be added through PropertyForm and only deleted with the Delete button,
            // so every change passes through those handlers.
            grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = false;
            grid.AutoGenerateColumns = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // By position: column 0 is shrunk to width 0, columns 1, 3 and 4 are removed, and
            // columns 2 and 5 get captions as read-only. Only column 6, the comment, stays
            // editable in place.
            ValueForm.SetupGridHeader(grid, new string[] { "", null, "Наименование", null, null, "Наименование типа", "Комментарий" }, new bool[] { true, true, true, true, true, true, false});
            addButton.Click += (e, n) =>
            {
                PropertyForm pf = new PropertyForm(owner);
                pf.ShowDialog();
                pf.Dispose();
                // PropertyForm may have added rows to the owner's data, so the owner's type names
                // are rebuilt after the dialog closes, whatever its result.
                owner.FillPropertyTypeDenominations();
            };
            copyButton.Click += (e, n) =>
            {
                // Nothing is copied without a selected row. The first selected row's id is passed
                // to PropertyForm as the template to copy.
                if (grid.SelectedRows.Count == 0)
                    return;
                PropertyForm pf = new PropertyForm(owner, (int)grid.SelectedRows[0].Cells["id"].Value);
                pf.ShowDialog();
                pf.Dispose();
                owner.FillPropertyTypeDenominations();
            };
            deleteButton.Click += (e, n) =>
            {
                // The selection is gathered from cells, so a row with several selected cells
                // appears several times. Gathering distinct rows first removes each row once and
                // avoids changing the grid while SelectedCells is enumerated.
                var list = new List<DataGridViewRow>();
                foreach (DataGridViewCell v in grid.SelectedCells)
                {
                    if (!list.Contains(grid.Rows[v.RowIndex]))
                        list.Add(grid.Rows[v.RowIndex]);
                }
                foreach (DataGridViewRow v in list)
                    ((System.Data.DataRowView)v.DataBoundItem).Delete(); // as .NET deletes a bound row; Mono drops only the grid row
            };
            acceptButton.Click += (e, n) =>
            {
                // Commits adds, copies, deletions and comment edits together. After this, Отменить
                // no longer undoes them.
                owner.data.Tables["stdproperties"].AcceptChanges();
                owner.FillPropertyTypeDenominations();
                owner.modified = true;
            };
            cancelButton.Click += (e, n) =>
            {
                owner.data.Tables["stdproperties"].RejectChanges();
                owner.FillPropertyTypeDenominations();
            };
            selectionButton.Click += (e, n) =>
            {
                // Each selected cell adds its row's id once, so a row with three selected cells
                // still yields a single entry.
                foreach (DataGridViewCell v in grid.SelectedCells)
                {
                    if (!selection.Contains((int)grid.Rows[v.RowIndex].Cells["id"].Value))
                        selection.Add((int)grid.Rows[v.RowIndex].Cells["id"].Value);
                }
                // Choosing also commits the table, so pending edits are kept even though this
                // button closes with Yes rather than OK.
                owner.data.Tables["stdproperties"].AcceptChanges();
                owner.FillPropertyTypeDenominations();
                owner.modified = true;
            };
        }
    }
}
