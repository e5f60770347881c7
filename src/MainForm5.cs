/*
 * Runs a DatabaseSession over a list of students and saves its progress to a local file, so that
 * an interrupted run can be resumed. On load, if the progress file exists, the user is asked
 * whether to resume: Yes deserializes the list and restarts a session with it, and No deletes the
 * file. The OK button builds a fresh list, sets its class value if one was picked, and starts a
 * session. Two timers then take over: statusTimer polls the session every 200 ms and handles its
 * outcome, and saveTimer writes the list every 2000 ms. Closing the form stops both timers, saves,
 * and disposes the session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace StudentRecords
{
  public sealed class MainForm5 :Form
  {
    private DatabaseSession session;
    private Functions.MainFunctions.StudentsInfoExtList studentsList;
    private SaveHandler saveHandler;
    /// <summary>
    /// Keeps LoadTranslations from reading the file more than once, unless the flag is reset first.
    /// </summary>
    private bool translationsLoaded;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// One serializer for the list type is used both to write and to read the progress file, so
    /// both sides agree on the format.
    /// </summary>
    private readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Functions.MainFunctions.StudentsInfoExtList));
    /// <summary>
    /// Passed to every session.Start; entries are added or overwritten but never cleared.
    /// </summary>
    private Dictionary<string, string> translations = new Dictionary<string, string>();

    public MainForm5()
    {
      InitializeComponent();
      translateAllCheckBox.Text = Functions.MainFunctions.Labels["fol_stu_tran"];
      Text = Functions.MainFunctions.Labels["fol_stu_text"];
    }
    
    public sealed override string Text { get { return base.Text; } set { base.Text = value; } }

    private void SaveProgress()
    {
      // Nothing is written without a live session or with an empty list. FileMode.Create truncates
      // the file, so it holds only the latest snapshot.
      if (session == null || studentsList == null || studentsList.StudentsInfoExts.Count == 0) return;
      using(FileStream stream = System.IO.File.Open("lts.ste", System.IO.FileMode.Create))
      {
        serializer.WriteObject(stream, studentsList);
        stream.Close();
      }
    }
    
    /// <summary>
    /// Replaces the session with a new one started on the same studentsList and translations, so
    /// work already kept in the list carries over to the next attempt.
    /// </summary>
    private void RestartSession()
    {
      messageLabel.Text = "";
      statusTimer.Enabled = false;
      saveTimer.Enabled = false;
      if (session != null)
      {
        session.Dispose();
        session = null;
      }
      session = new DatabaseSession(AppDatabase.ConnectionConfig.UserName, AppDatabase.ConnectionConfig.Password, AppDatabase.AppSettings.Value, Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool].Navigate);
      session.Start(studentsList, translations);
      // Polling and autosave resume only after the new session has started.
      statusTimer.Enabled = true;
      saveTimer.Enabled = true;
    }
    
    private void LoadTranslations()
    {
      if (System.IO.File.Exists(@"Language/fol_stu.lng"))
      {
        if (!translationsLoaded)
        {
          using(BinaryReader reader = new BinaryReader(System.IO.File.Open(@"Language/fol_stu.lng", System.IO.FileMode.Open)))
          {
            // Reads length-prefixed strings as key/value pairs until the stream ends. A final key
            // with no value is dropped, and a repeated key keeps its last value.
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
              string key = reader.ReadString();
              if (reader.BaseStream.Position < reader.BaseStream.Length)
              {
                translations[key] = reader.ReadString();
              }
            }
            reader.Close();
          }
          translationsLoaded = true;
        }
      }
    }
    
    private void MainForm5_Load(object sender, System.EventArgs e)
    {
      translationsLoaded = false;
      int studentsCount;
      // With no students at all, the form shows an error and closes before the class list is
      // filled.
      studentsCount = AppDatabase.Context.StudentsInfos.Select(student=>student).Count();
      if (studentsCount == 0)
      {
        AppDatabase.Startup.ShowError(Functions.MainFunctions.Labels["err_class_list"]);
        Close();
        return;
      }
      AppDatabase.Startup.FillClassCombo(classBox, Functions.MainFunctions.Labels["sel_all"]);
      if (System.IO.File.Exists(@"lts.ste"))
      {
        if (MessageBox.Show(Functions.MainFunctions.Labels["fol_stu_rep"], Functions.MainFunctions.Labels["sync_info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) == DialogResult.Yes)
        {
          using (FileStream stream = System.IO.File.Open("lts.ste", System.IO.FileMode.Open))
          {
            studentsList = (Functions.MainFunctions.StudentsInfoExtList)serializer.ReadObject(stream);
            stream.Close();
          }
          saveHandler = new SaveHandler(SaveProgress);
          // The group box is disabled so that a new run cannot start while the resumed one is
          // active.
          groupBox.Enabled = false;
          LoadTranslations();
          RestartSession();
          return;
        }
        else
        {
          // Declining to resume discards the saved progress.
          Functions.MainFunctions.TryToDeleteFile("lts.ste");
        }
      }
    }
    
    private void statusTimer_Tick(object sender, System.EventArgs e)
    {
      if (session == null)
      {
        statusTimer.Enabled = false;
        saveTimer.Enabled = false;
        return;
      }
      // While the session is running, the label mirrors session.Status on every tick and nothing
      // else happens.
      if (!session.IsCompleted)
      {
        messageLabel.Text = session.Status;
        return;
      }
      statusTimer.Enabled = false;
      saveTimer.Enabled = false;
      // Success, Unsuccess, Cancel and Timeout each dispose the session and fall through to
      // re-enable the group. Only Success deletes the progress file, so the other outcomes leave
      // it to be offered the next time the form opens.
      switch(session.ErrorTypes)
      {
        case Functions.MainFunctions.ErrorsTypes.Success:
          session.Dispose();
          session = null;
          messageLabel.Text = Functions.MainFunctions.Labels["folstu_errsus_text"];
          Functions.MainFunctions.TryToDeleteFile("lts.ste");
          break;
        
        case Functions.MainFunctions.ErrorsTypes.Unsuccess:
          session.Dispose();
          session = null;
          messageLabel.Text = Functions.MainFunctions.Labels["folstu_errun_text"];
          break;
        
        case Functions.MainFunctions.ErrorsTypes.Cancel:
          session.Dispose();
          session = null;
          messageLabel.Text = Functions.MainFunctions.Labels["folstu_errcan_text"];
          break;
        
        case Functions.MainFunctions.ErrorsTypes.Timeout:
          session.Dispose();
          session = null;
          messageLabel.Text = Functions.MainFunctions.Labels["folstu_errtim_text"];
          break;
        
        case Functions.MainFunctions.ErrorsTypes.CountError:
        // Errors restart the session with the same list and return early, so the group stays
        // disabled and both timers run again.
        case Functions.MainFunctions.ErrorsTypes.Error:
          messageLabel.Text = Functions.MainFunctions.Labels["folstu_errerr_text"];
          RestartSession();
          return;
      }
      groupBox.Enabled = true;
    }
    
    private void okButton_Click(object sender, System.EventArgs e)
    {
      groupBox.Enabled = false;
      session = new DatabaseSession(AppDatabase.ConnectionConfig.UserName, AppDatabase.ConnectionConfig.Password, AppDatabase.AppSettings.Value, Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool].Navigate);
      studentsList = new Functions.MainFunctions.StudentsInfoExtList();
      LoadTranslations();
      // Index 0 is skipped. ClassValue is set only when a later entry is chosen and its name
      // matches a ClassInfos row; with several matches, the first is used.
      if (classBox.SelectedIndex > 0)
      {
        var classValues = (from classInfo in AppDatabase.Context.ClassInfos where classInfo.ClassName == (string)classBox.SelectedItem select new { classInfo.ClassValue }).ToList();
        if (classValues.Count > 0)
        {
          studentsList.ClassValue = classValues[0].ClassValue;
        }
      }
      // The delegate is assigned before saveTimer is enabled, because saveTimer_Tick calls it
      // without a null check.
      saveHandler = new SaveHandler(SaveProgress);
      saveHandler();
      studentsList.TranslateAll = translateAllCheckBox.Checked;
      session.Start(studentsList, translations);
      statusTimer.Enabled = true;
      saveTimer.Enabled = true;
    }
    
    private void MainForm5_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      statusTimer.Enabled = false;
      saveTimer.Enabled = false;
      SaveProgress();
      // The progress is saved first, since SaveProgress needs the session; reopening the form offers to resume it.
      if (session != null)
      {
        session.Dispose();
        session = null;
      }
    }
    
    /// <summary>
    /// Fires every 2000 ms while a session runs. Both start paths assign saveHandler before
    /// enabling this timer.
    /// </summary>
    private void saveTimer_Tick(object sender, System.EventArgs e)
    {
      saveHandler();
    }
    
    private void translationsButton_Click(object sender, System.EventArgs e)
    {
      LoginDialog dialog = new LoginDialog();
      dialog.ShowDialog();
      dialog.Dispose();
      // Clearing the flag forces a re-read after the dialog closes. Entries are merged into the
      // existing dictionary, so keys missing from the file keep their old values.
      translationsLoaded = false;
      LoadTranslations();
    }

    /// <summary>
    /// Releases the unmanaged resources used by the System.Windows.Forms.Control and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      messageLabel = new Label();
      okButton = new Button();
      statusTimer = new Timer(components);
      classBox = new ComboBox();
      groupBox = new GroupBox();
      translationsButton = new Button();
      translateAllCheckBox = new CheckBox();
      classLabel = new Label();
      saveTimer = new Timer(components);
      groupBox.SuspendLayout();
      SuspendLayout();
      messageLabel.BackColor = System.Drawing.Color.Transparent;
      messageLabel.Location = new System.Drawing.Point(12, 61);
      messageLabel.Name = "msg";
      messageLabel.Size = new System.Drawing.Size(343, 69);
      messageLabel.TabIndex = 6;
      messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      okButton.Location = new System.Drawing.Point(234, 59);
      okButton.Name = "okbtn";
      okButton.Size = new System.Drawing.Size(108, 28);
      okButton.TabIndex = 7;
      okButton.Text = "تنفيذ";
      okButton.UseVisualStyleBackColor = true;
      okButton.Click += new System.EventHandler(okButton_Click);
      statusTimer.Interval = 200;
      statusTimer.Tick += new System.EventHandler(statusTimer_Tick);
      classBox.DropDownStyle = ComboBoxStyle.DropDownList;
      classBox.FormattingEnabled = true;
      classBox.Location = new System.Drawing.Point(62, 26);
      classBox.Name = "classbox";
      classBox.Size = new System.Drawing.Size(280, 23);
      classBox.TabIndex = 8;
      groupBox.Controls.Add(translationsButton);
      groupBox.Controls.Add(translateAllCheckBox);
      groupBox.Controls.Add(classLabel);
      groupBox.Controls.Add(classBox);
      groupBox.Controls.Add(okButton);
      groupBox.Location = new System.Drawing.Point(12, 128);
      groupBox.Name = "group";
      groupBox.Size = new System.Drawing.Size(348, 131);
      groupBox.TabIndex = 9;
      groupBox.TabStop = false;
      translationsButton.Location = new System.Drawing.Point(58, 93);
      translationsButton.Name = "cch";
      translationsButton.Size = new System.Drawing.Size(284, 28);
      translationsButton.TabIndex = 3;
      translationsButton.Text = "قاموس ترجمة الأسماء";
      translationsButton.UseVisualStyleBackColor = true;
      translationsButton.Click += new System.EventHandler(translationsButton_Click);
      translateAllCheckBox.Location = new System.Drawing.Point(58, 59);
      translateAllCheckBox.Name = "transall";
      translateAllCheckBox.Size = new System.Drawing.Size(173, 28);
      translateAllCheckBox.TabIndex = 2;
      translateAllCheckBox.UseVisualStyleBackColor = true;
      classLabel.BackColor = System.Drawing.Color.Transparent;
      classLabel.Location = new System.Drawing.Point(6, 29);
      classLabel.Name = "classlable";
      classLabel.Size = new System.Drawing.Size(50, 17);
      classLabel.TabIndex = 2;
      classLabel.Text = "الصف:";
      classLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      saveTimer.Interval = 2000;
      saveTimer.Tick += new System.EventHandler(saveTimer_Tick);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(372, 271);
      Controls.Add(groupBox);
      Controls.Add(messageLabel);
      Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
      FormBorderStyle = FormBorderStyle.FixedSingle;
      MaximizeBox = false;
      MinimizeBox = false;
      this.Name = "Form1";
      RightToLeft = RightToLeft.Yes;
      StartPosition = FormStartPosition.CenterParent;
      FormClosing += new System.Windows.Forms.FormClosingEventHandler(MainForm5_FormClosing);
      Load += new System.EventHandler(MainForm5_Load);
      groupBox.ResumeLayout(false);
      ResumeLayout(false);
    }

    #endregion

    private Label messageLabel;
    private Button okButton;
    private Timer statusTimer;
    private ComboBox classBox;
    private GroupBox groupBox;
    private Timer saveTimer;
    private Label classLabel;
    private CheckBox translateAllCheckBox;
    private Button translationsButton;

    /// <summary>
    /// A parameterless callback; both start paths bind it to SaveProgress.
    /// </summary>
    private delegate void SaveHandler();
    
  }
}
