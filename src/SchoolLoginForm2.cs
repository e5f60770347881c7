/*
 * Shows the school logins already held in MainFunctions.LoginDetails, fetches further logins
 * through a DatabaseSession, and registers one the user picks. The Fetch button starts a session
 * that fills the schoolLogins dictionary. The timer's tick handler waits until the session reports
 * IsCompleted, then lists only the names not already shown. Add inserts a row through the shared
 * startup command, records the login, and copies a file to an unused database path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace StudentRecords
{
	public sealed class SchoolLoginForm2 : Form
	{
		private DatabaseSession session;

		private Dictionary<string, string> schoolLogins;

		private IContainer components;

		private GroupBox groupBox;

		private Button addButton;

		private ListBox availableListBox;

		private Label availableLabel;

		private Button actionButton;

		private ListBox existingListBox;

		private Button fetchButton;

		private Label existingLabel;

		private Timer pollTimer;

		public SchoolLoginForm2()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Steps fileNumber by a looked-up increment until no file exists at prefix + number +
		/// suffix, then returns that path.
		/// </summary>
		private static string GetFreeDatabaseName()
		{
			int fileNumber = ValueLookup.GetConstant(21829);
			while (System.IO.File.Exists(string.Concat(StringTable.Resolve(14019), fileNumber, StringTable.Resolve(14028))))
			{
				fileNumber += ValueLookup.GetConstant(21833);
			}
			return string.Concat(StringTable.Resolve(14019), fileNumber, StringTable.Resolve(14028));
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			// Created here on load; FetchButton_Click and PollTimer_Tick use it, so Load must run
			// before either of them.
			schoolLogins = new Dictionary<string, string>();
			int i = ValueLookup.GetConstant(21837);
			while (i < Functions.MainFunctions.LoginDetails.Count)
			{
				existingListBox.Items.Add(Functions.MainFunctions.LoginDetails[i].SchoolLogin);
				i += ValueLookup.GetConstant(21841);
			}
		}

		private void FetchButton_Click(object sender, EventArgs e)
		{
			fetchButton.Enabled = ValueLookup.GetConstant(21845) != 0;
			// LoadSchoolLogins fills the dictionary, mapping each login to the string later stored
			// as Navigate. PollTimer_Tick waits for it by checking IsCompleted.
			session = new DatabaseSession(AppDatabase.ConnectionConfig.UserName, AppDatabase.ConnectionConfig.Password, AppDatabase.AppSettings.Value, null);
			schoolLogins.Clear();
			session.LoadSchoolLogins(schoolLogins);
			pollTimer.Enabled = ValueLookup.GetConstant(21849) != 0;
		}

		private void PollTimer_Tick(object sender, EventArgs e)
		{
			// Until the session completes, each tick returns at once and the timer keeps firing.
			if (!session.IsCompleted)
			{
				return;
			}
			pollTimer.Enabled = ValueLookup.GetConstant(21853) != 0;
			if (session.ErrorTypes == Functions.MainFunctions.ErrorsTypes.NoError)
			{
				// Removes every name already in existingListBox, so only logins not yet added stay
				// available.
				int existingIndex = ValueLookup.GetConstant(21857);
				while (existingIndex < existingListBox.Items.Count)
				{
					schoolLogins.Remove(existingListBox.Items[existingIndex].ToString());
					existingIndex += ValueLookup.GetConstant(21861);
				}
				if (schoolLogins.Count > ValueLookup.GetConstant(21865))
				{
					availableListBox.Items.Clear();
					int availableIndex = ValueLookup.GetConstant(21869);
					while (availableIndex < schoolLogins.Count)
					{
						availableListBox.Items.Add(System.Linq.Enumerable.ToArray(schoolLogins.Keys)[availableIndex]);
						availableIndex += ValueLookup.GetConstant(21873);
					}
				}
				else
				{
					// Reached when the fetch succeeded but nothing was left after filtering.
					AppDatabase.Startup.ShowError(StringTable.Resolve(57811));
				}
			}
			else
			{
				AppDatabase.Startup.ShowError(StringTable.Resolve(14151));
			}
			// The session is disposed and Fetch is set again on both the success and the error
			// path.
			session.Dispose();
			session = null;
			fetchButton.Enabled = ValueLookup.GetConstant(21877) != 0;
		}

		private void AddButton_Click(object sender, EventArgs e)
		{
			// ListBox reports -1 when nothing is selected.
			if (availableListBox.SelectedIndex < ValueLookup.GetConstant(21881))
			{
				return;
			}
			int selectedIndex = availableListBox.SelectedIndex;
			string databaseName = GetFreeDatabaseName();
			string schoolLogin = availableListBox.Items[selectedIndex].ToString();
			string text3 = schoolLogins[schoolLogin];
			Functions.MainFunctions.LoginDetail.SchoolLogin = schoolLogin;
			Functions.MainFunctions.LoginDetail.Navigate = text3;
			Functions.MainFunctions.LoginDetail.DataBaseName = databaseName;
			// Cmd is shared through AppDatabase.Startup, so parameters from any earlier use are
			// cleared first.
			AppDatabase.Startup.Query.Cmd.Parameters.Clear();
			AppDatabase.Startup.Query.Cmd.CommandText = StringTable.Resolve(13915) + StringTable.Resolve(13972);
			AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue(StringTable.Resolve(14004), AppDatabase.Hashing.EncryptToBytes(text3));
			AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("SchoolLogin", schoolLogin);
			AppDatabase.Startup.Query.Cmd.Parameters.AddWithValue("DataBaseName", databaseName);
			try
			{
				AppDatabase.Startup.Query.Cmd.ExecuteNonQuery();
				// The list box and dictionary change only after the insert, the list add and the
				// file copy have all succeeded. Any exception is shown in a message box instead.
				Functions.MainFunctions.LoginDetails.Add(Functions.MainFunctions.LoginDetail);
				System.IO.File.Copy(StringTable.Resolve(210), databaseName);
				availableListBox.Items.RemoveAt(selectedIndex);
				schoolLogins.Remove(schoolLogin);
				AppDatabase.Startup.ShowSuccess();
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// pollTimer is created with components, so Dispose releases it along with the container.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			groupBox = new System.Windows.Forms.GroupBox();
			addButton = new System.Windows.Forms.Button();
			availableListBox = new System.Windows.Forms.ListBox();
			availableLabel = new System.Windows.Forms.Label();
			actionButton = new System.Windows.Forms.Button();
			existingListBox = new System.Windows.Forms.ListBox();
			fetchButton = new System.Windows.Forms.Button();
			existingLabel = new System.Windows.Forms.Label();
			pollTimer = new System.Windows.Forms.Timer(components);
			groupBox.SuspendLayout();
			SuspendLayout();
			groupBox.Controls.Add(addButton);
			groupBox.Controls.Add(availableListBox);
			groupBox.Controls.Add(availableLabel);
			groupBox.Controls.Add(actionButton);
			groupBox.Controls.Add(existingListBox);
			groupBox.Controls.Add(fetchButton);
			groupBox.Controls.Add(existingLabel);
			groupBox.Location = new System.Drawing.Point(ValueLookup.GetConstant(21909), ValueLookup.GetConstant(21913));
			groupBox.Name = StringTable.Resolve(14351);
			groupBox.Size = new System.Drawing.Size(ValueLookup.GetConstant(21917), ValueLookup.GetConstant(21921));
			groupBox.TabIndex = ValueLookup.GetConstant(21925);
			groupBox.TabStop = ValueLookup.GetConstant(21929) != 0;
			addButton.Location = new System.Drawing.Point(ValueLookup.GetConstant(21933), ValueLookup.GetConstant(21937));
			addButton.Name = StringTable.Resolve(14781);
			addButton.Size = new System.Drawing.Size(ValueLookup.GetConstant(21941), ValueLookup.GetConstant(21945));
			addButton.TabIndex = ValueLookup.GetConstant(21949);
			addButton.Text = StringTable.Resolve(57898);
			addButton.UseVisualStyleBackColor = ValueLookup.GetConstant(21953) != 0;
			addButton.Click += new System.EventHandler(AddButton_Click);
			availableListBox.FormattingEnabled = ValueLookup.GetConstant(21957) != 0;
			availableListBox.ItemHeight = ValueLookup.GetConstant(21961);
			availableListBox.Location = new System.Drawing.Point(ValueLookup.GetConstant(21965), ValueLookup.GetConstant(21969));
			availableListBox.Name = StringTable.Resolve(57915);
			availableListBox.Size = new System.Drawing.Size(ValueLookup.GetConstant(21973), ValueLookup.GetConstant(21977));
			availableListBox.TabIndex = ValueLookup.GetConstant(21981);
			availableLabel.Font = new System.Drawing.Font(StringTable.Resolve(9686), ValueLookup.GetFloatConstant(21985), (FontStyle)ValueLookup.GetConstant(21989), (GraphicsUnit)ValueLookup.GetConstant(21993), (byte)ValueLookup.GetConstant(21997));
			availableLabel.Location = new System.Drawing.Point(ValueLookup.GetConstant(22001), ValueLookup.GetConstant(22005));
			availableLabel.Name = StringTable.Resolve(15353);
			availableLabel.Size = new System.Drawing.Size(ValueLookup.GetConstant(22009), ValueLookup.GetConstant(22013));
			availableLabel.TabIndex = ValueLookup.GetConstant(22017);
			availableLabel.Text = StringTable.Resolve(43481);
			availableLabel.TextAlign = (System.Drawing.ContentAlignment)ValueLookup.GetConstant(22021);
			actionButton.AutoEllipsis = ValueLookup.GetConstant(22025) != 0;
			actionButton.Font = new System.Drawing.Font(StringTable.Resolve(9686), ValueLookup.GetFloatConstant(22029), (FontStyle)ValueLookup.GetConstant(22033), (GraphicsUnit)ValueLookup.GetConstant(22037), (byte)ValueLookup.GetConstant(22041));
			actionButton.Location = new System.Drawing.Point(ValueLookup.GetConstant(22045), ValueLookup.GetConstant(22049));
			actionButton.Name = StringTable.Resolve(14502);
			actionButton.Size = new System.Drawing.Size(ValueLookup.GetConstant(22053), ValueLookup.GetConstant(22057));
			actionButton.TabIndex = ValueLookup.GetConstant(22061);
			actionButton.Text = StringTable.Resolve(20866);
			actionButton.UseVisualStyleBackColor = ValueLookup.GetConstant(22065) != 0;
			existingListBox.FormattingEnabled = ValueLookup.GetConstant(22069) != 0;
			existingListBox.ItemHeight = ValueLookup.GetConstant(22073);
			existingListBox.Location = new System.Drawing.Point(ValueLookup.GetConstant(22077), ValueLookup.GetConstant(22081));
			existingListBox.Name = StringTable.Resolve(14517);
			existingListBox.Size = new System.Drawing.Size(ValueLookup.GetConstant(22085), ValueLookup.GetConstant(22089));
			existingListBox.TabIndex = ValueLookup.GetConstant(22093);
			fetchButton.Location = new System.Drawing.Point(ValueLookup.GetConstant(22097), ValueLookup.GetConstant(22101));
			fetchButton.Name = StringTable.Resolve(14534);
			fetchButton.Size = new System.Drawing.Size(ValueLookup.GetConstant(22105), ValueLookup.GetConstant(22109));
			fetchButton.TabIndex = ValueLookup.GetConstant(22113);
			fetchButton.Text = StringTable.Resolve(14549);
			fetchButton.UseVisualStyleBackColor = ValueLookup.GetConstant(22117) != 0;
			fetchButton.Click += new System.EventHandler(FetchButton_Click);
			existingLabel.Font = new System.Drawing.Font(StringTable.Resolve(9686), ValueLookup.GetFloatConstant(22121), (FontStyle)ValueLookup.GetConstant(22125), (GraphicsUnit)ValueLookup.GetConstant(22129), (byte)ValueLookup.GetConstant(22133));
			existingLabel.Location = new System.Drawing.Point(ValueLookup.GetConstant(22137), ValueLookup.GetConstant(22141));
			existingLabel.Name = StringTable.Resolve(14574);
			existingLabel.Size = new System.Drawing.Size(ValueLookup.GetConstant(22145), ValueLookup.GetConstant(22149));
			existingLabel.TabIndex = ValueLookup.GetConstant(22153);
			existingLabel.Text = StringTable.Resolve(14291);
			existingLabel.TextAlign = (System.Drawing.ContentAlignment)ValueLookup.GetConstant(22157);
			pollTimer.Interval = ValueLookup.GetConstant(22161);
			pollTimer.Tick += new System.EventHandler(PollTimer_Tick);
			AutoScaleMode = (System.Windows.Forms.AutoScaleMode)ValueLookup.GetConstant(22165);
			ClientSize = new System.Drawing.Size(ValueLookup.GetConstant(22169), ValueLookup.GetConstant(22173));
			Controls.Add(groupBox);
			Font = new System.Drawing.Font(StringTable.Resolve(9686), ValueLookup.GetFloatConstant(22177), (FontStyle)ValueLookup.GetConstant(22181), (GraphicsUnit)ValueLookup.GetConstant(22185), (byte)ValueLookup.GetConstant(22189));
			FormBorderStyle = (System.Windows.Forms.FormBorderStyle)ValueLookup.GetConstant(22193);
			MaximizeBox = ValueLookup.GetConstant(22197) != 0;
			MinimizeBox = ValueLookup.GetConstant(22201) != 0;
			Name = StringTable.Resolve(57932);
			RightToLeft = (System.Windows.Forms.RightToLeft)ValueLookup.GetConstant(22205);
			StartPosition = (System.Windows.Forms.FormStartPosition)ValueLookup.GetConstant(22209);
			Text = StringTable.Resolve(57696);
			base.Load += new System.EventHandler(OnFormLoad);
			groupBox.ResumeLayout(ValueLookup.GetConstant(22213) != 0);
			ResumeLayout(ValueLookup.GetConstant(22217) != 0);
		}
	}
}
