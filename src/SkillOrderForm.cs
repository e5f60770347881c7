/*
 * Shows a dialog where the user picks a class, a subject and a period, then fills the shared
 * report data set with the matching skill rows and opens ReportForm on it. On load, the class
 * combo is filled. Each class selection refills the subject combo. The button checks all three
 * choices, writes the report title, runs the query and copies its rows into the first table before
 * showing the report modally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Functions.Querys;

namespace StudentRecords
{
    public sealed class SkillOrderForm : Form
    {
        #region Controles
        /// <summary>
        /// Holds designer components; released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox gb_Options;
        private Button btn_showData;
        private ComboBox cb_Period;
        private ComboBox cb_SubjectName;
        private ComboBox cb_ClassName;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor del Form.
        /// </summary>
        public SkillOrderForm()
        {
            // Creates the controls and hooks up the Load, class-selection and button-click
            // handlers, so they only fire after this call.
            this.InitializeComponent();

        }
        #endregion
        
        #region Eventos
        /// <summary>
        /// Evento de Carga del Form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SkillOrderForm_Load(object sender, EventArgs e)
        {
            //Carga las opciones de los comboBoxes.
            AppDatabase.Startup.FillClassCombo(this.cb_ClassName, Txt.txt_AllTexts);
            // Starts the period combo on its first item, which the button handler treats as no
            // period chosen.
            this.cb_Period.SelectedIndex = 0;

        }

        /// <summary>
        /// Evento de seleccion de Campo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_ClassName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index means the selection was cleared, so the subject list is not reloaded.
            if (this.cb_ClassName.SelectedIndex < 0) return;

            // Looks up the class id from the selected class's display text and reloads the subject
            // combo for that class, passing the same text used when filling the class combo.
            AppDatabase.Startup.FillSubjectCombo(this.cb_SubjectName, AppDatabase.Startup.FindClassId(this.cb_ClassName.SelectedItem.ToString()), Txt.txt_AllTexts);
        }

        /// <summary>
        /// Evento de boton.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_showData_Click(object sender, EventArgs e)
        {
            // Index 0 in any of the three combos counts as no choice. It shows an error and stops
            // before the report data is touched.
            if (this.cb_ClassName.SelectedIndex == 0 || this.cb_SubjectName.SelectedIndex == 0 || this.cb_Period.SelectedIndex == 0)
            {
                AppDatabase.Startup.ShowError(Txt.txt_options0);
                return;
            }

            // The title sentence goes to the first title of the report's header row, which the
            // clearing of the data rows below leaves in place.
            DataRow row = AppDatabase.Startup.ReportData.Tables[1].Rows[0];
            // The title is built by alternating the fixed sentence pieces with the selected
            // subject, class and period texts, in that order.
            row[1] = Txt.txt_sentence1 + this.cb_SubjectName.SelectedItem + Txt.txt_sentence2 + this.cb_ClassName.SelectedItem + Txt.txt_sentence3 + this.cb_Period.SelectedItem;

            string className = Convert.ToString(this.cb_ClassName.SelectedItem).Replace("'", "''");
            string subjectName = Convert.ToString(this.cb_SubjectName.SelectedItem).Replace("'", "''");
            // Class and subject names have single quotes doubled so a name containing an
            // apostrophe still closes its SQL string literal; the period goes in as its combo
            // index, so the query depends on the item order set in the designer.
            IEnumerable<SkillOrderRow> result = AppDatabase.Context.ExecuteQuery<SkillOrderRow>(Txt.txt_Query + Txt.txt_where + Txt.txt_ClassName + className + Txt.txt_and + Txt.txt_SubjectName + subjectName + Txt.txt_and + Txt.txt_Period + this.cb_Period.SelectedIndex + StringTable.Resolve(33636));
            // Clearing before the copy keeps rows from an earlier run from mixing with this
            // result.
            AppDatabase.Startup.ReportData.Tables[0].Rows.Clear();

            // Each query row becomes one row of the first table, with columns 0 to 3 taking
            // Orders, ScopeName, SkillName and SkillType.
            foreach (var newRow in result)
            {
                DataRow row01 = AppDatabase.Startup.ReportData.Tables[0].NewRow();
                row01[0] = newRow.Orders;
                row01[1] = newRow.ScopeName;
                row01[2] = newRow.SkillName;
                row01[3] = newRow.SkillType;

                AppDatabase.Startup.ReportData.Tables[0].Rows.Add(row01);
            }

            // ScreenMode is set before the report opens and set again after the modal dialog
            // returns.
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(10056);
            ReportForm w = new ReportForm();
            w.ShowDialog();
            // ShowDialog does not dispose the form when it closes, so it is disposed explicitly
            // here.
            w.Dispose();
            AppDatabase.Startup.ScreenMode = Numbers.GetConstant(10060);
        }
        #endregion

        #region Diseñador
        /// <summary>
        /// Libera los recursos usados.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not during
            // finalization.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inicializa los controles del Form.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_Options = new GroupBox();
            this.btn_showData = new Button();
            this.cb_Period = new ComboBox();
            this.cb_SubjectName = new ComboBox();
            this.cb_ClassName = new ComboBox();
            this.gb_Options.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_Options
            // 
            this.gb_Options.Controls.Add(this.btn_showData);
            this.gb_Options.Controls.Add(this.cb_Period);
            this.gb_Options.Controls.Add(this.cb_SubjectName);
            this.gb_Options.Controls.Add(this.cb_ClassName);
            this.gb_Options.Location = new Point(Numbers.GetConstant(10064), Numbers.GetConstant(10068));
            this.gb_Options.Name = StringTable.Resolve(14351);
            this.gb_Options.Size = new Size(Numbers.GetConstant(10072), Numbers.GetConstant(10076));
            this.gb_Options.TabIndex = Numbers.GetConstant(10080);
            this.gb_Options.TabStop = Numbers.GetConstant(10084) != 0;
            this.gb_Options.Text = StringTable.Resolve(33701);
            // 
            // btn_showData
            // 
            this.btn_showData.Location = new Point(Numbers.GetConstant(10088), Numbers.GetConstant(10092));
            this.btn_showData.Name = StringTable.Resolve(14781);
            this.btn_showData.Size = new Size(Numbers.GetConstant(10096), Numbers.GetConstant(10100));
            this.btn_showData.TabIndex = Numbers.GetConstant(10104);
            this.btn_showData.Text = StringTable.Resolve(33752);
            this.btn_showData.UseVisualStyleBackColor = Numbers.GetConstant(10108) != 0;
            this.btn_showData.Click += new EventHandler(this.btn_showData_Click);
            // 
            // cb_Period
            // 
            this.cb_Period.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(10112);
            this.cb_Period.FormattingEnabled = Numbers.GetConstant(10116) != 0;
            this.cb_Period.Items.AddRange(new object[] {
                StringTable.Resolve(22329),
                StringTable.Resolve(22350),
                StringTable.Resolve(22363),
                StringTable.Resolve(22378),
                StringTable.Resolve(22393)});
            this.cb_Period.Location = new Point(Numbers.GetConstant(10144), Numbers.GetConstant(10148));
            this.cb_Period.Name = StringTable.Resolve(20762);
            this.cb_Period.Size = new Size(Numbers.GetConstant(10152), Numbers.GetConstant(10156));
            this.cb_Period.TabIndex = Numbers.GetConstant(10160);
            // 
            // cb_SubjectName
            // 
            this.cb_SubjectName.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(10164);
            this.cb_SubjectName.FormattingEnabled = Numbers.GetConstant(10168) != 0;
            this.cb_SubjectName.Location = new Point(Numbers.GetConstant(10172), Numbers.GetConstant(10176));
            this.cb_SubjectName.Name = StringTable.Resolve(20743);
            this.cb_SubjectName.Size = new Size(Numbers.GetConstant(10180), Numbers.GetConstant(10184));
            this.cb_SubjectName.TabIndex = Numbers.GetConstant(10188);
            // 
            // cb_ClassName
            // 
            this.cb_ClassName.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(10192);
            this.cb_ClassName.FormattingEnabled = Numbers.GetConstant(10196) != 0;
            this.cb_ClassName.Location = new Point(Numbers.GetConstant(10200), Numbers.GetConstant(10204));
            this.cb_ClassName.Name = StringTable.Resolve(20610);
            this.cb_ClassName.Size = new Size(Numbers.GetConstant(10208), Numbers.GetConstant(10212));
            this.cb_ClassName.TabIndex = Numbers.GetConstant(10216);
            this.cb_ClassName.SelectedIndexChanged += new EventHandler(this.cb_ClassName_SelectedIndexChanged);
            // 
            // SkillOrderForm
            // 
            this.AutoScaleMode = (AutoScaleMode)Numbers.GetConstant(10220);
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(Numbers.GetConstant(10224), Numbers.GetConstant(10228));
            this.Controls.Add(this.gb_Options);
            this.Font = new Font(StringTable.Resolve(9686), Numbers.GetFloat(10232), (FontStyle)Numbers.GetConstant(10236), (GraphicsUnit)Numbers.GetConstant(10240), (byte)Numbers.GetConstant(10244));
            this.FormBorderStyle = (FormBorderStyle)Numbers.GetConstant(10248);
            this.MaximizeBox = Numbers.GetConstant(10252) != 0;
            this.MinimizeBox = Numbers.GetConstant(10256) != 0;
            this.Name = StringTable.Resolve(33765);
            this.RightToLeft = (RightToLeft)Numbers.GetConstant(10260);
            this.StartPosition = (FormStartPosition)Numbers.GetConstant(10264);
            this.Text = StringTable.Resolve(33778);
            this.Load += new EventHandler(this.SkillOrderForm_Load);
            this.gb_Options.ResumeLayout(Numbers.GetConstant(10268) != 0);
            this.ResumeLayout(Numbers.GetConstant(10272) != 0);
        }
        #endregion
    }
}
