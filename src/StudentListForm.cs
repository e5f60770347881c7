namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Help › Properties: the students' personal data (identity number, nationality, birth, class) of the
    /// school, a class or a section, shown in report layout 5. It also holds what the report forms of the
    /// Help menu share: their choice lines, their buttons and the showing of the report.
    /// </summary>
    public class StudentListForm : Form
    {
        private readonly ComboBox classComboBox;
        private readonly ComboBox roomComboBox;

        public StudentListForm()
        {
            classComboBox = AddChoice(this, "الصف:", 0);
            roomComboBox = AddChoice(this, "الفصل:", 1);
            classComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(roomComboBox, classComboBox);
            Arrange(this, "البيانات الشخصية للطلاب", 2).Click += ShowButton_Click;
            AppDatabase.Startup.FillClassCombo(classComboBox, "جميع الصفوف");
        }

        private void ShowButton_Click(object sender, EventArgs e)
        {
            int classId = classComboBox.SelectedIndex > 0 ? AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString()) : 0;
            int room = roomComboBox.SelectedIndex > 0 ? (int)roomComboBox.SelectedItem : 0;
            var students = from student in AppDatabase.Context.StudentsInfos
                           join ext in AppDatabase.Context.StudentsInfoExts on student.ID equals ext.ID into exts
                           from ext in exts.DefaultIfEmpty(new MainContext.StudentsInfoExt())
                           where (classId == 0 || student.Class == classId) && (room == 0 || student.Room == room)
                           orderby student.Class, student.Room, student.StudentName
                           select new { student, ext };
            DataTable rows = ReportRows();
            foreach (var item in students)
            {
                rows.Rows.Add(rows.Rows.Count + 1, item.student.StudentName, item.ext.IdentificationNumber, item.ext.Nationality, item.ext.BirthDateAr, item.ext.CityOfBirthAr, item.student.Class + "/" + item.student.Room);
            }
            string title = Functions.MainFunctions.Labels["البيانات الشخصية للطلاب"];
            if (classId != 0)
            {
                title += " - " + classComboBox.SelectedItem + (room == 0 ? "" : " - الفصل " + room);
            }
            ShowReport(5, title);
        }

        /// <summary>A caption and a drop-down list on the line-th line of a report form.</summary>
        internal static ComboBox AddChoice(Form form, string caption, int line)
        {
            ComboBox comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(20, 12 + 30 * line), Size = new Size(220, 21) };
            form.Controls.Add(new Label { Text = caption, Location = new Point(250, 15 + 30 * line), Size = new Size(110, 20) });
            form.Controls.Add(comboBox);
            return comboBox;
        }

        /// <summary>Lays out a report form of the given number of choice lines, with its close button and the button it returns.</summary>
        internal static Button Arrange(Form form, string title, int lines, string buttonText = "عرض")
        {
            Button button = new Button { Text = buttonText, Location = new Point(135, 20 + 30 * lines), Size = new Size(105, 25) };
            Button closeButton = new Button { Text = "إغلاق", Location = new Point(20, 20 + 30 * lines), Size = new Size(85, 25) };
            closeButton.Click += (sender, e) => form.Close();
            form.Controls.Add(button);
            form.Controls.Add(closeButton);
            form.AcceptButton = button;
            form.CancelButton = closeButton;
            form.ClientSize = new Size(370, 60 + 30 * lines);
            form.Font = new Font("Tahoma", 8.25f);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.RightToLeft = RightToLeft.Yes;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Text = title;
            return button;
        }

        /// <summary>Fills a student combo with the students of the class and section chosen, and their ids in the same order.</summary>
        internal static void FillStudentCombo(ComboBox studentComboBox, List<int> studentIds, ComboBox classComboBox, ComboBox roomComboBox)
        {
            studentComboBox.Items.Clear();
            studentIds.Clear();
            studentComboBox.Items.Add("الطالب");
            studentIds.Add(0);
            if (roomComboBox.SelectedIndex > 0)
            {
                int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
                int room = (int)roomComboBox.SelectedItem;
                foreach (MainContext.StudentsInfo student in AppDatabase.Context.StudentsInfos.Where(s => s.Class == classId && s.Room == room).OrderBy(s => s.StudentName))
                {
                    studentComboBox.Items.Add(student.StudentName);
                    studentIds.Add(student.ID);
                }
            }
            studentComboBox.SelectedIndex = 0;
        }

        /// <summary>The report's rows table (Column1..Column11), emptied for a new report.</summary>
        internal static DataTable ReportRows()
        {
            DataTable rows = AppDatabase.Startup.ReportData.Tables[0];
            rows.Rows.Clear();
            return rows;
        }

        /// <summary>
        /// Shows the rows filled in the report data with the layout of screenMode under the title, or refuses
        /// when there are none (the layouts read their first row).
        /// </summary>
        internal static void ShowReport(int screenMode, string title)
        {
            if (AppDatabase.Startup.ReportData.Tables[0].Rows.Count == 0)
            {
                AppDatabase.Startup.ShowError("لا توجد بيانات لهذه الاختيارات.");
                return;
            }
            AppDatabase.Startup.ReportData.Tables[1].Rows[0]["Title1"] = title;
            AppDatabase.Startup.ScreenMode = screenMode;
            using (ReportForm report = new ReportForm())
            {
                report.ShowDialog();
            }
            AppDatabase.Startup.ScreenMode = 0;
        }
    }
}
