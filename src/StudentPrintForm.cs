/*
 * Builds a one-student data card for report layout 7 from a chosen class, section and student.
 * Changing the class refills the sections, and changing the section refills the students through
 * StudentListForm.FillStudentCombo. The Show button then puts one row of personal data into the
 * report rows, adds one row per address or phone pair, and hands the rows to
 * StudentListForm.ShowReport.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Help › Developers: one student's data card, the personal data from the students' details (T081) on
    /// the lines of the one-student sheet of report layout 7 and the address and phones in its table.
    /// </summary>
    public class StudentPrintForm : Form
    {
        private readonly ComboBox classComboBox;
        private readonly ComboBox roomComboBox;
        private readonly ComboBox studentComboBox;
        /// <summary>
        /// Runs in parallel with studentComboBox.Items: index 0 is the placeholder with id 0, and
        /// each later index holds the ID of the name shown there.
        /// </summary>
        private readonly List<int> studentIds = new List<int>();

        public StudentPrintForm()
        {
            classComboBox = StudentListForm.AddChoice(this, "الصف:", 0);
            roomComboBox = StudentListForm.AddChoice(this, "الفصل:", 1);
            studentComboBox = StudentListForm.AddChoice(this, "الطالب:", 2);
            classComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(roomComboBox, classComboBox);
            roomComboBox.SelectedIndexChanged += (sender, e) => StudentListForm.FillStudentCombo(studentComboBox, studentIds, classComboBox, roomComboBox);
            StudentListForm.Arrange(this, "بطاقة بيانات طالب", 3).Click += ShowButton_Click;
            AppDatabase.Startup.FillClassCombo(classComboBox);
        }

        private void ShowButton_Click(object sender, EventArgs e)
        {
            // Index 0 is the placeholder and -1 means no selection, so only a real student passes
            // this check.
            if (studentComboBox.SelectedIndex < 1)
            {
                AppDatabase.Startup.ShowError("يرجى اختيار الطالب.");
                return;
            }
            int studentId = studentIds[studentComboBox.SelectedIndex];
            // A student with no details row gets an empty object instead, so each detail is null
            // and its text shows only the caption.
            MainContext.StudentsInfoExt ext = AppDatabase.Context.StudentsInfoExts.FirstOrDefault(x => x.ID == studentId) ?? new MainContext.StudentsInfoExt();
            DataTable rows = StudentListForm.ReportRows();
            // The first row fills nine columns: seven captioned lines, then the first
            // caption/value pair of the address table.
            rows.Rows.Add(Functions.MainFunctions.Labels["اسم الطالبة"] + ": " + studentComboBox.SelectedItem, "رقم الهوية: " + ext.IdentificationNumber, "الجنسية: " + ext.Nationality,
                "تاريخ الميلاد: " + ext.BirthDateAr, "مكان الميلاد: " + ext.CityOfBirthAr, "الصف / الفصل: " + classComboBox.SelectedItem + " / " + roomComboBox.SelectedItem,
                "تاريخ الالتحاق: " + ext.JoiningDateAr, "الشارع الرئيسي", ext.MainStreet);
            // Each pair becomes a row of its own, with the caption and the value in the same two
            // columns the main street used in the first row.
            string[,] lines = { { "الشارع الفرعي", ext.SubStreet }, { "رقم المنزل", ext.HouseNumber }, { "بجوار", ext.NextTo }, { "الهاتف 1", ext.Phone1 }, { "الهاتف 2", ext.Phone2 }, { "الجوال", ext.Mobile } };
            for (int i = 0; i < lines.GetLength(0); i++)
            {
                rows.Rows.Add(null, null, null, null, null, null, null, lines[i, 0], lines[i, 1]);
            }
            StudentListForm.ShowReport(7, Functions.MainFunctions.Labels["بطاقة بيانات الطالب"]);
        }
    }
}
