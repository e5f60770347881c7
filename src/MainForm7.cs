/*
 * Adds a section to one of the school's classes: the form lists a class's existing sections and
 * inserts a new T064 row for the chosen class and number. Its two internal static helpers build
 * section lists from both T064 and the sections that T001's students are in. The instance handlers
 * reuse ClassRooms, so the list shown and the duplicate check agree.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>Administration › Classr › Add Class: a new section (T064) of one of the school's classes.</summary>
    public class MainForm7 : Form
    {
        private readonly ComboBox classComboBox = new ComboBox();
        private readonly ListBox roomsListBox = new ListBox();
        /// <summary>
        /// Limited to 1 through 99, so a new section number always falls in that range.
        /// </summary>
        private readonly NumericUpDown roomNumber = new NumericUpDown();

        public MainForm7()
        {
            Label classLabel = new Label { Text = "الصف:", Location = new Point(250, 15), Size = new Size(110, 20) };
            classComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            classComboBox.Location = new Point(20, 12);
            classComboBox.Size = new Size(220, 21);
            classComboBox.SelectedIndexChanged += (sender, e) => ShowRooms();
            Label roomsLabel = new Label { Text = "فصول الصف:", Location = new Point(250, 45), Size = new Size(110, 20) };
            roomsListBox.Location = new Point(20, 45);
            roomsListBox.Size = new Size(220, 95);
            Label roomLabel = new Label { Text = "رقم الفصل الجديد:", Location = new Point(250, 152), Size = new Size(110, 20) };
            roomNumber.Location = new Point(160, 150);
            roomNumber.Size = new Size(80, 21);
            roomNumber.Minimum = 1;
            roomNumber.Maximum = 99;
            Button addButton = new Button { Text = "إضافة", Location = new Point(155, 185), Size = new Size(85, 25) };
            Button closeButton = new Button { Text = "إغلاق", Location = new Point(20, 185), Size = new Size(85, 25) };
            addButton.Click += AddButton_Click;
            closeButton.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { classLabel, classComboBox, roomsLabel, roomsListBox, roomLabel, roomNumber, addButton, closeButton });
            AcceptButton = addButton;
            CancelButton = closeButton;
            ClientSize = new Size(370, 225);
            Font = new Font("Tahoma", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "إضافة فصل";
            AppDatabase.Startup.FillClassCombo(classComboBox);
        }

        /// <summary>The sections of a class: those in T064 and those its students are in.</summary>
        internal static List<int> ClassRooms(int classId)
        {
            // The {0} placeholders become query parameters, union drops duplicates, and order by 1
            // sorts ascending. For example, if T064 holds rooms 1 and 2 for class 3 and a T001
            // student has class 3, room 4, the result is [1, 2, 4].
            return AppDatabase.Context.ExecuteQuery<int>("select Room from T064 where Class = {0} union select Room from T001 where Class = {0} order by 1", classId).ToList();
        }

        /// <summary>Fills a section combo with the sections of the class chosen in the class combo.</summary>
        internal static void FillRoomCombo(ComboBox roomComboBox, ComboBox classComboBox)
        {
            roomComboBox.Items.Clear();
            // Index 0 is always this placeholder item, so section numbers start at index 1, and a
            // selected index of 0 means no section.
            roomComboBox.Items.Add("الفصل");
            // Index 0 of the class combo is likewise treated as no class chosen; in that case only
            // the placeholder remains.
            if (classComboBox.SelectedIndex > 0)
            {
                foreach (int room in ClassRooms(AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString())))
                {
                    roomComboBox.Items.Add(room);
                }
            }
            roomComboBox.SelectedIndex = 0;
        }

        private void ShowRooms()
        {
            roomsListBox.Items.Clear();
            // The same rule applies here: index 0, or no selection, leaves the list empty.
            if (classComboBox.SelectedIndex <= 0)
            {
                return;
            }
            foreach (int room in ClassRooms(AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString())))
            {
                roomsListBox.Items.Add(room);
            }
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            if (classComboBox.SelectedIndex <= 0)
            {
                AppDatabase.Startup.ShowError("اختر الصف.");
                return;
            }
            int classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            int room = (int)roomNumber.Value;
            // Checking against ClassRooms means a number already used by a student's section
            // counts as taken, even without its own T064 row.
            if (ClassRooms(classId).Contains(room))
            {
                AppDatabase.Startup.ShowError("هذا الفصل موجود في الصف.");
                return;
            }
            // The ID is left to the database; after the insert, the list is rebuilt so the new
            // section appears.
            AppDatabase.Context.ExecuteCommand("insert into T064 (Class, Room) values ({0}, {1})", classId, room);
            ShowRooms();
            AppDatabase.Startup.ShowSuccess();
        }
    }
}
