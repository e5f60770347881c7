/*
 * Moves one student to another class and section by updating Class and Room of the student's T001
 * row. There are two separate class and section pairs. The source pair drives the student list
 * through FillStudents, while the target class only refills its own section list. After a move,
 * the student list is rebuilt from the same source section, so the moved student no longer appears
 * in it.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>Administration › Classr › Change Student Class: moves a student to another class and section.</summary>
    public class SkillsForm : Form
    {
        private readonly ComboBox classComboBox;
        private readonly ComboBox roomComboBox;
        private readonly ComboBox studentComboBox;
        private readonly ComboBox newClassComboBox;
        private readonly ComboBox newRoomComboBox;
        /// <summary>
        /// Holds the student id for each position in the student list, filled together with it by
        /// StudentListForm.FillStudentCombo.
        /// </summary>
        private readonly List<int> studentIds = new List<int>();

        public SkillsForm()
        {
            classComboBox = StudentListForm.AddChoice(this, "الصف:", 0);
            roomComboBox = StudentListForm.AddChoice(this, "الفصل:", 1);
            studentComboBox = StudentListForm.AddChoice(this, "الطالب:", 2);
            newClassComboBox = StudentListForm.AddChoice(this, "إلى الصف:", 3);
            newRoomComboBox = StudentListForm.AddChoice(this, "إلى الفصل:", 4);
            classComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(roomComboBox, classComboBox);
            roomComboBox.SelectedIndexChanged += (sender, e) => FillStudents();
            newClassComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(newRoomComboBox, newClassComboBox);
            // Five choice rows are laid out, and the button is captioned "نقل".
            StudentListForm.Arrange(this, Functions.MainFunctions.Labels["Change Student Class"], 5, "نقل").Click += MoveButton_Click;
            AppDatabase.Startup.FillClassCombo(classComboBox);
            AppDatabase.Startup.FillClassCombo(newClassComboBox);
        }

        private void FillStudents()
        {
            StudentListForm.FillStudentCombo(studentComboBox, studentIds, classComboBox, roomComboBox);
        }

        private void MoveButton_Click(object sender, EventArgs e)
        {
            if (studentComboBox.SelectedIndex <= 0)
            {
                AppDatabase.Startup.ShowError("اختر الطالب.");
                return;
            }
            // A target section at index 1 or more also means a target class was chosen.
            if (newRoomComboBox.SelectedIndex <= 0)
            {
                AppDatabase.Startup.ShowError("اختر الصف والفصل اللذين ينقل إليهما الطالب.");
                return;
            }
            int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            int newClassId = AppDatabase.Startup.FindClassId(newClassComboBox.SelectedItem.ToString());
            int newRoom = (int)newRoomComboBox.SelectedItem;
            // For example, class 3 section 2 to class 3 section 2 is rejected, but class 3 section
            // 2 to class 3 section 1 is allowed.
            if (newClassId == classId && newRoom == (int)roomComboBox.SelectedItem)
            {
                AppDatabase.Startup.ShowError("الطالب في هذا الفصل.");
                return;
            }
            // Only Class and Room change. The row is found by the id stored at the selected
            // student's position.
            AppDatabase.Context.ExecuteCommand("update T001 set Class = {0}, Room = {1} where ID = {2}", newClassId, newRoom, studentIds[studentComboBox.SelectedIndex]);
            FillStudents();
            AppDatabase.Startup.ShowSuccess();
        }
    }
}
