/*
 * Offers a fixed drop-down of two entries and reports the choice through the static ChosenIndex.
 * The constructor sets it to -1, and only the exit button, or Enter routed to it by KeyPreview,
 * stores the selected index. A caller that reads -1 therefore knows the form closed without a
 * confirmation.
 */
using Devart.Data.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace StudentRecords
{
    public sealed class ItemPickerForm : Form
    {

        public static int ChosenIndex;
        private IContainer components = null;
        private ComboBox ClassList;
        private Button btn_Exit;
        public ItemPickerForm()
        {
            InitializeComponent();
            ChosenIndex= -1;
        }
        private void Form_MultiSelectClass_Load(object sender, EventArgs e)
        {

            // Preselects the first entry, so a confirmation yields 0 or 1 and never -1.
            ClassList.SelectedIndex = 0;
        }
        private void Form_MultiSelectClass_KeyDown(object sender, KeyEventArgs e)
        { if (e.KeyData != Keys.Enter)
            { return; }
            else { e.Handled = true; btn_Exit.PerformClick(); }

        }
        private void btn_Exit_Click(object sender, EventArgs e)
        {
            ChosenIndex = ClassList.SelectedIndex;
            Close();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.ClassList = new ComboBox();
            this.btn_Exit = new Button();
            this.SuspendLayout();
            this.ClassList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ClassList.FormattingEnabled = true;
            this.ClassList.Items.AddRange(new object[] {
                global::StringTable.Resolve(73664),
                global::StringTable.Resolve(73715)});
            this.ClassList.Location = new Point(Numbers.GetConstant(31285), Numbers.GetConstant(31289));
            this.ClassList.Name = "ClassList";
            this.ClassList.Size = new Size(Numbers.GetConstant(31293), Numbers.GetConstant(31297));
            this.ClassList.TabIndex = Numbers.GetConstant(31301);
            this.btn_Exit.Location = new Point(Numbers.GetConstant(31305), Numbers.GetConstant(31309));
            this.btn_Exit.Name = "btn_Exit";
            this.btn_Exit.Size = new Size(Numbers.GetConstant(31313), Numbers.GetConstant(31317));
            this.btn_Exit.TabIndex = Numbers.GetConstant(31321);
            this.btn_Exit.Text = global::StringTable.Resolve(73764);
            this.btn_Exit.UseVisualStyleBackColor = true;
            this.btn_Exit.Click += new EventHandler(this.btn_Exit_Click);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(Numbers.GetConstant(31333), Numbers.GetConstant(31337));
            this.Controls.Add(this.btn_Exit);
            this.Controls.Add(this.ClassList);
            this.Font = new Font(global::StringTable.Resolve(38162), Numbers.GetFloat(31341), FontStyle.Regular, GraphicsUnit.Point, (byte)Numbers.GetConstant(31353));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Margin = new Padding(Numbers.GetConstant(31365), Numbers.GetConstant(31369), Numbers.GetConstant(31373), Numbers.GetConstant(31377));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = global::StringTable.Resolve(73781);
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = global::StringTable.Resolve(73794);
            this.TopMost = true;
            this.Load += new EventHandler(this.Form_MultiSelectClass_Load);
            this.KeyDown += new KeyEventHandler(this.Form_MultiSelectClass_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
