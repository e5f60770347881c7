namespace StudentRecords
{
	/// <summary>
	/// Login form that checks the typed user name and password against stored values held by
	/// AppDatabase.Startup and then closes.
	/// </summary>
	public sealed class LoginForm2 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox loginGroupBox;
		private System.Windows.Forms.Label firstLabel;
		private System.Windows.Forms.Label secondLabel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button loginButton;
		private System.Windows.Forms.TextBox passwordTextBox;
		private System.Windows.Forms.TextBox userNameTextBox;
		private System.Windows.Forms.CheckBox rememberCheckBox;

		public LoginForm2()
		{
			InitializeComponent();
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void LoginButton_Click(object sender, System.EventArgs e)
		{
			string userName = userNameTextBox.Text;
			string password = passwordTextBox.Text;
			// The user name is checked first. Each empty field shows an error, moves focus to that
			// field and returns without closing the form.
			if (string.IsNullOrEmpty(userName))
			{
				AppDatabase.Startup.ShowError(StringTable.Resolve(96834));
				userNameTextBox.Focus();
				return;
			}
			else if (string.IsNullOrEmpty(password))
			{
				AppDatabase.Startup.ShowError(StringTable.Resolve(96911));
				passwordTextBox.Focus();
				return;
			}
			// Each stored byte array is Base64-encoded and decrypted. Login fails if either result
			// differs from the typed text, using case-sensitive ordinal comparison.
			if (AppDatabase.Hashing.Decrypt(System.Convert.ToBase64String(AppDatabase.Startup.ProtectedData), null) != userName || AppDatabase.Hashing.Decrypt(System.Convert.ToBase64String(AppDatabase.Startup.KeyMaterial), null) != password)
			{
				AppDatabase.Startup.ShowError(StringTable.Resolve(15161));
				return;
			}
			if (rememberCheckBox.Checked)
			{
				AppDatabase.Startup.SaveCredentials(Numbers.GetConstant(40133) != 0);
			}
			// DatabaseReady is set here only after a successful match. The Load handler also
			// assigns it, so each showing of the form starts from that value.
			AppDatabase.Startup.DatabaseReady = Numbers.GetConstant(40137) != 0;
			this.Close();
		}

		private void TextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Both text boxes share this handler. A matching key raises the login button's click,
			// so the same validation runs.
			if (e.KeyChar != Numbers.GetConstant(40141))
			{
				return;
			}
			e.Handled = Numbers.GetConstant(40145) != 0;
			loginButton.PerformClick();
		}

		private void TextBox_Enter(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.TextBox)sender).SelectAll();
		}

		private void LoginForm2_Load(object sender, System.EventArgs e)
		{
			AppDatabase.Startup.DatabaseReady = Numbers.GetConstant(40149) != 0;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.loginGroupBox = new System.Windows.Forms.GroupBox();
			this.rememberCheckBox = new System.Windows.Forms.CheckBox();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.userNameTextBox = new System.Windows.Forms.TextBox();
			this.firstLabel = new System.Windows.Forms.Label();
			this.secondLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.loginButton = new System.Windows.Forms.Button();
			this.loginGroupBox.SuspendLayout();
			base.SuspendLayout();
			this.loginGroupBox.Controls.Add(this.rememberCheckBox);
			this.loginGroupBox.Controls.Add(this.passwordTextBox);
			this.loginGroupBox.Controls.Add(this.userNameTextBox);
			this.loginGroupBox.Controls.Add(this.firstLabel);
			this.loginGroupBox.Controls.Add(this.secondLabel);
			this.loginGroupBox.Font = new System.Drawing.Font(StringTable.Resolve(9686), Numbers.GetSingle(40153), (System.Drawing.FontStyle)Numbers.GetConstant(40157), (System.Drawing.GraphicsUnit)Numbers.GetConstant(40161), (byte)Numbers.GetConstant(40165));
			this.loginGroupBox.Location = new System.Drawing.Point(Numbers.GetConstant(40169), Numbers.GetConstant(40173));
			this.loginGroupBox.Name = StringTable.Resolve(14351);
			this.loginGroupBox.Size = new System.Drawing.Size(Numbers.GetConstant(40177), Numbers.GetConstant(40181));
			this.loginGroupBox.TabIndex = Numbers.GetConstant(40185);
			this.loginGroupBox.TabStop = Numbers.GetConstant(40189) != 0;
			this.loginGroupBox.Text = StringTable.Resolve(15230);
			this.rememberCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(40193), Numbers.GetConstant(40197));
			this.rememberCheckBox.Name = StringTable.Resolve(14587);
			this.rememberCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(40201), Numbers.GetConstant(40205));
			this.rememberCheckBox.TabIndex = Numbers.GetConstant(40209);
			this.rememberCheckBox.Text = StringTable.Resolve(97219);
			this.rememberCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(40213) != 0;
			this.passwordTextBox.Location = new System.Drawing.Point(Numbers.GetConstant(40217), Numbers.GetConstant(40221));
			this.passwordTextBox.MaxLength = Numbers.GetConstant(40225);
			this.passwordTextBox.Name = StringTable.Resolve(14747);
			this.passwordTextBox.PasswordChar = (char)Numbers.GetConstant(40229);
			this.passwordTextBox.Size = new System.Drawing.Size(Numbers.GetConstant(40233), Numbers.GetConstant(40237));
			this.passwordTextBox.TabIndex = Numbers.GetConstant(40241);
			this.passwordTextBox.Enter += new System.EventHandler(TextBox_Enter);
			this.passwordTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TextBox_KeyPress);
			this.userNameTextBox.Location = new System.Drawing.Point(Numbers.GetConstant(40245), Numbers.GetConstant(40249));
			this.userNameTextBox.MaxLength = Numbers.GetConstant(40253);
			this.userNameTextBox.Name = StringTable.Resolve(14764);
			this.userNameTextBox.Size = new System.Drawing.Size(Numbers.GetConstant(40257), Numbers.GetConstant(40261));
			this.userNameTextBox.TabIndex = Numbers.GetConstant(40265);
			this.userNameTextBox.Enter += new System.EventHandler(TextBox_Enter);
			this.userNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TextBox_KeyPress);
			this.firstLabel.Location = new System.Drawing.Point(Numbers.GetConstant(40269), Numbers.GetConstant(40273));
			this.firstLabel.Name = StringTable.Resolve(15353);
			this.firstLabel.Size = new System.Drawing.Size(Numbers.GetConstant(40277), Numbers.GetConstant(40281));
			this.firstLabel.TabIndex = Numbers.GetConstant(40285);
			this.firstLabel.Text = StringTable.Resolve(14678);
			this.firstLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(40289);
			this.secondLabel.Location = new System.Drawing.Point(Numbers.GetConstant(40293), Numbers.GetConstant(40297));
			this.secondLabel.Name = StringTable.Resolve(14574);
			this.secondLabel.Size = new System.Drawing.Size(Numbers.GetConstant(40301), Numbers.GetConstant(40305));
			this.secondLabel.TabIndex = Numbers.GetConstant(40309);
			this.secondLabel.Text = StringTable.Resolve(14718);
			this.secondLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(40313);
			this.cancelButton.Location = new System.Drawing.Point(Numbers.GetConstant(40317), Numbers.GetConstant(40321));
			this.cancelButton.Name = StringTable.Resolve(14534);
			this.cancelButton.Size = new System.Drawing.Size(Numbers.GetConstant(40325), Numbers.GetConstant(40329));
			this.cancelButton.TabIndex = Numbers.GetConstant(40333);
			this.cancelButton.Text = StringTable.Resolve(97451);
			this.cancelButton.UseVisualStyleBackColor = Numbers.GetConstant(40337) != 0;
			this.cancelButton.Click += new System.EventHandler(CancelButton_Click);
			this.loginButton.Location = new System.Drawing.Point(Numbers.GetConstant(40341), Numbers.GetConstant(40345));
			this.loginButton.Name = StringTable.Resolve(14781);
			this.loginButton.Size = new System.Drawing.Size(Numbers.GetConstant(40349), Numbers.GetConstant(40353));
			this.loginButton.TabIndex = Numbers.GetConstant(40357);
			this.loginButton.Text = StringTable.Resolve(15387);
			this.loginButton.UseVisualStyleBackColor = Numbers.GetConstant(40361) != 0;
			this.loginButton.Click += new System.EventHandler(LoginButton_Click);
			this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)Numbers.GetConstant(40365);
			base.BackColor = System.Drawing.SystemColors.Control;
			base.ClientSize = new System.Drawing.Size(Numbers.GetConstant(40369), Numbers.GetConstant(40373));
			base.Controls.Add(this.loginGroupBox);
			base.Controls.Add(this.cancelButton);
			base.Controls.Add(this.loginButton);
			this.Font = new System.Drawing.Font(StringTable.Resolve(9686), Numbers.GetSingle(40377), (System.Drawing.FontStyle)Numbers.GetConstant(40381), (System.Drawing.GraphicsUnit)Numbers.GetConstant(40385), (byte)Numbers.GetConstant(40389));
			this.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)Numbers.GetConstant(40393);
			this.MaximizeBox = Numbers.GetConstant(40397) != 0;
			this.MinimizeBox = Numbers.GetConstant(40401) != 0;
			this.Name = StringTable.Resolve(1338);
			this.RightToLeft = (System.Windows.Forms.RightToLeft)Numbers.GetConstant(40405);
			base.StartPosition = (System.Windows.Forms.FormStartPosition)Numbers.GetConstant(40409);
			this.Text = StringTable.Resolve(97472);
			base.Load += new System.EventHandler(LoginForm2_Load);
			this.loginGroupBox.ResumeLayout(Numbers.GetConstant(40413) != 0);
			this.loginGroupBox.PerformLayout();
			base.ResumeLayout(Numbers.GetConstant(40417) != 0);
		}
	}
}
