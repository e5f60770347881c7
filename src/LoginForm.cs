/*
 * Signs the user in to the ministry's school system. The Login button starts a DatabaseSession
 * that fills SchoolLogins, and a 200 ms timer polls that session until it completes. On success,
 * the credentials go into AppDatabase.ConnectionConfig and the Preferences table, and the dialog
 * returns OK. The session field is shared by the click handler, the tick handler and FormClosing,
 * which is why the tick handler and FormClosing both stop the timer and dispose the session. The
 * dictionary is cleared and refilled on each attempt, so it is complete only after an OK result.
 */
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Sign-in to the ministry's school system before a server job: the user name and password are
    /// checked by listing the account's school logins (kept in SchoolLogins), then set in
    /// ConnectionConfig; with "remember" they are stored encrypted in Preferences, where
    /// Startup.LoadPreferences reads them at the next start.
    /// </summary>
    public class LoginForm : Form
    {
        /// <summary>
        /// Keyed by school login, with the value that MainForm10 stores as Navigate for that login;
        /// it is public so the caller can read it after the dialog has closed.
        /// </summary>
        public readonly Dictionary<string, string> SchoolLogins = new Dictionary<string, string>();
        private readonly TextBox userNameTextBox = new TextBox();
        private readonly TextBox passwordTextBox = new TextBox();
        private readonly CheckBox rememberCheckBox = new CheckBox();
        private readonly Button loginButton = new Button();
        private readonly Timer checkTimer = new Timer();
        private DatabaseSession session;

        public LoginForm()
        {
            Label userLabel = new Label { Text = "اسم المستخدم:", Location = new Point(200, 18), Size = new Size(110, 20) };
            Label passwordLabel = new Label { Text = "كلمة المرور:", Location = new Point(200, 50), Size = new Size(110, 20) };
            userNameTextBox.Location = new Point(20, 15);
            userNameTextBox.Size = new Size(170, 21);
            userNameTextBox.RightToLeft = RightToLeft.No;
            passwordTextBox.Location = new Point(20, 47);
            passwordTextBox.Size = new Size(170, 21);
            passwordTextBox.PasswordChar = '*';
            rememberCheckBox.Text = "تذكر بيانات الدخول";
            rememberCheckBox.Location = new Point(20, 78);
            rememberCheckBox.Size = new Size(290, 20);
            loginButton.Text = "دخول";
            loginButton.Location = new Point(225, 108);
            loginButton.Size = new Size(85, 25);
            Button cancelButton = new Button { Text = "إلغاء", Location = new Point(20, 108), Size = new Size(85, 25) };
            loginButton.Click += LoginButton_Click;
            cancelButton.Click += (sender, e) => Close();
            checkTimer.Interval = 200;
            checkTimer.Tick += CheckTimer_Tick;
            // Closing while a session is still pending stops the poll first, so no later tick
            // reaches a session that has been disposed here.
            FormClosing += (sender, e) =>
            {
                checkTimer.Stop();
                if (session != null) session.Dispose();
            };
            Controls.AddRange(new Control[] { userLabel, userNameTextBox, passwordLabel, passwordTextBox, rememberCheckBox, loginButton, cancelButton });
            AcceptButton = loginButton;
            CancelButton = cancelButton;
            ClientSize = new Size(330, 145);
            Font = new Font("Tahoma", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "الدخول إلى نظام الوزارة";
        }

        private void LoginButton_Click(object sender, EventArgs e)
        {
            // The user name must contain a non-blank character, while the password only has to be
            // non-empty, so a password of spaces passes and is sent untrimmed.
            if (string.IsNullOrWhiteSpace(userNameTextBox.Text))
            {
                AppDatabase.Startup.ShowError("يرجى إدخال اسم المستخدم.");
                return;
            }
            if (string.IsNullOrEmpty(passwordTextBox.Text))
            {
                AppDatabase.Startup.ShowError("يرجى إدخال كلمة المرور.");
                return;
            }
            // Disabling the button keeps a second click from replacing session while the first one
            // is pending; the tick handler enables it again once the session completes.
            loginButton.Enabled = false;
            SchoolLogins.Clear();
            session = new DatabaseSession(userNameTextBox.Text.Trim(), passwordTextBox.Text, AppDatabase.AppSettings.Value, null);
            session.LoadSchoolLogins(SchoolLogins);
            checkTimer.Start();
        }

        private void CheckTimer_Tick(object sender, EventArgs e)
        {
            // Each 200 ms tick returns here until the session reports completion; the timer is
            // then stopped before anything else, so no further tick runs while the result is
            // handled.
            if (!session.IsCompleted) return;
            checkTimer.Stop();
            // The outcome is copied out before Dispose and the null reset, so the checks below no
            // longer touch the session.
            Functions.MainFunctions.ErrorsTypes outcome = session.ErrorTypes;
            session.Dispose();
            session = null;
            loginButton.Enabled = true;
            if (outcome == Functions.MainFunctions.ErrorsTypes.AuthFailed)
            {
                AppDatabase.Startup.ShowError("اسم المستخدم أو كلمة المرور غير صحيحة.");
                return;
            }
            // NoError shares the value 0 with None, Success, Successful and
            // CommunicationSucceeded, so any of these counts as success; every other value gets
            // the generic connection message.
            if (outcome != Functions.MainFunctions.ErrorsTypes.NoError)
            {
                AppDatabase.Startup.ShowError("تعذر الاتصال بنظام الوزارة.");
                return;
            }
            // The user name is trimmed here the same way as when the session was created, and the
            // password is kept exactly as typed.
            AppDatabase.ConnectionConfig.UserName = userNameTextBox.Text.Trim();
            AppDatabase.ConnectionConfig.Password = passwordTextBox.Text;
            AppDatabase.ConnectionConfig.RememberCredentials = rememberCheckBox.Checked;
            AppDatabase.Startup.Query.Cmd.Parameters.Clear();
            // With no where clause, the update writes every Preferences row; leaving remember
            // unchecked writes nulls, which erases any credentials stored earlier.
            AppDatabase.Startup.Query.Cmd.CommandText = "update Preferences set UserName = :UserName, ServerPassword = :ServerPassword";
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("UserName", rememberCheckBox.Checked ? (object)AppDatabase.Hashing.EncryptToBytes(AppDatabase.ConnectionConfig.UserName) : DBNull.Value);
            AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("ServerPassword", rememberCheckBox.Checked ? (object)AppDatabase.Hashing.EncryptToBytes(AppDatabase.ConnectionConfig.Password) : DBNull.Value);
            // Zero rows updated means the table is empty; the insert reuses the parameters already
            // added, which is why they are cleared only after it.
            if (AppDatabase.Startup.Query.Cmd.ExecuteNonQuery() == 0)
            {
                // The factory reset (MainForm.ClearConnectionsItem_Click) leaves Preferences empty.
                AppDatabase.Startup.Query.Cmd.CommandText = "insert into Preferences (UserName, ServerPassword, LoginState) values (:UserName, :ServerPassword, 0)";
                AppDatabase.Startup.Query.Cmd.ExecuteNonQuery();
            }
            AppDatabase.Startup.Query.Cmd.Parameters.Clear();
            // Setting DialogResult closes the modal dialog and hands OK to the caller.
            DialogResult = DialogResult.OK;
        }
    }
}
