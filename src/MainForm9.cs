/*
 * Lets the user reorder the items of one class and save that order. On load it fills the class
 * combo, sets the button tooltips and numbers any class whose items all have order 0. Choosing a
 * class lists its item names in stored order. The up and down buttons swap entries only inside the
 * list box. Saving writes each entry's list position to the database, so it stores whatever order
 * the list shows at that moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace StudentRecords
{
    public sealed class MainForm9 : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox classComboBox;
        private System.Windows.Forms.Button saveOrderButton;
        private System.Windows.Forms.Button moveUpButton;
        private System.Windows.Forms.Button moveDownButton;
        private System.Windows.Forms.ListBox itemsListBox;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox groupBox;

        /// <summary>
        /// A class is renumbered only when every one of its items has Orders == 0; a class where
        /// any item already has an order is left alone. Changes are submitted once per class, so a
        /// failure undoes only that class.
        /// </summary>
        private static void InitializeMissingOrders()
        {
            var classIds = AppDatabase.Context.ItemsInfos.Select(item => item.Class).Distinct();
            foreach (var classId in classIds)
            {
                var unorderedCount = AppDatabase.Context.ItemsInfos.Where(item => item.Orders == 0 && item.Class == classId).Count();
                if (unorderedCount == AppDatabase.Context.ItemsInfos.Where(item => item.Class == classId).Count())
                {
                    int order = 1;
                    // Numbering follows ID. For example, items with IDs 7, 2 and 9 get orders 2, 1
                    // and 3.
                    var classItems = AppDatabase.Context.ItemsInfos.Where(item => item.Class == classId).OrderBy(item => item.ID);
                    foreach (var classItem in classItems)
                    {
                        classItem.Orders = order++;
                    }
                    try
                    {
                        AppDatabase.Context.SubmitChanges();
                    }
                    catch (Exception)
                    {
                        AppDatabase.Context.RejectChanges();
                    }
                }
            }
        }

        public MainForm9()
        {
            InitializeComponent();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            AppDatabase.Startup.FillClassCombo(classComboBox);
            toolTip.SetToolTip(this.moveUpButton, AppDatabase.Startup.MoveUpToolTip);
            toolTip.SetToolTip(this.moveDownButton, AppDatabase.Startup.MoveDownToolTip);
            // Runs after the combo is filled. Choosing a class later reads these numbers to sort
            // its list.
            InitializeMissingOrders();
        }
        /// <summary>
        /// Triangle points in the button's own paint coordinates, drawn by the matching Paint
        /// handler over the button face.
        /// </summary>
        private readonly Point[] moveDownArrow = {
            new Point(15, 15),
			new Point(55, 15),
			new Point(35, 45)
		};
        private readonly Point[] moveUpArrow = {
            new Point(20,55),
			new Point(85,14),
			new Point(20,72)
		};
        /// <summary>
        /// The first entry is kept as its string before being overwritten. That is enough because
        /// the list only ever holds item-name strings.
        /// </summary>
        private void SwapItems(int first,int second)
        {
            var firstItem = itemsListBox.Items[first].ToString();
            itemsListBox.Items[first] = itemsListBox.Items[second];
            itemsListBox.Items[second] = firstItem;
        }
        private void OnMoveUpButtonPaint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillPolygon(Brushes.Black, moveUpArrow);
        }
        private void OnMoveDownButtonPaint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillPolygon(Brushes.Black, moveDownArrow);
        }
        private void OnClassComboSelectedIndexChanged(object sender, EventArgs e)
        {
            List<string> itemNames = new List<string>();
            itemsListBox.Items.Clear();
            // Index 0 is treated as "no class". The list has already been cleared, so it stays
            // empty.
            if (classComboBox.SelectedIndex <= 0) return;
            int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            itemNames = AppDatabase.Context.ItemsInfos.Where(item => item.Class == classId).OrderBy(item => item.Orders).Select(item => item.ItemName).ToList();
            foreach (string itemName in itemNames) itemsListBox.Items.Add(itemName);
        }
        private void OnMoveUpClick(object sender, EventArgs e)
        {
            // A check of < 1 covers both no selection (-1) and the top entry (0).
            if (itemsListBox.SelectedIndex < 1) return;
            var selectedIndex = itemsListBox.SelectedIndex;
            SwapItems(selectedIndex, selectedIndex - 1);
            // Moving the selection keeps the moved item selected, so repeated clicks keep moving
            // the same item.
            itemsListBox.SelectedIndex -= 1;
        }

        private void OnMoveDownClick(object sender, EventArgs e)
        {
            // Stops when nothing is selected or the last entry is selected, so index + 1 always
            // stays inside the list.
            if (itemsListBox.SelectedIndex == -1 || itemsListBox.SelectedIndex == itemsListBox.Items.Count - 1) return;
            var selectedIndex = itemsListBox.SelectedIndex;
            SwapItems(selectedIndex, selectedIndex + 1);
            itemsListBox.SelectedIndex += 1;
        }
        private void OnSaveOrderClick(object sender, EventArgs e)
        {
            if (itemsListBox.Items.Count == 0 || classComboBox.SelectedIndex == 0) return;
            int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            var order = 1;
            // Positions start at 1. For example, a list of A, B, C saves A=1, B=2, C=3.
            foreach (string itemName in itemsListBox.Items)
            {
                try
                {
                    // Rows are matched by ItemName, so every row with that name gets this order
                    // and class.
                    AppDatabase.Context.ExecuteCommand("update ItemsInfo set Orders={0},Class={1} Where ItemName={2}", order, classId, itemName);
                }
                catch (Exception ex)
                {
                    AppDatabase.Startup.ShowError(ex.Message);
                    // Stops at the first failed update. Updates already run for earlier entries
                    // stay in place, and no success message is shown.
                    return;
                }
                order += 1;
            }
            AppDatabase.Startup.ShowSuccess();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip was created with this container, so disposing the container also
                // releases the tooltip.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.classComboBox = new System.Windows.Forms.ComboBox();
            this.saveOrderButton = new System.Windows.Forms.Button();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.itemsListBox = new System.Windows.Forms.ListBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            this.classComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.classComboBox.FormattingEnabled = true;
            this.classComboBox.Location = new System.Drawing.Point(6, 28);
            this.classComboBox.Name = "comboBox1";
            this.classComboBox.Size = new System.Drawing.Size(223, 27);
            this.classComboBox.TabIndex = 7;
            this.classComboBox.SelectedIndexChanged += new System.EventHandler(this.OnClassComboSelectedIndexChanged);
            this.saveOrderButton.Location = new System.Drawing.Point(256, 26);
            this.saveOrderButton.Name = "button1";
            this.saveOrderButton.Size = new System.Drawing.Size(75, 30);
            this.saveOrderButton.TabIndex = 4;
            this.saveOrderButton.Text = "مرتب کردن";
            this.saveOrderButton.UseVisualStyleBackColor = true;
            this.saveOrderButton.Click += new System.EventHandler(this.OnSaveOrderClick);
            this.moveUpButton.Location = new System.Drawing.Point(345, 314);
            this.moveUpButton.Name = "button2";
            this.moveUpButton.Size = new System.Drawing.Size(70, 60);
            this.moveUpButton.TabIndex = 5;
            this.moveUpButton.UseVisualStyleBackColor = true;
            this.moveUpButton.Click += new System.EventHandler(this.OnMoveUpClick);
            this.moveUpButton.Paint += new System.Windows.Forms.PaintEventHandler(this.OnMoveUpButtonPaint);
            this.moveDownButton.Location = new System.Drawing.Point(429, 314);
            this.moveDownButton.Name = "button3";
            this.moveDownButton.Size = new System.Drawing.Size(70, 60);
            this.moveDownButton.TabIndex = 7;
            this.moveDownButton.UseVisualStyleBackColor = true;
            this.moveDownButton.Click += new System.EventHandler(this.OnMoveDownClick);
            this.moveDownButton.Paint += new System.Windows.Forms.PaintEventHandler(this.OnMoveDownButtonPaint);
            this.itemsListBox.FormattingEnabled = true;
            this.itemsListBox.ItemHeight = 18;
            this.itemsListBox.Location = new System.Drawing.Point(6, 65);
            this.itemsListBox.Name = "listBox1";
            this.itemsListBox.Size = new System.Drawing.Size(493, 238);
            this.itemsListBox.TabIndex = 8;
            this.groupBox.Controls.Add(this.itemsListBox);
            this.groupBox.Controls.Add(this.moveDownButton);
            this.groupBox.Controls.Add(this.moveUpButton);
            this.groupBox.Controls.Add(this.saveOrderButton);
            this.groupBox.Controls.Add(this.classComboBox);
            this.groupBox.Location = new System.Drawing.Point(5, 46);
            this.groupBox.Name = "groupBox1";
            this.groupBox.Size = new System.Drawing.Size(507, 381);
            this.groupBox.TabIndex = 9;
            this.groupBox.TabStop = false;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(512, 428);
            this.Controls.Add(this.groupBox);
            this.Font = new System.Drawing.Font("B Nazanin", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmClassInfoOrders";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "بازبینی ترتیب نمایش";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
