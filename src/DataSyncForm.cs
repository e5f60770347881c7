/*
 * Windows Forms dialog that downloads a school's data through a DatabaseSession and writes it into
 * the local database, in one of two modes chosen by radio buttons: all the school's data, or the
 * students' extended details. StartButton_Click creates the data container, sets
 * completionCallback to the matching save method and starts the session. statusTimer polls the
 * session while callbackTimer keeps running the callback, which serializes the partly received
 * data to a file that DataSyncForm_Load reads back on the next opening. On success the data is
 * saved one last time, the session is disposed, ApplyReceivedData rewrites the tables and the file
 * is deleted; on failure the file stays. A full import snapshots the entered skill results by
 * value keys before the tables are cleared and writes them back onto the new rows, and both modes
 * then link the students' details to student rows by class and full name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MainContext;

namespace StudentRecords
{
	public sealed partial class DataSyncForm : Form
	{
		/// <summary>
		/// Created anew by each transfer start and disposed when it completes, fails or the form
		/// closes; SaveStudentsFile and SaveExtendedFile do nothing while it is null, so every
		/// final save has to run before it is cleared.
		/// </summary>
		DatabaseSession session;
		/// <summary>
		/// Shared by the two save methods and DataSyncForm_Load, so each file is read back as the
		/// same type it was written from.
		/// </summary>
		readonly BinaryFormatter formatter = new BinaryFormatter();
		/// <summary>
		/// Received data for the full import; kept across form openings through its file and set to
		/// null once applied, so the next start builds a new one.
		/// </summary>
		Functions.MainFunctions.AllData allData;
		/// <summary>
		/// Received students' details for the details import, kept and dropped the same way through
		/// its own file.
		/// </summary>
		Functions.MainFunctions.StudentsInfoExtList studentsExtList;
		Functions.MainFunctions.AllStudents allStudents;
		/// <summary>
		/// Once an import or the failures dialog has run, this points at the shared
		/// ItemListForm2.resultItems list, so the Clear in FormClosing also empties that list.
		/// </summary>
		List<string> failedItems = new List<string>();
		/// <summary>
		/// Highest period holding a result other than the ignored value, taken during the backup
		/// and passed to the first restore command.
		/// </summary>
		int maxPeriod;
		delegate void CompletionCallback();
		/// <summary>
		/// Checkpoint action for the running transfer, SaveStudentsFile or SaveExtendedFile; run by
		/// callbackTimer, by ReadReceivedData and on closing, and set to null after a successful
		/// download.
		/// </summary>
		CompletionCallback completionCallback;
		Functions.MainFunctions.LeadingRooms leadingRooms;
		Functions.MainFunctions.EmployeeInfoExtList employeesExtList;
		Functions.MainFunctions.AllFailures allFailures;
		public DataSyncForm()
		{
			InitializeComponent();
			// The designer texts of these three radios are replaced by labels looked up in the
			// shared Labels table.
			currentClassesRadio.Text = Functions.MainFunctions.Labels[StringTable.Resolve(31634)];
			dualSystemRadio.Text = Functions.MainFunctions.Labels[StringTable.Resolve(31735)];
			fromStudentsFileRadio.Text = Functions.MainFunctions.Labels[StringTable.Resolve(31856)];
		}
		/// <summary>
		/// Snapshot of entered skill results, null until the first full import backs them up.
		/// </summary>
		List<SkillRecord> skillRecords;
		void BackupSkillResults()
		{
			// Runs once per form: later calls keep the first snapshot.
			if (skillRecords != null) { return; }
			skillRecords = new List<SkillRecord>();
			int ignoredResult = Numbers.GetConstant(5996);
			// DefaultIfEmpty makes the maximum 0 instead of throwing when no result passes the
			// filter.
			maxPeriod = AppDatabase.Context.SkillsResults.Where(x => x.Result != ignoredResult).Select(x => x.Period).DefaultIfEmpty().Max();
			// Each row is kept by the student's and skill's value keys rather than their IDs,
			// because the import clears and refills those tables and the IDs change.
			foreach (Functions.Querys.SkillResultValueRow row in AppDatabase.Context.ExecuteQuery<Functions.Querys.SkillResultValueRow>(StringTable.Resolve(22691)))
			{
				skillRecords.Add(new SkillRecord
				(
					row.StudentValue,
					row.SkillNote,
					row.SkillValue,
					row.Result,
					row.Period
				));
			}
		}
		void RestoreSkillResults()
		{
			// Nothing is written back when no backup was taken or it held no rows.
			if (skillRecords == null || skillRecords.Count == 0) { return; }
			AppDatabase.Context.ExecuteCommand(StringTable.Resolve(23663), maxPeriod);
			AppDatabase.Context.ExecuteCommand(StringTable.Resolve(23768));
			foreach (SkillRecord record in skillRecords)
			{
				// A result is restored only when a skill with the same value and period, a student
				// with the same value, and a result row linking them all exist after the import; a
				// miss on any of the three skips the record.
				Skill skill = AppDatabase.Context.Skills.FirstOrDefault(x => x.SkillValue == record.SkillValue && x.NPeriod == record.Period);
				if (skill == null) { continue; }
				StudentsInfo student = AppDatabase.Context.StudentsInfos.FirstOrDefault(x => x.StudentValue == record.StudentValue);
				if (student == null) { continue; }
				SkillsResult skillResult = AppDatabase.Context.SkillsResults.FirstOrDefault(x => x.SkillID == skill.ID && x.StudentID == student.ID && x.Period == record.Period);
				if (skillResult == null) { continue; }
				AppDatabase.Context.ExecuteCommand(StringTable.Resolve(23781), record.Result, student.ID, skill.ID, record.Period);
				if (!string.IsNullOrEmpty(record.SkillNote))
				{
					// If the first note command throws, the second one is run with the same note
					// and result ID in swapped order.
					try
					{
						AppDatabase.Context.ExecuteCommand(StringTable.Resolve(23957), skillResult.ID, record.SkillNote);
					}
					catch
					{
						AppDatabase.Context.ExecuteCommand(StringTable.Resolve(24038), record.SkillNote, skillResult.ID);
					}
				}
			}
			AppDatabase.Context.ExecuteCommand(StringTable.Resolve(24139));
		}
		static void MergeStudentExtensions()
		{
			if (!AppDatabase.Context.StudentsInfoExts.Any()) { return; }
			// Example: with highest IDs 120 in StudentsInfos and 95 in StudentsInfoExts, 120 plus
			// the offset constant goes to the first command; an empty StudentsInfos counts as 0.
			int MaxStudentID = Math.Max(AppDatabase.Context.StudentsInfos.Select(x => x.ID).DefaultIfEmpty().Max(), AppDatabase.Context.StudentsInfoExts.Select(x => x.ID).Max());
			MaxStudentID += Numbers.GetConstant(6128);
			AppDatabase.Context.ExecuteCommand(StringTable.Resolve(24148), MaxStudentID);

			// The query is deferred, so it is read only when the loop starts, after the command
			// below has run.
			var Extensions = AppDatabase.Context.StudentsInfoExts.Select(x => x);

			AppDatabase.Context.ExecuteCommand(StringTable.Resolve(1825));
			foreach (var extension in Extensions)
			{
				int classId = AppDatabase.Startup.FindClassId(extension.ClassName);
				// FindClassId returns 0 for a class name it cannot match; such rows, and rows
				// whose Room is not an integer, are skipped.
				if (classId == 0) { continue; }

				int roomNumber;
				if (!int.TryParse(extension.Room, out roomNumber)) { continue; }

				// The four Arabic name parts are joined with one separator, trimmed and normalized
				// by the regex, so the text can match names stored with the same layout.
				string studentName = extension.FirstNameAr + StringTable.Resolve(24223) + extension.FatherNameAr + StringTable.Resolve(24223) + extension.GrandfatherNameAr + StringTable.Resolve(24223) + extension.LastNameAr;
				studentName = studentName.Trim();
				studentName = Regex.Replace(studentName, StringTable.Resolve(24226), StringTable.Resolve(24223));

				// Single quotes in the name are doubled so it stays one SQL string literal;
				// FirstOrDefault yields 0 when no student in that class has the name.
				int studentId = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(24233) + classId + StringTable.Resolve(24314) + studentName.Replace("'", "''") + StringTable.Resolve(24351)).FirstOrDefault();
				if (studentId != 0)
				{
					// A failing command for one student is ignored and the loop goes on with the
					// next.
					try
					{
						AppDatabase.Context.ExecuteCommand(StringTable.Resolve(24450), studentId, extension.IdentificationNumber);
					}
					catch { }
				}
			}
			AppDatabase.Context.ExecuteCommand(StringTable.Resolve(1917));
			AppDatabase.Context.ExecuteCommand(StringTable.Resolve(24582));
		}
		/// <summary>
		/// Index 0 is the new row ID and the rest follow a fixed order that the insert in
		/// ApplyReceivedData refers to by position, for example 3 for IdentificationNumber, 45 for
		/// ClassName and 47 for Room; adding or moving a field shifts every later placeholder.
		/// </summary>
		static object[] BuildStudentRow(Functions.MainFunctions.StudentsInfoExt student, int id)
		{
			return new object[]
			{
				id,
				student.Nationality,
				student.PassPortNumber,
				student.IdentificationNumber,
				student.IdentityDateAr,
				student.IdentityDateEn,
				student.FirstNameAr,
				student.FatherNameAr,
				student.GrandfatherNameAr,
				student.LastNameAr,
				student.FirstNameEn,
				student.FatherNameEn,
				student.GrandfatherNameEn,
				student.LastNameEn,
				student.Gender,
				student.BirthDateAr,
				student.BirthDateEn,
				student.PlaceOfBirth,
				student.CityOfBirthAr,
				student.CityOfBirthEn,
				student.Religion,
				student.BloodGroup,
				student.TypeOfAccommodation,
				student.OwnershipOfHousing,
				student.MaritalStatus,

				student.Username,
				student.Language,
				student.AdministrativeRegion,
				student.City,
				student.Neighborhood,
				student.MainStreet,
				student.SubStreet,
				student.HouseNumber,
				student.NextTo,
				student.Phone1,
				student.Phone2,
				student.Mobile,
				student.Email,
				student.Url,
				student.Address,
				student.LicenseAddress,
				student.ZipCode,
				student.Mailbox,
				student.Fax,
				student.SchoolSystem,
				student.ClassName,
				student.SectionName,
				student.Room,
				student.FileStatus,
				student.StudentRecord,
				student.CaseOfConstraint,
				student.JoiningDateAr,
				student.JoiningDateEn,
				student.NoSitting
			};
		}
		void SaveStudentsFile()
		{
			// Nothing is written without a running session or before at least one class has
			// arrived, so an empty container never overwrites an earlier partial file.
			if (session == null || allData == null || allData.Ditailses.Count == 0) { return; }
			using (FileStream stream = File.Open(StringTable.Resolve(8348), (FileMode)Numbers.GetConstant(7592)))
			{
				formatter.Serialize(stream, allData);
				stream.Close();
			}
		}
		void SaveExtendedFile()
		{
			// Unlike the students file, an empty list is still written.
			if (session == null || studentsExtList == null) { return; }
			using (FileStream stream = File.Open(StringTable.Resolve(8393), (FileMode)Numbers.GetConstant(7596)))
			{
				formatter.Serialize(stream, studentsExtList);
				stream.Close();
			}
		}
		/// <summary>
		/// Any previous session is disposed before a new one is built from the stored credentials,
		/// settings and the current school's login details; allData may already hold what an
		/// earlier run saved.
		/// </summary>
		void StartStudentsTransfer()
		{
			statusLabel.Text = StringTable.Resolve(30488);
			statusTimer.Enabled = Numbers.GetConstant(7600) != 0;
			callbackTimer.Enabled = Numbers.GetConstant(7604) != 0;

			if (session != null) { session.Dispose(); session = null; }
			session =
			new DatabaseSession(AppDatabase.ConnectionConfig.UserName, AppDatabase.ConnectionConfig.Password, AppDatabase.AppSettings.Value, Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool].Navigate);
			statusTimer.Enabled = Numbers.GetConstant(7608) != 0;
			callbackTimer.Enabled = Numbers.GetConstant(7612) != 0;
			session.LoadAllData(allData, Numbers.GetConstant(7616) != 0);
		}
		/// <summary>
		/// Same steps as StartStudentsTransfer, but studentsExtList is handed to LoadExtendedInfo.
		/// </summary>
		void StartExtendedTransfer()
		{
			statusLabel.Text = StringTable.Resolve(30488);
			statusTimer.Enabled = Numbers.GetConstant(7620) != 0;
			callbackTimer.Enabled = Numbers.GetConstant(7624) != 0;

			if (session != null) { session.Dispose(); session = null; }
			session = new DatabaseSession(AppDatabase.ConnectionConfig.UserName, AppDatabase.ConnectionConfig.Password, AppDatabase.AppSettings.Value, Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool].Navigate);
			statusTimer.Enabled = Numbers.GetConstant(7628) != 0;
			callbackTimer.Enabled = Numbers.GetConstant(7632) != 0;
			session.LoadExtendedInfo(studentsExtList);
		}
		/// <summary>
		/// Polls the session: while it runs its Status text is shown, and once it completes the
		/// result type decides the outcome.
		/// </summary>
		void StatusTimer_Tick(object sender, EventArgs e)
		{
			// Nothing to poll, so both timers are reset and the tick ends.
			if (session == null)
			{
				statusTimer.Enabled = Numbers.GetConstant(8044) != 0;
				callbackTimer.Enabled = Numbers.GetConstant(8048) != 0;
				return;
			}
			if (!session.IsCompleted)
			{
				statusLabel.Text = session.Status;
				return;
			}
			statusTimer.Enabled = Numbers.GetConstant(8052) != 0;
			callbackTimer.Enabled = Numbers.GetConstant(8056) != 0;

			switch (session.ErrorTypes)
			{
				case Functions.MainFunctions.ErrorsTypes.CommunicationSucceeded:
					// The final save must run here, while session is still set, since the save
					// methods return early once it is null.
					ReadReceivedData();
					// Cleared so callbackTimer and FormClosing do not save again after the data
					// has been applied.
					completionCallback = null;
					session.Dispose();
					session = null;
					statusLabel.Text = StringTable.Resolve(30943);

					// Lets the new status text paint before the long ApplyReceivedData call.
					Application.DoEvents();
					ApplyReceivedData();
					// The checkpoint file of the chosen mode is deleted only after its data has
					// been written to the tables; on a failure it stays for the next opening.
					if (dataAnalysisRadio.Checked) { Functions.MainFunctions.TryToDeleteFile(StringTable.Resolve(8348)); }
					if (dualSystemRadio.Checked) { Functions.MainFunctions.TryToDeleteFile(StringTable.Resolve(8393)); }
					break;
				case Functions.MainFunctions.ErrorsTypes.CommunicationError:
				case Functions.MainFunctions.ErrorsTypes.ConnectingError:
				case Functions.MainFunctions.ErrorsTypes.AuthFailed:
				case Functions.MainFunctions.ErrorsTypes.NoBytesReceived:
					session.Dispose(); session = null;
					statusLabel.Text = StringTable.Resolve(31012);
					break;
				case Functions.MainFunctions.ErrorsTypes.LoginDetailsError:
					session.Dispose(); session = null;
					statusLabel.Text = StringTable.Resolve(31089);
					break;
				case Functions.MainFunctions.ErrorsTypes.PrivilegesError:
					session.Dispose(); session = null;
					statusLabel.Text = StringTable.Resolve(31188);
					break;
				default:
					statusLabel.Text = StringTable.Resolve(31283);
					break;
			}
			// The controls disabled by StartButton_Click get their Enabled state from constants
			// again.
			optionsGroupBox.Enabled = Numbers.GetConstant(8060) != 0;
			startButton.Enabled = Numbers.GetConstant(8064) != 0;
		}
		void DataSyncForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			statusTimer.Enabled = Numbers.GetConstant(8068) != 0;
			callbackTimer.Enabled = Numbers.GetConstant(8072) != 0;

			// The checkpoint is saved before the session is disposed, because the save methods
			// need a live session.
			if (completionCallback != null) { completionCallback(); }
			failedItems.Clear();
			if (session != null) { session.Dispose(); session = null; }
			if (skillRecords != null) { skillRecords.Clear(); }
		}
		/// <summary>
		/// Periodic checkpoint while a transfer runs, so an interrupted download can be taken up
		/// again from its file.
		/// </summary>
		void CallbackTimer_Tick(object sender, EventArgs e)
		{
			if (completionCallback != null) { completionCallback(); }
		}
		void CurrentClassesRadio_CheckedChanged(object sender, EventArgs e)
		{
			sourceTypeCombo.Enabled = currentClassesRadio.Checked;
			scopeCombo.Enabled = currentClassesRadio.Checked;
			subjectCombo.Enabled = currentClassesRadio.Checked;
			if ((sender as RadioButton) == null) { return; }
			if (!(sender as RadioButton).Checked) { return; }
			UncheckOtherRadios((sender as RadioButton));
		}
		void ScopeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (scopeCombo.SelectedIndex < Numbers.GetConstant(8076)) { return; }
			int classId = AppDatabase.Startup.FindClassId(scopeCombo.SelectedItem.ToString());
			AppDatabase.Startup.FillSubjectCombo(subjectCombo, classId, StringTable.Resolve(31342));
		}
		void FailedStudentsButton_Click(object sender, EventArgs e)
		{
			// The shared result list is bound before the dialog opens, so the count shown
			// afterwards is that of the list as the dialog left it.
			this.failedItems = ItemListForm2.resultItems;
			ItemListForm2 dialog = new ItemListForm2();
			dialog.ShowDialog();
			dialog.Dispose();
			if (failedItems.Count == 0) { failuresLabel.Text = string.Empty; return; }
			failuresLabel.Text = Functions.MainFunctions.Labels[StringTable.Resolve(31365)] + failedItems.Count;
		}
		void DualSystemRadio_CheckedChanged(object sender, EventArgs e)
		{
			failedStudentsButton.Enabled = dualSystemRadio.Checked;
			languageCombo.Enabled = dualSystemRadio.Checked;
			if ((sender as RadioButton) == null) { return; }
			if (!(sender as RadioButton).Checked) { return; }
			UncheckOtherRadios((sender as RadioButton));
			// The chosen input language is applied as soon as this mode is selected; the handler
			// reads neither argument.
			LanguageCombo_SelectedIndexChanged(this, null);
		}
		/// <summary>
		/// WinForms makes radios exclusive only inside one container, and these sit in four group
		/// boxes, so the others are set by hand; only direct children of each box are visited,
		/// which is why the nested boxes are listed separately.
		/// </summary>
		void UncheckOtherRadios(RadioButton radio)
		{
			// Each radio is tested by whether it is the one just checked, compared with a
			// constant, and the matches get Checked from another constant.
			foreach (RadioButton radioButton in optionsGroupBox.Controls.OfType<RadioButton>().Where(candidate => (candidate == radio ? 1 : 0) == Numbers.GetConstant(41885)))
			{
				radioButton.Checked = Numbers.GetConstant(8080) != 0;
			}
			foreach (RadioButton radioButton in methodGroupBox.Controls.OfType<RadioButton>().Where(candidate => (candidate == radio ? 1 : 0) == Numbers.GetConstant(41889)))
			{
				radioButton.Checked = Numbers.GetConstant(8084) != 0;
			}
			foreach (RadioButton radioButton in languageGroupBox.Controls.OfType<RadioButton>().Where(candidate => (candidate == radio ? 1 : 0) == Numbers.GetConstant(41893)))
			{
				radioButton.Checked = Numbers.GetConstant(8088) != 0;
			}
			foreach (RadioButton radioButton in importGroupBox.Controls.OfType<RadioButton>().Where(candidate => (candidate == radio ? 1 : 0) == Numbers.GetConstant(41897)))
			{
				radioButton.Checked = Numbers.GetConstant(8092) != 0;
			}
		}
		void SourceRadio_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton) == null) { return; }
			// Runs on both checking and unchecking, so the two counts are queried on every change.
			int StudentClassesCount = AppDatabase.Context.ClassInfos.Select(x => x).Count();
			int ExcelClassesCount = AppDatabase.Context.StudentsInfos.Select(x => x.Class).Distinct().Count();
			// With the students-file source, the class-level list is enabled only when students
			// cover as many distinct classes as ClassInfos has rows: 6 classes with students in
			// all 6 enable it, students in 5 disable it.
			classLevelCombo.Enabled = (!fromStudentsFileRadio.Checked ? Numbers.GetConstant(8112) != 0 : (StudentClassesCount == ExcelClassesCount));
			if (!(sender as RadioButton).Checked) { return; }
			UncheckOtherRadios(((RadioButton)sender));
		}
		void OptionRadio_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton) == null) { return; }
			// The name compared is the one the designer gives uploadFilesRadio, so only that radio
			// drives the images check box.
			if (((RadioButton)sender).Name == StringTable.Resolve(31392))
			{
				uploadImagesCheckBox.Enabled = ((RadioButton)sender).Checked;
			}
			if (!(sender as RadioButton).Checked) { return; }
			UncheckOtherRadios((sender as RadioButton));
		}
		void ScientificOrderRadio_CheckedChanged(object sender, EventArgs e)
		{
			// Only a check, not an uncheck, clears the other radios.
			if (scientificOrderRadio.Checked)
			{
				UncheckOtherRadios(scientificOrderRadio);
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing) if (components != null) components.Dispose();
			base.Dispose(disposing);
		}
		IContainer components;
		GroupBox optionsGroupBox;
		CheckBox uploadImagesCheckBox;
		RadioButton uploadFilesRadio;
		GroupBox importGroupBox;
		ComboBox sourceTypeCombo;
		RadioButton currentClassesRadio;
		ComboBox scopeCombo;
		ComboBox subjectCombo;
		GroupBox languageGroupBox;
		RadioButton dualSystemRadio;
		ComboBox languageCombo;
		Label failuresLabel;
		Button failedStudentsButton;
		GroupBox methodGroupBox;
		ComboBox classLevelCombo;
		RadioButton fromStudentsFileRadio;
		RadioButton dataAnalysisRadio;
		RadioButton arrangeStudentsRadio;
		Button startButton;
		Label statusLabel;
		/// <summary>
		/// statusTimer polls the session and callbackTimer runs the checkpoint callback; both
		/// intervals come from constants.
		/// </summary>
		Timer statusTimer;
		Timer callbackTimer;
		RadioButton scientificOrderRadio;
		/// <summary>
		/// Designer layout built from constant tables; besides placing controls it wires the
		/// handlers, with uploadFilesRadio and arrangeStudentsRadio sharing
		/// OptionRadio_CheckedChanged and the two method radios sharing SourceRadio_CheckedChanged.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new Container();
			this.optionsGroupBox = new GroupBox();
			this.uploadImagesCheckBox = new CheckBox();
			this.uploadFilesRadio = new RadioButton();
			this.importGroupBox = new GroupBox();
			this.sourceTypeCombo = new ComboBox();
			this.currentClassesRadio = new RadioButton();
			this.scopeCombo = new ComboBox();
			this.subjectCombo = new ComboBox();
			this.languageGroupBox = new GroupBox();
			this.dualSystemRadio = new RadioButton();
			this.languageCombo = new ComboBox();
			this.failuresLabel = new Label();
			this.failedStudentsButton = new Button();
			this.methodGroupBox = new GroupBox();
			this.classLevelCombo = new ComboBox();
			this.fromStudentsFileRadio = new RadioButton();
			this.dataAnalysisRadio = new RadioButton();
			this.arrangeStudentsRadio = new RadioButton();
			this.startButton = new Button();
			this.statusLabel = new Label();
			this.statusTimer = new Timer(this.components);
			this.callbackTimer = new Timer(this.components);
			this.scientificOrderRadio = new RadioButton();
			this.optionsGroupBox.SuspendLayout();
			this.importGroupBox.SuspendLayout();
			this.languageGroupBox.SuspendLayout();
			this.methodGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// optionsGroupBox
			// 
			this.optionsGroupBox.Controls.Add(this.scientificOrderRadio);
			this.optionsGroupBox.Controls.Add(this.uploadImagesCheckBox);
			this.optionsGroupBox.Controls.Add(this.uploadFilesRadio);
			this.optionsGroupBox.Controls.Add(this.importGroupBox);
			this.optionsGroupBox.Controls.Add(this.languageGroupBox);
			this.optionsGroupBox.Controls.Add(this.methodGroupBox);
			this.optionsGroupBox.Controls.Add(this.arrangeStudentsRadio);
			this.optionsGroupBox.Location = new System.Drawing.Point(Numbers.GetConstant(8128), Numbers.GetConstant(8132));
			this.optionsGroupBox.Name = StringTable.Resolve(14351);
			this.optionsGroupBox.Size = new System.Drawing.Size(Numbers.GetConstant(8136), Numbers.GetConstant(8140));
			this.optionsGroupBox.TabIndex = Numbers.GetConstant(8144);
			this.optionsGroupBox.TabStop = Numbers.GetConstant(8148) != 0;
			this.optionsGroupBox.Text = StringTable.Resolve(31417);
			// 
			// uploadImagesCheckBox
			// 
			this.uploadImagesCheckBox.Checked = Numbers.GetConstant(8152) != 0;
			this.uploadImagesCheckBox.CheckState = (System.Windows.Forms.CheckState)Numbers.GetConstant(8156);
			this.uploadImagesCheckBox.Enabled = Numbers.GetConstant(8160) != 0;
			this.uploadImagesCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(8164), Numbers.GetConstant(8168));
			this.uploadImagesCheckBox.Name = StringTable.Resolve(14587);
			this.uploadImagesCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(8172), Numbers.GetConstant(8176));
			this.uploadImagesCheckBox.TabIndex = Numbers.GetConstant(8180);
			this.uploadImagesCheckBox.Text = StringTable.Resolve(31486);
			this.uploadImagesCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(8184) != 0;
			// 
			// uploadFilesRadio
			// 
			this.uploadFilesRadio.BackColor = System.Drawing.Color.Transparent;
			this.uploadFilesRadio.Location = new System.Drawing.Point(Numbers.GetConstant(8188), Numbers.GetConstant(8192));
			this.uploadFilesRadio.Name = StringTable.Resolve(31392);
			this.uploadFilesRadio.Size = new System.Drawing.Size(Numbers.GetConstant(8196), Numbers.GetConstant(8200));
			this.uploadFilesRadio.TabIndex = Numbers.GetConstant(8204);
			this.uploadFilesRadio.Text = StringTable.Resolve(31537);
			this.uploadFilesRadio.UseVisualStyleBackColor = Numbers.GetConstant(8208) != 0;
			this.uploadFilesRadio.CheckedChanged += new System.EventHandler(this.OptionRadio_CheckedChanged);
			// 
			// importGroupBox
			// 
			this.importGroupBox.Controls.Add(this.sourceTypeCombo);
			this.importGroupBox.Controls.Add(this.currentClassesRadio);
			this.importGroupBox.Controls.Add(this.scopeCombo);
			this.importGroupBox.Controls.Add(this.subjectCombo);
			this.importGroupBox.Location = new System.Drawing.Point(Numbers.GetConstant(8212), Numbers.GetConstant(8216));
			this.importGroupBox.Name = StringTable.Resolve(31596);
			this.importGroupBox.Size = new System.Drawing.Size(Numbers.GetConstant(8220), Numbers.GetConstant(8224));
			this.importGroupBox.TabIndex = Numbers.GetConstant(8228);
			this.importGroupBox.TabStop = Numbers.GetConstant(8232) != 0;
			this.importGroupBox.Text = StringTable.Resolve(31615);
			// 
			// sourceTypeCombo
			// 
			this.sourceTypeCombo.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(8236);
			this.sourceTypeCombo.Enabled = Numbers.GetConstant(8240) != 0;
			this.sourceTypeCombo.FormattingEnabled = Numbers.GetConstant(8244) != 0;
			this.sourceTypeCombo.Items.AddRange(new object[] {
			StringTable.Resolve(22329),
			StringTable.Resolve(20629),
			StringTable.Resolve(20656),
			StringTable.Resolve(20685),
			StringTable.Resolve(20714)});
			this.sourceTypeCombo.Location = new System.Drawing.Point(Numbers.GetConstant(8272), Numbers.GetConstant(8276));
			this.sourceTypeCombo.Name = StringTable.Resolve(20610);
			this.sourceTypeCombo.Size = new System.Drawing.Size(Numbers.GetConstant(8280), Numbers.GetConstant(8284));
			this.sourceTypeCombo.TabIndex = Numbers.GetConstant(8288);
			// 
			// currentClassesRadio
			// 
			this.currentClassesRadio.BackColor = System.Drawing.Color.Transparent;
			this.currentClassesRadio.Location = new System.Drawing.Point(Numbers.GetConstant(8292), Numbers.GetConstant(8296));
			this.currentClassesRadio.Name = StringTable.Resolve(21090);
			this.currentClassesRadio.Size = new System.Drawing.Size(Numbers.GetConstant(8300), Numbers.GetConstant(8304));
			this.currentClassesRadio.TabIndex = Numbers.GetConstant(8308);
			this.currentClassesRadio.Text = StringTable.Resolve(31634);
			this.currentClassesRadio.UseVisualStyleBackColor = Numbers.GetConstant(8312) != 0;
			this.currentClassesRadio.CheckedChanged += new System.EventHandler(this.CurrentClassesRadio_CheckedChanged);
			// 
			// scopeCombo
			// 
			this.scopeCombo.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(8316);
			this.scopeCombo.Enabled = Numbers.GetConstant(8320) != 0;
			this.scopeCombo.FormattingEnabled = Numbers.GetConstant(8324) != 0;
			this.scopeCombo.Items.AddRange(new object[] {
			StringTable.Resolve(22329),
			StringTable.Resolve(20629),
			StringTable.Resolve(20656),
			StringTable.Resolve(20685),
			StringTable.Resolve(20714)});
			this.scopeCombo.Location = new System.Drawing.Point(Numbers.GetConstant(8352), Numbers.GetConstant(8356));
			this.scopeCombo.Name = StringTable.Resolve(20743);
			this.scopeCombo.Size = new System.Drawing.Size(Numbers.GetConstant(8360), Numbers.GetConstant(8364));
			this.scopeCombo.TabIndex = Numbers.GetConstant(8368);
			this.scopeCombo.SelectedIndexChanged += new System.EventHandler(this.ScopeCombo_SelectedIndexChanged);
			// 
			// subjectCombo
			// 
			this.subjectCombo.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(8372);
			this.subjectCombo.Enabled = Numbers.GetConstant(8376) != 0;
			this.subjectCombo.FormattingEnabled = Numbers.GetConstant(8380) != 0;
			this.subjectCombo.Location = new System.Drawing.Point(Numbers.GetConstant(8384), Numbers.GetConstant(8388));
			this.subjectCombo.Name = StringTable.Resolve(20762);
			this.subjectCombo.Size = new System.Drawing.Size(Numbers.GetConstant(8392), Numbers.GetConstant(8396));
			this.subjectCombo.TabIndex = Numbers.GetConstant(8400);
			this.subjectCombo.Visible = Numbers.GetConstant(8404) != 0;
			// 
			// languageGroupBox
			// 
			this.languageGroupBox.Controls.Add(this.dualSystemRadio);
			this.languageGroupBox.Controls.Add(this.languageCombo);
			this.languageGroupBox.Controls.Add(this.failuresLabel);
			this.languageGroupBox.Controls.Add(this.failedStudentsButton);
			this.languageGroupBox.Location = new System.Drawing.Point(Numbers.GetConstant(8408), Numbers.GetConstant(8412));
			this.languageGroupBox.Name = StringTable.Resolve(31675);
			this.languageGroupBox.Size = new System.Drawing.Size(Numbers.GetConstant(8416), Numbers.GetConstant(8420));
			this.languageGroupBox.TabIndex = Numbers.GetConstant(8424);
			this.languageGroupBox.TabStop = Numbers.GetConstant(8428) != 0;
			this.languageGroupBox.Text = StringTable.Resolve(31694);
			// 
			// dualSystemRadio
			// 
			this.dualSystemRadio.Location = new System.Drawing.Point(Numbers.GetConstant(8432), Numbers.GetConstant(8436));
			this.dualSystemRadio.Name = StringTable.Resolve(14452);
			this.dualSystemRadio.Size = new System.Drawing.Size(Numbers.GetConstant(8440), Numbers.GetConstant(8444));
			this.dualSystemRadio.TabIndex = Numbers.GetConstant(8448);
			this.dualSystemRadio.Text = StringTable.Resolve(31735);
			this.dualSystemRadio.UseVisualStyleBackColor = Numbers.GetConstant(8452) != 0;
			this.dualSystemRadio.CheckedChanged += new System.EventHandler(this.DualSystemRadio_CheckedChanged);
			// 
			// languageCombo
			// 
			this.languageCombo.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(8456);
			this.languageCombo.Enabled = Numbers.GetConstant(8460) != 0;
			this.languageCombo.FormattingEnabled = Numbers.GetConstant(8464) != 0;
			this.languageCombo.Location = new System.Drawing.Point(Numbers.GetConstant(8468), Numbers.GetConstant(8472));
			this.languageCombo.Name = StringTable.Resolve(20781);
			this.languageCombo.Size = new System.Drawing.Size(Numbers.GetConstant(8476), Numbers.GetConstant(8480));
			this.languageCombo.TabIndex = Numbers.GetConstant(8484);
			this.languageCombo.SelectedIndexChanged += new System.EventHandler(this.LanguageCombo_SelectedIndexChanged);
			// 
			// failuresLabel
			// 
			this.failuresLabel.ForeColor = System.Drawing.Color.Red;
			this.failuresLabel.Location = new System.Drawing.Point(Numbers.GetConstant(8488), Numbers.GetConstant(8492));
			this.failuresLabel.Name = StringTable.Resolve(15353);
			this.failuresLabel.Size = new System.Drawing.Size(Numbers.GetConstant(8496), Numbers.GetConstant(8500));
			this.failuresLabel.TabIndex = Numbers.GetConstant(8504);
			this.failuresLabel.TextAlign = (ContentAlignment)Numbers.GetConstant(8508);
			// 
			// failedStudentsButton
			// 
			this.failedStudentsButton.Enabled = Numbers.GetConstant(8512) != 0;
			this.failedStudentsButton.Location = new System.Drawing.Point(Numbers.GetConstant(8516), Numbers.GetConstant(8520));
			this.failedStudentsButton.Name = StringTable.Resolve(14534);
			this.failedStudentsButton.Size = new System.Drawing.Size(Numbers.GetConstant(8524), Numbers.GetConstant(8528));
			this.failedStudentsButton.TabIndex = Numbers.GetConstant(8532);
			this.failedStudentsButton.Text = StringTable.Resolve(31806);
			this.failedStudentsButton.UseVisualStyleBackColor = Numbers.GetConstant(8536) != 0;
			this.failedStudentsButton.Click += new System.EventHandler(this.FailedStudentsButton_Click);
			// 
			// methodGroupBox
			// 
			this.methodGroupBox.Controls.Add(this.classLevelCombo);
			this.methodGroupBox.Controls.Add(this.fromStudentsFileRadio);
			this.methodGroupBox.Controls.Add(this.dataAnalysisRadio);
			this.methodGroupBox.Location = new System.Drawing.Point(Numbers.GetConstant(8540), Numbers.GetConstant(8544));
			this.methodGroupBox.Name = StringTable.Resolve(14433);
			this.methodGroupBox.Size = new System.Drawing.Size(Numbers.GetConstant(8548), Numbers.GetConstant(8552));
			this.methodGroupBox.TabIndex = Numbers.GetConstant(8556);
			this.methodGroupBox.TabStop = Numbers.GetConstant(8560) != 0;
			this.methodGroupBox.Text = StringTable.Resolve(31817);
			// 
			// classLevelCombo
			// 
			this.classLevelCombo.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(8564);
			this.classLevelCombo.FormattingEnabled = Numbers.GetConstant(8568) != 0;
			this.classLevelCombo.Items.AddRange(new object[] {
			StringTable.Resolve(22329),
			StringTable.Resolve(20629),
			StringTable.Resolve(20656),
			StringTable.Resolve(20685),
			StringTable.Resolve(20714)});
			this.classLevelCombo.Location = new System.Drawing.Point(Numbers.GetConstant(8596), Numbers.GetConstant(8600));
			this.classLevelCombo.Name = StringTable.Resolve(20800);
			this.classLevelCombo.Size = new System.Drawing.Size(Numbers.GetConstant(8604), Numbers.GetConstant(8608));
			this.classLevelCombo.TabIndex = Numbers.GetConstant(8612);
			// 
			// fromStudentsFileRadio
			// 
			this.fromStudentsFileRadio.BackColor = System.Drawing.Color.Transparent;
			this.fromStudentsFileRadio.Location = new System.Drawing.Point(Numbers.GetConstant(8616), Numbers.GetConstant(8620));
			this.fromStudentsFileRadio.Name = StringTable.Resolve(14477);
			this.fromStudentsFileRadio.Size = new System.Drawing.Size(Numbers.GetConstant(8624), Numbers.GetConstant(8628));
			this.fromStudentsFileRadio.TabIndex = Numbers.GetConstant(8632);
			this.fromStudentsFileRadio.Text = StringTable.Resolve(31856);
			this.fromStudentsFileRadio.UseVisualStyleBackColor = Numbers.GetConstant(8636) != 0;
			this.fromStudentsFileRadio.CheckedChanged += new System.EventHandler(this.SourceRadio_CheckedChanged);
			// 
			// dataAnalysisRadio
			// 
			this.dataAnalysisRadio.BackColor = System.Drawing.Color.Transparent;
			this.dataAnalysisRadio.Location = new System.Drawing.Point(Numbers.GetConstant(8640), Numbers.GetConstant(8644));
			this.dataAnalysisRadio.Name = StringTable.Resolve(20869);
			this.dataAnalysisRadio.Size = new System.Drawing.Size(Numbers.GetConstant(8648), Numbers.GetConstant(8652));
			this.dataAnalysisRadio.TabIndex = Numbers.GetConstant(8656);
			this.dataAnalysisRadio.Text = StringTable.Resolve(31883);
			this.dataAnalysisRadio.UseVisualStyleBackColor = Numbers.GetConstant(8660) != 0;
			this.dataAnalysisRadio.CheckedChanged += new System.EventHandler(this.SourceRadio_CheckedChanged);
			// 
			// arrangeStudentsRadio
			// 
			this.arrangeStudentsRadio.BackColor = System.Drawing.Color.Transparent;
			this.arrangeStudentsRadio.Location = new System.Drawing.Point(Numbers.GetConstant(8664), Numbers.GetConstant(8668));
			this.arrangeStudentsRadio.Name = StringTable.Resolve(20941);
			this.arrangeStudentsRadio.Size = new System.Drawing.Size(Numbers.GetConstant(8672), Numbers.GetConstant(8676));
			this.arrangeStudentsRadio.TabIndex = Numbers.GetConstant(8680);
			this.arrangeStudentsRadio.Text = StringTable.Resolve(31958);
			this.arrangeStudentsRadio.UseVisualStyleBackColor = Numbers.GetConstant(8684) != 0;
			this.arrangeStudentsRadio.CheckedChanged += new System.EventHandler(this.OptionRadio_CheckedChanged);
			// 
			// startButton
			// 
			this.startButton.Location = new System.Drawing.Point(Numbers.GetConstant(8688), Numbers.GetConstant(8692));
			this.startButton.Name = StringTable.Resolve(14781);
			this.startButton.Size = new System.Drawing.Size(Numbers.GetConstant(8696), Numbers.GetConstant(8700));
			this.startButton.TabIndex = Numbers.GetConstant(8704);
			this.startButton.Text = StringTable.Resolve(31997);
			this.startButton.UseVisualStyleBackColor = Numbers.GetConstant(8708) != 0;
			this.startButton.Click += new System.EventHandler(this.StartButton_Click);
			// 
			// statusLabel
			// 
			this.statusLabel.Font = new System.Drawing.Font(StringTable.Resolve(9686), Numbers.GetFloat(8712), (FontStyle)Numbers.GetConstant(8716), (GraphicsUnit)Numbers.GetConstant(8720), (byte)Numbers.GetConstant(8724));
			this.statusLabel.Location = new System.Drawing.Point(Numbers.GetConstant(8728), Numbers.GetConstant(8732));
			this.statusLabel.Name = StringTable.Resolve(14574);
			this.statusLabel.Size = new System.Drawing.Size(Numbers.GetConstant(8736), Numbers.GetConstant(8740));
			this.statusLabel.TabIndex = Numbers.GetConstant(8744);
			this.statusLabel.TextAlign = (ContentAlignment)Numbers.GetConstant(8748);
			// 
			// statusTimer
			// 
			this.statusTimer.Interval = Numbers.GetConstant(8752);
			this.statusTimer.Tick += new System.EventHandler(this.StatusTimer_Tick);
			// 
			// callbackTimer
			// 
			this.callbackTimer.Interval = Numbers.GetConstant(8756);
			this.callbackTimer.Tick += new System.EventHandler(this.CallbackTimer_Tick);
			// 
			// scientificOrderRadio
			// 
			this.scientificOrderRadio.BackColor = System.Drawing.Color.Transparent;
			this.scientificOrderRadio.Location = new System.Drawing.Point(Numbers.GetConstant(8760), Numbers.GetConstant(8764));
			this.scientificOrderRadio.Name = StringTable.Resolve(32012);
			this.scientificOrderRadio.Size = new System.Drawing.Size(Numbers.GetConstant(8768), Numbers.GetConstant(8772));
			this.scientificOrderRadio.TabIndex = Numbers.GetConstant(8776);
			this.scientificOrderRadio.Text = StringTable.Resolve(32037);
			this.scientificOrderRadio.UseVisualStyleBackColor = Numbers.GetConstant(8780) != 0;
			this.scientificOrderRadio.CheckedChanged += new System.EventHandler(this.ScientificOrderRadio_CheckedChanged);
			// 
			// DataSyncForm
			// 
			this.AutoScaleMode = (AutoScaleMode)Numbers.GetConstant(8784);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(Numbers.GetConstant(8788), Numbers.GetConstant(8792));
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.optionsGroupBox);
			this.Font = new System.Drawing.Font(StringTable.Resolve(9686), Numbers.GetFloat(8796), (FontStyle)Numbers.GetConstant(8800), (GraphicsUnit)Numbers.GetConstant(8804), (byte)Numbers.GetConstant(8808));
			this.FormBorderStyle = (FormBorderStyle)Numbers.GetConstant(8812);
			this.Margin = new Padding(Numbers.GetConstant(8816));
			this.MaximizeBox = Numbers.GetConstant(8820) != 0;
			this.MinimizeBox = Numbers.GetConstant(8824) != 0;
			this.Name = StringTable.Resolve(32090);
			this.RightToLeft = (RightToLeft)Numbers.GetConstant(8828);
			this.StartPosition = (FormStartPosition)Numbers.GetConstant(8832);
			this.Text = StringTable.Resolve(32103);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataSyncForm_FormClosing);
			this.Load += new System.EventHandler(this.DataSyncForm_Load);
			this.optionsGroupBox.ResumeLayout(Numbers.GetConstant(8836) != 0);
			this.importGroupBox.ResumeLayout(Numbers.GetConstant(8840) != 0);
			this.languageGroupBox.ResumeLayout(Numbers.GetConstant(8844) != 0);
			this.methodGroupBox.ResumeLayout(Numbers.GetConstant(8848) != 0);
			this.ResumeLayout(Numbers.GetConstant(8852) != 0);
		}
		/// <summary>
		/// One backed-up skill result, keyed by the student's and skill's value strings and the
		/// period so it can be matched to rows the import recreates.
		/// </summary>
		sealed class SkillRecord
		{
			public string StudentValue;
			public string SkillNote;
			public string SkillValue;
			public int Result;
			public int Period;
			public SkillRecord(string studentValue, string skillNote, string skillValue, int result, int period)
			{
				StudentValue = studentValue;
				SkillNote = skillNote;
				SkillValue = skillValue;
				Result = result;
				Period = period;
			}
		}

		/// <summary>
		/// A download that stopped before it was applied left its data in the option's file; it
		/// is taken up again, so the next start fetches only what is still missing. Only the two
		/// exchanges the school system offers can be chosen: all the school's data, or the
		/// students' details.
		/// </summary>
		private void DataSyncForm_Load(object sender, EventArgs e)
		{
			// A restored container is kept by StartButton_Click, which creates one only when none
			// was read, so the next transfer continues from it.
			if (File.Exists(StringTable.Resolve(8348)))
			{
				using (FileStream stream = File.OpenRead(StringTable.Resolve(8348)))
					allData = (Functions.MainFunctions.AllData)formatter.Deserialize(stream);
			}
			if (File.Exists(StringTable.Resolve(8393)))
			{
				using (FileStream stream = File.OpenRead(StringTable.Resolve(8393)))
					studentsExtList = (Functions.MainFunctions.StudentsInfoExtList)formatter.Deserialize(stream);
			}
			uploadFilesRadio.Enabled = currentClassesRadio.Enabled = fromStudentsFileRadio.Enabled = arrangeStudentsRadio.Enabled = scientificOrderRadio.Enabled = false;
			// The item order matters: LanguageCombo_SelectedIndexChanged casts the index to
			// Functions.Language.
			languageCombo.Items.AddRange(new object[] { "العربية", "الإنجليزية" });
			languageCombo.SelectedIndex = 0;
			// Checking this raises SourceRadio_CheckedChanged, which unchecks the other radios and
			// sets the class-level list.
			dataAnalysisRadio.Checked = true;
		}

		private void StartButton_Click(object sender, EventArgs e)
		{
			// Options and start button stay disabled until StatusTimer_Tick handles the session's
			// result.
			optionsGroupBox.Enabled = false;
			startButton.Enabled = false;
			if (dualSystemRadio.Checked)
			{
				// Only the details mode uses the extended list and its file; any other choice runs
				// the full import.
				if (studentsExtList == null) studentsExtList = new Functions.MainFunctions.StudentsInfoExtList();
				completionCallback = SaveExtendedFile;
				StartExtendedTransfer();
			}
			else
			{
				if (allData == null) allData = new Functions.MainFunctions.AllData();
				completionCallback = SaveStudentsFile;
				StartStudentsTransfer();
			}
		}

		/// <summary>The failed students' names are typed in the language chosen.</summary>
		private void LanguageCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Math.Max turns -1, meaning no selection, into 0, so the first language is used;
			// index 1 gives language value 1.
			Functions.MainFunctions.ChangeInputLanguage((Functions.Language)Math.Max(languageCombo.SelectedIndex, 0));
		}

		/// <summary>The last checkpoint: what came stays in its file until it has been applied.</summary>
		private void ReadReceivedData()
		{
			// The mode's save method runs one last time so the file holds all received data before
			// it is applied.
			if (completionCallback != null) completionCallback();
		}

		/// <summary>
		/// The received data replaces the school's: with all data, the students, classes missing
		/// here, subjects, skills, scopes, staff and teaching, the entered results kept by their
		/// values and the students' details moved to their new rows; with the details, the
		/// students' details, those that match no student here being listed as failures.
		/// </summary>
		private void ApplyReceivedData()
		{
			if (dualSystemRadio.Checked)
			{
				// The details table is emptied and refilled with IDs numbered from 1 in list
				// order.
				AppDatabase.Startup.ClearTable("081");
				int id = 0;
				foreach (Functions.MainFunctions.StudentsInfoExt student in studentsExtList.StudentsInfoExts)
				{
					AppDatabase.Context.ExecuteCommand("insert into T081 (ID, Nationality, PassPortNumber, IdentificationNumber, IdentityDateAr, FirstNameAr, FatherNameAr, " +
						"GrandfatherNameAr, LastNameAr, FirstNameEn, FatherNameEn, GrandfatherNameEn, LastNameEn, BirthDateAr, BirthDateEn, CityOfBirthAr, CityOfBirthEn, " +
						"MainStreet, SubStreet, HouseNumber, NextTo, Phone1, Phone2, Mobile, ClassName, Room, JoiningDateAr, CaseOfConstraint, NoSitting) values ({0}, {1}, {2}, {3}, " +
						"{4}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {15}, {16}, {18}, {19}, {30}, {31}, {32}, {33}, {34}, {35}, {36}, {45}, {47}, {51}, {50}, {53})", BuildStudentRow(student, ++id));
				}
				// Links the new detail rows to students by class and full name before failures are
				// counted.
				MergeStudentExtensions();
				failedItems = ItemListForm2.resultItems;
				failedItems.Clear();
				// A received student counts as failed when its identification number is absent
				// from StudentsInfoExts after the merge; its name is the four Arabic parts joined
				// by spaces.
				List<string> merged = AppDatabase.Context.StudentsInfoExts.Select(x => x.IdentificationNumber).ToList();
				failedItems.AddRange(studentsExtList.StudentsInfoExts.Where(x => !merged.Contains(x.IdentificationNumber))
					.Select(x => string.Join(" ", new[] { x.FirstNameAr, x.FatherNameAr, x.GrandfatherNameAr, x.LastNameAr })));
				failuresLabel.Text = failedItems.Count == 0 ? string.Empty : Functions.MainFunctions.Labels[StringTable.Resolve(31365)] + failedItems.Count;
				// Dropped so the next start builds a new list instead of passing this one to the
				// session.
				studentsExtList = null;
				statusLabel.Text = "تم استيراد بيانات الطلاب الإضافية.";
				return;
			}
			// The backup has to be taken before the tables below are cleared.
			BackupSkillResults();
			// The clearing and all inserts up to commit are sent as one transaction.
			AppDatabase.Context.ExecuteCommand("begin");
			foreach (string table in new[] { "001", "008", "010", "204", "064", "070", "101" }) AppDatabase.Startup.ClearTable(table);
			// Scopes go in first because each skill insert looks up its scope's ID by ScopeValue,
			// storing 0 when none matches.
			foreach (Functions.MainFunctions.CScope scope in allData.Scopes)
				AppDatabase.Context.ExecuteCommand("insert into T204 (ScopeName, ScopeValue) values ({0}, {1})", scope.ScopeName, scope.ScopeValue);
			foreach (Functions.MainFunctions.Ditails schoolClass in allData.Ditailses)
			{
				// A class is added only when its value is new, using its first section, so each
				// received class needs at least one section; nullif stores NULL when FindClassId
				// finds no match.
				if (!AppDatabase.Context.ClassInfos.Any(x => x.ClassValue == schoolClass.ClassValue))
					AppDatabase.Context.ExecuteCommand("insert into T004 (ClassID, ClassName, ClassValue, SectionName, SectionValue) values (nullif({0}, 0), {1}, {2}, {3}, {4})",
						AppDatabase.Startup.FindClassId(schoolClass.ClassName), schoolClass.ClassName, schoolClass.ClassValue, schoolClass.Sections[0].SectionName, schoolClass.Sections[0].SectionValue);
				int classId = AppDatabase.Context.ClassInfos.First(x => x.ClassValue == schoolClass.ClassValue).ClassID;
				foreach (Functions.MainFunctions.CStudent student in schoolClass.Students)
					AppDatabase.Context.ExecuteCommand("insert into T001 (StudentName, StudentValue, Class, Room) values ({0}, {1}, {2}, {3})", student.StudentName, student.StudentValue, classId, student.Room);
				for (int order = 0; order < schoolClass.Items.Count; order++)
				{
					Functions.MainFunctions.CItem item = schoolClass.Items[order];
					// Orders are 1-based: the third item of a class gets 3.
					AppDatabase.Context.ExecuteCommand("insert into T008 (ItemName, ItemValue, Class, Orders) values ({0}, {1}, {2}, {3})", item.ItemName, item.ItemValue, classId, order + 1);
					// Each skill takes max(ID) from T008 as its item, which is the item just
					// inserted, so skills must follow their item directly.
					foreach (Functions.MainFunctions.CSkill skill in item.Skills)
						AppDatabase.Context.ExecuteCommand("insert into T010 (ItemID, SkillName, SkillValue, SkillNumber, SkillScope, SkillType, NPeriod, SkillNote) " +
							"values ((select max(ID) from T008), {0}, {1}, {2}, ifnull((select ID from T204 where ScopeValue = {3}), 0), {4}, {5}, {6})",
							skill.SkillName, skill.SkillValue, skill.SkillNumber, skill.ScopeValue, skill.SkillType, skill.Period, skill.SkillNote);
				}
			}
			// Staff are replaced only when some arrived; an empty list keeps the existing rows.
			if (allData.Employees.Count > 0)
			{
				AppDatabase.Startup.ClearTable("096");
				foreach (Functions.MainFunctions.CEmployee employee in allData.Employees)
					AppDatabase.Context.ExecuteCommand("insert into T096 (IdentificationNumber, EmployeeType, Nationality, FirstNameAr, FatherNameAr, GrandfatherNameAr, LastNameAr, BirthDateAr, " +
						"BirthDateEn, CityOfBirthAr, MainStreet, SubStreet, HouseNumber, NextTo, Phone1, Phone2, Mobile, Email, Mailbox) values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, " +
						"{9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18})", employee.IdentificationNumber, employee.EmployeeType, employee.Nationality, employee.FirstNameAr,
						employee.FatherNameAr, employee.GrandfatherNameAr, employee.LastNameAr, employee.BirthDateAr, employee.BirthDateEn, employee.CityOfBirthAr, employee.MainStreet,
						employee.SubStreet, employee.HouseNumber, employee.NextTo, employee.Phone1, employee.Phone2, employee.Mobile, employee.Email, employee.Mailbox);
			}
			foreach (Functions.MainFunctions.CTeaching teaching in allData.Teachings)
				AppDatabase.Context.ExecuteCommand("insert into T101 (TeacherId, ClassName, ItemName, Room) values ({0}, {1}, {2}, {3})", teaching.TeacherId, teaching.ClassName, teaching.ItemName, teaching.Room);
			AppDatabase.Context.ExecuteCommand("commit");
			// Runs after commit, so its lookups see the new students and skills.
			RestoreSkillResults();
			MergeStudentExtensions();
			// Dropped once applied so the next start builds a new container.
			allData = null;
			statusLabel.Text = "تم استيراد بيانات المدرسة من نظام الوزارة.";
		}
	}
}
