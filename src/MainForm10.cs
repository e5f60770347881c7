/*
 * Handles the first start. Once the form is shown, it runs LoginForm as a modal dialog and lists
 * the school logins that dialog returned. On Add, it copies a database file to School1.sdb,
 * records the chosen login in TcSchoolLogin, and registers it in MainFunctions.LoginDetails before
 * closing. schoolLogins is set in the Shown handler and read by the Add handler, so Add can work
 * only after a successful sign-in.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// First run (no school login yet): sign in to the ministry's school system, pick one of the
    /// account's schools and add it as the first school login, with its new school database copied
    /// from the school template, so the program then starts on it.
    /// </summary>
    public class MainForm10 : Form
    {
        private readonly ListBox schoolsListBox = new ListBox();
        /// <summary>
        /// The dictionary taken from the login dialog: its keys fill the list box, and the value of
        /// the chosen key becomes Navigate.
        /// </summary>
        private Dictionary<string, string> schoolLogins;

        public MainForm10()
        {
            Label label = new Label { Text = "اختر مدرستك من حسابك في نظام الوزارة ليبدأ البرنامج بها:", Location = new Point(15, 12), Size = new Size(330, 20) };
            schoolsListBox.Location = new Point(15, 38);
            schoolsListBox.Size = new Size(330, 120);
            Button addButton = new Button { Text = "إضافة", Location = new Point(260, 168), Size = new Size(85, 25) };
            Button cancelButton = new Button { Text = "إلغاء", Location = new Point(15, 168), Size = new Size(85, 25) };
            addButton.Click += AddButton_Click;
            cancelButton.Click += (sender, e) => Close();
            // Sign-in runs in Shown rather than in the constructor, so the dialog opens with this
            // visible form as its owner.
            Shown += MainForm10_Shown;
            Controls.AddRange(new Control[] { label, schoolsListBox, addButton, cancelButton });
            AcceptButton = addButton;
            CancelButton = cancelButton;
            ClientSize = new Size(360, 205);
            Font = new Font("Tahoma", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "بدء استخدام البرنامج";
        }

        private void MainForm10_Shown(object sender, EventArgs e)
        {
            using (LoginForm loginForm = new LoginForm())
            {
                // Any result other than OK, including the dialog's own Cancel, closes this form
                // with nothing added.
                if (loginForm.ShowDialog(this) != DialogResult.OK)
                {
                    Close();
                    return;
                }
                // Only the reference is kept; the dictionary stays usable after the using block
                // disposes the dialog.
                schoolLogins = loginForm.SchoolLogins;
            }
            schoolsListBox.Items.AddRange(schoolLogins.Keys.ToArray<object>());
            // Preselecting the first entry lets Enter (the AcceptButton) add it at once; with no
            // schools the list stays empty, and Add returns without doing anything.
            if (schoolsListBox.Items.Count > 0) schoolsListBox.SelectedIndex = 0;
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            if (schoolsListBox.SelectedIndex < 0) return;
            string schoolLogin = schoolsListBox.SelectedItem.ToString();
            // No login exists yet, and the start has removed every school database no login names.
            string databaseName = "School1.sdb";
            // Overwrite is allowed, so an existing School1.sdb is replaced by the copy.
            File.Copy(StringTable.Resolve(210), databaseName, true);
            AppDatabase.Startup.Query.Cmd.Parameters.Clear();
            AppDatabase.Startup.Query.Cmd.CommandText = "insert into TcSchoolLogin (SchoolLogin, Navigate, DataBaseName) values (:SchoolLogin, :Navigate, :DataBaseName)";
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("SchoolLogin", schoolLogin);
            // Only the stored copy of the Navigate value is encrypted; LoginDetail below keeps it
            // as plain text.
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("Navigate", AppDatabase.Hashing.EncryptToBytes(schoolLogins[schoolLogin]));
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("DataBaseName", databaseName);
            AppDatabase.Startup.Query.Cmd.ExecuteNonQuery();
            AppDatabase.Startup.Query.Cmd.Parameters.Clear();
            Functions.MainFunctions.LoginDetail.ReSet();
            Functions.MainFunctions.LoginDetail.SchoolLogin = schoolLogin;
            Functions.MainFunctions.LoginDetail.Navigate = schoolLogins[schoolLogin];
            Functions.MainFunctions.LoginDetail.DataBaseName = databaseName;
            // LoginDetailStruct is a value type, so Add stores a copy, and later changes to
            // LoginDetail do not reach the list entry.
            Functions.MainFunctions.LoginDetails.Add(Functions.MainFunctions.LoginDetail);
            Close();
        }
    }
}
