namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>Administration › Classr › Change Student Class: moves a student to another class and section.</summary>
    public class SkillsForm : Form
    {
        private readonly ComboBox classComboBox = new ComboBox();
        private readonly ComboBox roomComboBox = new ComboBox();
        private readonly ComboBox studentComboBox = new ComboBox();
        private readonly ComboBox newClassComboBox = new ComboBox();
        private readonly ComboBox newRoomComboBox = new ComboBox();
        private readonly List<int> studentIds = new List<int>();

        public SkillsForm()
        {
            string[] captions = { "الصف:", "الفصل:", "الطالب:", "إلى الصف:", "إلى الفصل:" };
            ComboBox[] combos = { classComboBox, roomComboBox, studentComboBox, newClassComboBox, newRoomComboBox };
            for (int i = 0; i < combos.Length; i++)
            {
                Controls.Add(new Label { Text = captions[i], Location = new Point(250, 15 + 30 * i), Size = new Size(110, 20) });
                combos[i].DropDownStyle = ComboBoxStyle.DropDownList;
                combos[i].Location = new Point(20, 12 + 30 * i);
                combos[i].Size = new Size(220, 21);
                Controls.Add(combos[i]);
            }
            classComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(roomComboBox, classComboBox);
            roomComboBox.SelectedIndexChanged += (sender, e) => FillStudents();
            newClassComboBox.SelectedIndexChanged += (sender, e) => MainForm7.FillRoomCombo(newRoomComboBox, newClassComboBox);
            Button moveButton = new Button { Text = "نقل", Location = new Point(155, 165), Size = new Size(85, 25) };
            Button closeButton = new Button { Text = "إغلاق", Location = new Point(20, 165), Size = new Size(85, 25) };
            moveButton.Click += MoveButton_Click;
            closeButton.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { moveButton, closeButton });
            AcceptButton = moveButton;
            CancelButton = closeButton;
            ClientSize = new Size(370, 205);
            Font = new Font("Tahoma", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Functions.MainFunctions.Labels["Change Student Class"];
            AppDatabase.Startup.FillClassCombo(classComboBox);
            AppDatabase.Startup.FillClassCombo(newClassComboBox);
        }

        private void FillStudents()
        {
            studentComboBox.Items.Clear();
            studentIds.Clear();
            studentComboBox.Items.Add("الطالب");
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

        private void MoveButton_Click(object sender, EventArgs e)
        {
            if (studentComboBox.SelectedIndex <= 0)
            {
                AppDatabase.Startup.ShowError("اختر الطالب.");
                return;
            }
            if (newRoomComboBox.SelectedIndex <= 0)
            {
                AppDatabase.Startup.ShowError("اختر الصف والفصل اللذين ينقل إليهما الطالب.");
                return;
            }
            int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            int newClassId = AppDatabase.Startup.FindClassId(newClassComboBox.SelectedItem.ToString());
            int newRoom = (int)newRoomComboBox.SelectedItem;
            if (newClassId == classId && newRoom == (int)roomComboBox.SelectedItem)
            {
                AppDatabase.Startup.ShowError("الطالب في هذا الفصل.");
                return;
            }
            AppDatabase.Context.ExecuteCommand("update T001 set Class = {0}, Room = {1} where ID = {2}", newClassId, newRoom, studentIds[studentComboBox.SelectedIndex - 1]);
            FillStudents();
            AppDatabase.Startup.ShowWarning();
        }
    }
}
