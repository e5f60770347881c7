/*
 * Shows a fixed-size, right-to-left login dialog that checks a typed user name and password
 * against two stored byte arrays, each turned into Base64 and passed through
 * AppDatabase.Hashing.Decrypt. Cancel only closes the form. A match sets
 * AppDatabase.Startup.ScreenMode to 1 and then closes, while cancel leaves ScreenMode unchanged.
 * Empty fields or a mismatch show an error and keep the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace StudentRecords
{
    public sealed class LoginForm5 : Form
    {
        private IContainer components;
        private GroupBox groupBox;
        private TextBox txtPass;
        private TextBox txtUser;
        private Label lblPassword;
        private Label lblUserName;
        private Button cmdCancel;
        private Button cmdLogin;

        public LoginForm5()
        {
            InitializeComponent();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cmdLogin_Click(object sender, EventArgs e)
        {
            var userName = this.txtUser.Text;
            var password = this.txtPass.Text;
            // The checks run in order, so with both fields blank only the user-name error shows
            // and focus goes to that box.
            if (string.IsNullOrEmpty(userName))
            {
                AppDatabase.Startup.ShowError("ادخل نام كاربرى");
                this.txtUser.Focus();
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                AppDatabase.Startup.ShowError("ادخل كلمه عبور");
                this.txtPass.Focus();
                return;
            }
            // Either mismatch gives the same message, and the comparison is ordinal and
            // case-sensitive.
            if (AppDatabase.Hashing.Decrypt(Convert.ToBase64String(AppDatabase.Startup.ProtectedData), null) != userName || AppDatabase.Hashing.Decrypt(Convert.ToBase64String(AppDatabase.Startup.KeyMaterial), null) != password)
            {
                AppDatabase.Startup.ShowError("مدیر یافت نشد");
                return;
            }
            AppDatabase.Startup.ScreenMode = 1;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Input is capped at 20 characters for the user name and 30 for the password.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox = new GroupBox();
            this.txtPass = new TextBox();
            this.txtUser = new TextBox();
            this.lblPassword = new Label();
            this.lblUserName = new Label();
            this.cmdCancel = new Button();
            this.cmdLogin = new Button();
            this.groupBox.SuspendLayout();
            base.SuspendLayout();
            // groupBox1
            this.groupBox.Controls.Add(this.txtPass);
            this.groupBox.Controls.Add(this.txtUser);
            this.groupBox.Controls.Add(this.lblPassword);
            this.groupBox.Controls.Add(this.lblUserName);
            this.groupBox.Font = new Font("B Nazanin", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.groupBox.Location = new Point(4, 3);
            this.groupBox.Name = "GroupBox1";
            this.groupBox.Size = new Size(218, 71);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "فرم ورود";
            // txtPass
            this.txtPass.Location = new Point(21, 46);
            this.txtPass.MaxLength = 30;
            this.txtPass.Name = "txtPass";
            this.txtPass.PasswordChar = '*';
            this.txtPass.Size = new Size(136, 21);
            this.txtPass.TabIndex = 1;
            // txtUser
            this.txtUser.Location = new Point(21, 18);
            this.txtUser.MaxLength = 20;
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(136, 21);
            this.txtUser.TabIndex = 0;
            // Label2
            this.lblPassword.Location = new Point(163, 48);
            this.lblPassword.Name = "Label2";
            this.lblPassword.Size = new Size(48, 16);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "کلمه عبور";
            this.lblPassword.TextAlign = ContentAlignment.MiddleLeft;
            // lblUserName
            this.lblUserName.Location = new Point(163, 20);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new Size(48, 16);
            this.lblUserName.TabIndex = 1;
            this.lblUserName.Text = "نام کاربری";
            this.lblUserName.TextAlign = ContentAlignment.MiddleLeft;
            // cmdCancel
            this.cmdCancel.Location = new Point(3, 79);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(86, 24);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "انصراف";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(cmdCancel_Click);
            // cmdLogin
            this.cmdLogin.Location = new Point(134, 79);
            this.cmdLogin.Name = "cmdLogin";
            this.cmdLogin.Size = new Size(85, 24);
            this.cmdLogin.TabIndex = 2;
            this.cmdLogin.Text = "ورود";
            this.cmdLogin.UseVisualStyleBackColor = true;
            this.cmdLogin.Click += new EventHandler(cmdLogin_Click);
            // frmLogIn
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = SystemColors.Control;
            base.ClientSize = new Size(226, 106);
            base.Controls.Add(this.groupBox);
            base.Controls.Add(this.cmdCancel);
            base.Controls.Add(this.cmdLogin);
            this.Font = new Font("B Nazanin", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = "frmLogIn";
            this.RightToLeft = RightToLeft.Yes;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ورود";
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
