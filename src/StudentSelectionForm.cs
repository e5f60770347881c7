/*
 * Records the absences of one section on one date. Choosing a class refills the sections, and
 * choosing a section fills a checked list with that section's students, in name order. Their IDs
 * are kept in studentIds at the same indexes as the list items. On Save, each checked index is
 * mapped back to its ID and inserted into T134 with the date, skipping any pair that is already
 * there. The list is then rebuilt, which clears the checks for the next entry.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>Administration › Classr › Add Absence: the students of a section absent on a day (T134).</summary>
    public class StudentSelectionForm : Form
    {
        private readonly ComboBox classComboBox = new ComboBox();
        private readonly ComboBox roomComboBox = new ComboBox();
        private readonly DateTimePicker datePicker = new DateTimePicker();
        private readonly CheckedListBox studentsListBox = new CheckedListBox();
        /// <summary>
        /// Same index as studentsListBox.Items: studentIds[i] is the ID of the name at item i.
        /// </summary>
        private readonly List<int> studentIds = new List<int>();

        public StudentSelectionForm()
        {
            Label classLabel = new Label { Text = "الصف:", Location = new Point(250, 15), Size = new Size(110, 20) };
            classComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            classComboBox.Location = new Point(20, 12);
            classComboBox.Size = new Size(220, 21);
            // Only the sections are refilled here; the student list changes when the section
            // selection changes.
            classComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(roomComboBox, classComboBox);
            Label roomLabel = new Label { Text = "الفصل:", Location = new Point(250, 45), Size = new Size(110, 20) };
            roomComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            roomComboBox.Location = new Point(20, 42);
            roomComboBox.Size = new Size(220, 21);
            roomComboBox.SelectedIndexChanged += (sender, e) => FillStudents();
            Label dateLabel = new Label { Text = "تاريخ الغياب:", Location = new Point(250, 75), Size = new Size(110, 20) };
            datePicker.Format = DateTimePickerFormat.Short;
            datePicker.Location = new Point(20, 72);
            datePicker.Size = new Size(220, 21);
            Label studentsLabel = new Label { Text = "الطلاب الغائبون:", Location = new Point(250, 105), Size = new Size(110, 20) };
            // A single click toggles a student's check instead of first selecting the item.
            studentsListBox.CheckOnClick = true;
            studentsListBox.Location = new Point(20, 105);
            studentsListBox.Size = new Size(220, 150);
            Button saveButton = new Button { Text = "حفظ", Location = new Point(155, 265), Size = new Size(85, 25) };
            Button closeButton = new Button { Text = "إغلاق", Location = new Point(20, 265), Size = new Size(85, 25) };
            saveButton.Click += SaveButton_Click;
            closeButton.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { classLabel, classComboBox, roomLabel, roomComboBox, dateLabel, datePicker, studentsLabel, studentsListBox, saveButton, closeButton });
            AcceptButton = saveButton;
            CancelButton = closeButton;
            ClientSize = new Size(370, 305);
            Font = new Font("Tahoma", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "إضافة غياب";
            AppDatabase.Startup.FillClassCombo(classComboBox);
        }

        private void FillStudents()
        {
            studentsListBox.Items.Clear();
            studentIds.Clear();
            // Index 0 is the sections' placeholder and -1 means none is chosen; in both cases the
            // list stays empty.
            if (roomComboBox.SelectedIndex <= 0)
            {
                return;
            }
            int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            // The section items are stored as boxed ints, and the placeholder is excluded by the
            // check above, so this cast is only reached for a real section.
            int room = (int)roomComboBox.SelectedItem;
            foreach (MainContext.StudentsInfo student in AppDatabase.Context.StudentsInfos.Where(s => s.Class == classId && s.Room == room).OrderBy(s => s.StudentName))
            {
                studentsListBox.Items.Add(student.StudentName);
                studentIds.Add(student.ID);
            }
        }

        /// <summary>A student already recorded absent on that day is not recorded twice.</summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (studentsListBox.CheckedIndices.Count == 0)
            {
                AppDatabase.Startup.ShowError("اختر الطلاب الغائبين.");
                return;
            }
            // Only the day is kept, in the fixed invariant yyyy-MM-dd form, so the stored text
            // does not depend on the user's culture or calendar and equal days compare equal in
            // the not-exists check.
            string date = datePicker.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            // CheckedIndices follow the list items, so each one also indexes studentIds.
            foreach (int index in studentsListBox.CheckedIndices)
            {
                // The insert copies a row only when that student and date are not already in T134,
                // so saving the same absences twice adds nothing. The ID and date are passed as
                // command parameters.
                AppDatabase.Context.ExecuteCommand("insert into T134 (StudentID, Date) select {0}, {1} where not exists (select 1 from T134 where StudentID = {0} and Date = {1})", studentIds[index], date);
            }
            // Rebuilding the list clears every check before the next date or section is entered.
            FillStudents();
            AppDatabase.Startup.ShowSuccess();
        }
    }
}
