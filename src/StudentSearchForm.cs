/*
 * Lists the students who have details and a class, filtered as the search text is typed. Each
 * match is kept in found as an array in StudentsForm.Header order, and the Export button writes
 * those arrays to an Excel sheet under that header.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Help › Codes › Export To Excel: finds the students with details (T081) by a part of the name or the
    /// start of the identity number, and writes their codes (StudentValue) with their identity numbers to
    /// an Excel file, the file Codes › Import From Excel (StudentsForm) reads back.
    /// </summary>
    public class StudentSearchForm : Form
    {
        private readonly TextBox searchTextBox = new TextBox { Location = new Point(20, 12), Size = new Size(220, 21) };
        private readonly ListBox studentsListBox = new ListBox { Location = new Point(20, 42), Size = new Size(340, 160) };
        /// <summary>
        /// Each array is identity number, name, class name, section and code, matching
        /// StudentsForm.Header, so it can be written as a sheet line unchanged.
        /// </summary>
        private readonly List<string[]> found = new List<string[]>();

        public StudentSearchForm()
        {
            Controls.Add(new Label { Text = "الاسم أو رقم الهوية:", Location = new Point(250, 15), Size = new Size(110, 20) });
            Controls.Add(searchTextBox);
            Controls.Add(studentsListBox);
            searchTextBox.TextChanged += (sender, e) => Search();
            StudentListForm.Arrange(this, "تصدير رموز الطلاب إلى إكسل", 7, "تصدير").Click += ExportButton_Click;
            // With empty text, Contains("") and StartsWith("") are both true, so the list opens
            // showing every student the inner joins keep.
            Search();
        }

        private void Search()
        {
            string text = searchTextBox.Text.Trim();
            // Inner joins drop any student who lacks a T081 row or whose class has no T004 row.
            var students = from student in AppDatabase.Context.StudentsInfos
                           join ext in AppDatabase.Context.StudentsInfoExts on student.ID equals ext.ID
                           join classInfo in AppDatabase.Context.ClassInfos on student.Class equals classInfo.ClassID
                           where student.StudentName.Contains(text) || (ext.IdentificationNumber ?? "").StartsWith(text)
                           orderby student.Class, student.Room, student.StudentName
                           select new[] { ext.IdentificationNumber, student.StudentName, classInfo.ClassName, student.Room.ToString(), student.StudentValue };
            found.Clear();
            found.AddRange(students);
            studentsListBox.Items.Clear();
            studentsListBox.Items.AddRange(found.Select(line => line[1] + " - " + line[0]).ToArray());
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            if (found.Count == 0)
            {
                AppDatabase.Startup.ShowError("لا يوجد طلاب مطابقون للبحث.");
                return;
            }
            // A null file name means no file was chosen, and nothing is written.
            string fileName = AttendanceForm.SaveFileName();
            if (fileName == null)
            {
                return;
            }
            // The header comes first because the import reads the identity number and code columns
            // by their titles in the first line.
            AttendanceForm.WriteSheet(fileName, "الرموز", new[] { StudentsForm.Header }.Concat(found));
            AppDatabase.Startup.ShowSuccess();
        }
    }
}
