/*
 * Shows a checked list of the distinct class names in AppDatabase.Context.ClassInfos and, when the
 * exit button is clicked, publishes the choice through two static lists. On Load, LoadClassValues
 * first maps each name to its class values, then the names are listed in ClassID order and the
 * positions stored in MultiSelectedIndices are re-checked. The exit handler rebuilds
 * MultiSelectedIndices from the checked positions and fills SelectedValues with the values of
 * every checked name. Because both lists are static, a new instance restores the previous picks
 * unless it is built with ClearPrevious set to true.
 */
using Devart.Data.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace StudentRecords
{
    public sealed class ClassSelectionForm : Form
    {

        /// <summary>
        /// Filled by this form only in btn_Exit_Click, so closing the form another way leaves
        /// whatever a previous instance stored.
        /// </summary>
        public static List<string> SelectedValues;
        private Dictionary<string, List<string>> ClassValues;
        /// <summary>
        /// Holds list positions, not names, so a stored index checks whichever name now sits at
        /// that position.
        /// </summary>
        private static List<int> MultiSelectedIndices;
        private IContainer components = null;
        private CheckedListBox ClassList;
        private Button btn_Exit;
        public ClassSelectionForm(bool ClearPrevious= false)
        {
            // ClassValues is a fresh instance field, so this is always null here.
            if(ClassValues == null)
            {
                ClassValues = new Dictionary<string, List<string>>();
            }
            if(MultiSelectedIndices == null)
            {
                MultiSelectedIndices= new List<int>();
            }
            if (ClearPrevious)
                MultiSelectedIndices.Clear();
            InitializeComponent();
        }
        void LoadClassValues()
        {
            foreach (var row in (from classes in AppDatabase.Context.ClassInfos orderby classes.ClassID ascending select new { classes.ClassName, classes.ClassValue }).Distinct())
            {
                // One name paired with two different values survives Distinct as two rows; the
                // name keeps both values, as it is listed once.
                if (!ClassValues.ContainsKey(row.ClassName)) ClassValues.Add(row.ClassName, new List<string>());
                ClassValues[row.ClassName].Add(row.ClassValue);
            }
        }
        private void Form_MultiSelectClass_Load(object sender, EventArgs e)
        {
            LoadClassValues();
            if(SelectedValues == null)
            { SelectedValues = new List<string>(); }
            foreach (string className in (from classes in AppDatabase.Context.ClassInfos orderby classes.ClassID ascending select classes.ClassName).Distinct())
            {
                ClassList.Items.Add(className);
            }
            // Skips stale positions: with index 5 stored and only 4 names listed, index 5 is
            // ignored instead of throwing.
            foreach (var i in MultiSelectedIndices.Where(i=>i<ClassList.Items.Count))
            {
                ClassList.SetItemChecked(i, true);
            }

        }
        /// <summary>
        /// Both lists are cleared first, so if nothing is checked, SelectedValues ends up empty.
        /// </summary>
        private void btn_Exit_Click(object sender, EventArgs e)
        {
            MultiSelectedIndices.Clear();
            SelectedValues.Clear();
            for (int i=0;i< ClassList.Items.Count; i++)
            {
                if (ClassList.GetItemChecked(i))
                {
                    MultiSelectedIndices.Add(i);
                    // The lookup succeeds because list items and dictionary keys both come from
                    // ClassName.
                    SelectedValues.AddRange(ClassValues[ClassList.Items[i].ToString()]);
                }
            }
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
            this.ClassList = new CheckedListBox();
            this.btn_Exit = new Button();
            this.SuspendLayout();
            this.ClassList.CheckOnClick = true;
            this.ClassList.FormattingEnabled = true;
            this.ClassList.Location = new Point(Numbers.GetConstant(31157), Numbers.GetConstant(31161));
            this.ClassList.Name = "ClassList";
            this.ClassList.Size = new Size(Numbers.GetConstant(31165), Numbers.GetConstant(31169));
            this.ClassList.TabIndex = Numbers.GetConstant(31173);
            this.btn_Exit.Location = new Point(Numbers.GetConstant(31177), Numbers.GetConstant(31181));
            this.btn_Exit.Name = "btn_Exit";
            this.btn_Exit.Size = new Size(Numbers.GetConstant(31185), Numbers.GetConstant(31189));
            this.btn_Exit.TabIndex = Numbers.GetConstant(31193);
            this.btn_Exit.Text = global::StringTable.Resolve(57738);
            this.btn_Exit.UseVisualStyleBackColor = true;
            this.btn_Exit.Click += new EventHandler(this.btn_Exit_Click);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(Numbers.GetConstant(31205), Numbers.GetConstant(31209));
            this.Controls.Add(this.btn_Exit);
            this.Controls.Add(this.ClassList);
            this.Font = new Font(global::StringTable.Resolve(38162), Numbers.GetFloat(31213), FontStyle.Regular, GraphicsUnit.Point, (byte)Numbers.GetConstant(31225));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = global::StringTable.Resolve(73630);
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = global::StringTable.Resolve(73643);
            this.Load += new EventHandler(this.Form_MultiSelectClass_Load);
            this.ResumeLayout(false);
        }
    }
}
