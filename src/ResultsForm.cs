/*
 * Exports the stored skill results of one period for the chosen classes, rooms, subjects or
 * students. On Start the choices are checked, LoadProgressRange sets the progress bar's maximum
 * from a count query, and the matching rows are queried, filtered in memory and serialized to an
 * export file before a background ExportJob is started. Two timers then poll. One mirrors the
 * job's status and, once the job finishes, acts on its error type: it ends with a message, starts
 * another job on what is left in the file, or, after success, writes a grouped failures report.
 * The other reads the shared export file to move the progress bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
//------------------------------
using Functions;
using MainContext;
//----------
using Devart.Data.SQLite;
using Microsoft.Reporting.WinForms;


namespace StudentRecords
{
    public sealed partial class ResultsForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Zero means no class filter: startButton_Click sets it to zero for all classes or several
        /// classes, and both LoadProgressRange and the export query treat zero as no filter.
        /// </summary>
        private int classId;
        private Dictionary<string, string> textMap;
        /// <summary>
        /// The running export, or null when none runs; it is disposed and set to null by
        /// exportTimer_Tick once it finishes, and by ResultsForm_FormClosing.
        /// </summary>
        private ExportJob exportJob;
        /// <summary>
        /// The period combo's selected index; index 0 is the prompt entry, so this equals the
        /// period number.
        /// </summary>
        private byte period;
        /// <summary>
        /// Set when the last class entry, added in ResultsForm_Load, is chosen; it makes
        /// startButton_Click filter by ClassSelectionForm.SelectedValues instead of one class.
        /// </summary>
        private bool multipleClasses;
        /// <summary>
        /// Zero means no room filter, in the same way as classId.
        /// </summary>
        private int room;
        private List<Functions.MainFunctions.Skillsresults> skillsResults;
        /// <summary>
        /// One formatter is shared by the export file writer, the progress reader and the failures
        /// report.
        /// </summary>
        private readonly BinaryFormatter formatter = new BinaryFormatter();
        /// <summary>
        /// Kept parallel to studentComboBox.Items, with an entry for the prompt at index 0, so
        /// studentIds[SelectedIndex] gives the chosen student's ID.
        /// </summary>
        private readonly List<int> studentIds = new List<int>();
        /// <summary>
        /// Created on each start; it carries the period and the failures option to the success
        /// branch of exportTimer_Tick, where SaveFailuresReport refills it.
        /// </summary>
        private Functions.MainFunctions.Results results;
        private SynchronizationContext UiSyncContext;
        private CancellationTokenSource cancellationSource;
        private Task workerTask;
        /// <summary>
        /// Latched from the job's NeedsRetry while polling, because the MktData branch reads it
        /// after the job is disposed; StartFollowUp clears it.
        /// </summary>
        private bool retryPending;
        private bool workerFailed;
        /// <summary>
        /// Passed to every ExportJob that StartFollowUp creates.
        /// </summary>
        private string userName;
        private string password;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox periodComboBox;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Timer exportTimer;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ComboBox classComboBox;
        private System.Windows.Forms.GroupBox optionsGroupBox;
        private System.Windows.Forms.ComboBox roomComboBox;
        private System.Windows.Forms.ComboBox subjectComboBox;
        private System.Windows.Forms.Timer progressTimer;
        private System.Windows.Forms.CheckBox allCheckBox;
        private System.Windows.Forms.ComboBox studentComboBox;
        private System.Windows.Forms.Label noteLabel;
        private System.Windows.Forms.Timer workerTimer;
        private System.Windows.Forms.CheckBox failuresFileCheckBox;
        private System.Windows.Forms.Label roomLabel;
        private System.Windows.Forms.Label periodLabel;
        private System.Windows.Forms.Label studentLabel;
        private System.Windows.Forms.Label subjectLabel;
        private System.Windows.Forms.Label classLabel;
        private System.Windows.Forms.ErrorProvider errorProvider;

        public ResultsForm()
        {
            InitializeComponent();
        }
        private static void RunCleanupCommand()
        {
            try
            {
                AppDatabase.Context.ExecuteCommand(StringTable.Resolve(73945), new object[Numbers.GetConstant(35349)]);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Counts the rows the export will cover at the same levels the form offers: all classes,
        /// one class, one room or one student, each with or without a subject. The count becomes
        /// the progress bar's maximum, and CheckProgress moves the bar toward it as rows leave the
        /// export file.
        /// </summary>
        private void LoadProgressRange()
        {
            int count;
            // classId is zero for both all classes and several classes, so only the period narrows
            // this count.
            if (classId == 0)
            {
                count = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(84096) + period, new object[Numbers.GetConstant(35501)]).FirstOrDefault();
            }
            else if (room == 0)
            {
                if (subjectComboBox.SelectedIndex <= Numbers.GetConstant(35505))
                {
                    count = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(84902) + classId + StringTable.Resolve(85738) + period, new object[Numbers.GetConstant(35529)]).FirstOrDefault();
                }
                else
                {
                    // The subject text passes through EscapeSql, which doubles single quotes
                    // before it is joined into the SQL.
                    count = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(84902) + classId + StringTable.Resolve(85795) + EscapeSql(subjectComboBox.SelectedItem) + StringTable.Resolve(85850) + period, new object[Numbers.GetConstant(35561)]).FirstOrDefault();
                }
            }
            else if (studentComboBox.SelectedIndex <= Numbers.GetConstant(35565))
            {
                if (subjectComboBox.SelectedIndex <= Numbers.GetConstant(35569))
                {
                    count = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(84902) + classId + StringTable.Resolve(67793) + room + StringTable.Resolve(85738) + period, new object[Numbers.GetConstant(35601)]).FirstOrDefault();
                }
                else
                {
                    count = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(84902) + classId + StringTable.Resolve(67793) + room + StringTable.Resolve(85795) + EscapeSql(subjectComboBox.SelectedItem) + StringTable.Resolve(85850) + period, new object[Numbers.GetConstant(35641)]).FirstOrDefault();
                }
            }
            else if (subjectComboBox.SelectedIndex <= Numbers.GetConstant(35645))
            {
                // studentIds and the combo items are filled together, so the selected index maps
                // straight to the student's ID.
                count = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(85909) + studentIds[studentComboBox.SelectedIndex] + StringTable.Resolve(85738) + period, new object[Numbers.GetConstant(35669)]).FirstOrDefault();
            }
            else
            {
                count = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(85909) + studentIds[studentComboBox.SelectedIndex] + StringTable.Resolve(85795) + EscapeSql(subjectComboBox.SelectedItem) + StringTable.Resolve(85850) + period, new object[Numbers.GetConstant(35701)]).FirstOrDefault();
            }
            // Maximum is set before Value, so the reset value is checked against the new range.
            progressBar.Maximum = count;
            progressBar.Value = Numbers.GetConstant(35705);
            statusLabel.Text = StringTable.Resolve(74488);
            // Lets the status text repaint before startButton_Click runs its blocking query.
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Runs on each exportTimer tick. While the job is unfinished it only copies the job's
        /// status text. Once the job finishes it disposes it and branches on ErrorTypes: some
        /// outcomes show a message and re-enable the options, and others start a fresh job on the
        /// rows still in the export file.
        /// </summary>
        private void exportTimer_Tick(object sender, System.EventArgs e)
        {
            if (exportJob == null)
            {
                exportTimer.Enabled = Numbers.GetConstant(36573) != 0;
                progressTimer.Enabled = Numbers.GetConstant(36577) != 0;
                return;
            }
            // Checked before the IsFinished test, so a retry request seen on any tick is
            // remembered.
            if (exportJob.NeedsRetry)
            {
                retryPending = Numbers.GetConstant(36581) != 0;
            }
            // Returning here means the outcome switch runs only once, on the first tick after the
            // job finishes.
            if (!exportJob.IsFinished)
            {
                statusLabel.Text = exportJob.Status;
                return;
            }
            exportTimer.Enabled = Numbers.GetConstant(36585) != 0;
            progressTimer.Enabled = Numbers.GetConstant(36589) != 0;
            switch (exportJob.ErrorTypes)
            {
                case Functions.MainFunctions.ErrorsTypes.Successful:
                    {
                        exportJob.Dispose(); exportJob = null;
                        if (results != null)
                            if (results.ExportTypeFailures)
                            {
                                // results.ExportTypeFailures comes from failuresFileCheckBox at
                                // start, so the report is written only when that box was ticked.
                                SaveFailuresReport();
                            }
                        // The deleted file has the same key as the export file written in
                        // startButton_Click and read by CheckProgress.
                        statusLabel.Text = StringTable.Resolve(78566); Functions.MainFunctions.TryToDeleteFile(StringTable.Resolve(8305)); optionsGroupBox.Enabled = Numbers.GetConstant(36593) != 0;
                        break;
                    }
                case Functions.MainFunctions.ErrorsTypes.SaveData:
                    {
                        exportJob.Dispose(); exportJob = null;
                        statusLabel.Text = Functions.MainFunctions.Labels[StringTable.Resolve(78631)];
                        optionsGroupBox.Enabled = Numbers.GetConstant(36597) != 0;
                        break;
                    }
                case Functions.MainFunctions.ErrorsTypes.SkillsYear:
                    {
                        exportJob.Dispose(); exportJob = null;
                        statusLabel.Text = StringTable.Resolve(78738);
                        optionsGroupBox.Enabled = Numbers.GetConstant(36601) != 0;
                        break;
                    }
                case Functions.MainFunctions.ErrorsTypes.MktData:
                    {
                        exportJob.Dispose(); exportJob = null;
                        // When the job asked for a retry, this outcome starts another job instead
                        // of ending with a message.
                        if (!retryPending)
                        {
                            statusLabel.Text = StringTable.Resolve(57397);
                            optionsGroupBox.Enabled = Numbers.GetConstant(36605) != 0;
                        }
                        else
                        {
                            StartFollowUp();
                        }
                        break;
                    }
                case Functions.MainFunctions.ErrorsTypes.NoTimetableOrSpecialIds:
                    {
                        exportJob.Dispose(); exportJob = null;
                        statusLabel.Text = StringTable.Resolve(57424);
                        optionsGroupBox.Enabled = Numbers.GetConstant(36609) != 0;
                        break;
                    }
                case Functions.MainFunctions.ErrorsTypes.NoSpecialIds:
                    {
                        exportJob.Dispose(); exportJob = null;
                        statusLabel.Text = StringTable.Resolve(31188);
                        optionsGroupBox.Enabled = Numbers.GetConstant(36613) != 0;
                        break;
                    }
                // Both outcomes show one message and then continue with a new job on the remaining
                // rows.
                case Functions.MainFunctions.ErrorsTypes.FollowUpDate:
                case Functions.MainFunctions.ErrorsTypes.FollowCountAndSkills:
                    {
                        exportJob.Dispose(); exportJob = null;
                        statusLabel.Text = StringTable.Resolve(57469); StartFollowUp();
                        break;
                    }
                // Any outcome not listed above starts another job without changing the status
                // text, so polling goes on until a listed outcome ends the run.
                default:
                    {
                        exportJob.Dispose(); exportJob = null;
                        StartFollowUp();
                        break;
                    }
            }
        }

        /// <summary>
        /// Groups a period's stored skill results into classes, then items, then student rows, and
        /// serializes the whole tree with BinaryFormatter to a file named after the period. Rows
        /// must come ordered by class and then item, because a new group is opened only when the
        /// class or item changes from the previous row.
        /// </summary>
        private void SaveFailuresReport()
        {
            if (results.Period == 0) return;
            byte period = results.Period;
            // The period is part of the file name, so each period keeps its own report.
            string filePath = StringTable.Resolve(61762) + period + StringTable.Resolve(61783);
            IEnumerable<Functions.Querys.ResultDetailRow> rows = AppDatabase.Context.ExecuteQuery<Functions.Querys.ResultDetailRow>(StringTable.Resolve(62844) + period + StringTable.Resolve(64036), new object[Numbers.GetConstant(36617)]);
            // Reset runs before grouping, because MainPos, ItemPos and Count are advanced from
            // their current values.
            results.Reset();
            foreach (Functions.Querys.ResultDetailRow row in rows)
            {
                string ClassName = row.ClassName;
                string ClassValue = row.ClassValue;
                string ItemName = row.ItemName;
                string ItemValue = row.ItemValue;
                string StudentName = row.StudentName;
                string StudentValue = row.StudentValue;
                string SkillName = row.SkillName;
                string SkillValue = row.SkillValue;
                string SkillNote = row.SkillNote;
                byte Result = (byte)row.Result;
                // The first row opens the first class group at MainPos.
                if (results.ResultsInClasses.Count == 0)
                {
                    results.ResultsInClasses.Add(new Functions.MainFunctions.ResultsInClass());
                    results.ResultsInClasses[results.MainPos].ClassName = ClassName;
                    results.ResultsInClasses[results.MainPos].ClassValue = ClassValue;
                }
                if (results.ResultsInClasses.Count != 0)
                {
                    // A class change is judged by ClassName alone. ItemPos moves back and MainPos
                    // moves on, so both point at the group added next. For example, rows (A,i1),
                    // (A,i2), (B,i1) give class A with items i1 and i2, then class B with i1.
                    if (ClassName != results.ResultsInClasses[results.MainPos].ClassName)
                    {
                        results.ItemPos = (short)Numbers.GetConstant(36621);
                        results.MainPos += (short)Numbers.GetConstant(36625);
                        results.ResultsInClasses.Add(new Functions.MainFunctions.ResultsInClass());
                        results.ResultsInClasses[results.MainPos].ClassName = ClassName;
                        results.ResultsInClasses[results.MainPos].ClassValue = ClassValue;
                    }
                }
                // The current class group is held in a local so the item steps below address it
                // directly.
                Functions.MainFunctions.ResultsInClass classResult = results.ResultsInClasses[results.MainPos];
                if (classResult.ItemResults.Count == 0)
                {
                    classResult.ItemResults.Add(new Functions.MainFunctions.ItemResult());
                    classResult.ItemResults[results.ItemPos].ItemName = ItemName;
                    classResult.ItemResults[results.ItemPos].ItemValue = ItemValue;
                }
                if (classResult.ItemResults.Count != 0)
                {
                    // A new item group is opened when the name or the value differs from the
                    // current item.
                    if (ItemName != classResult.ItemResults[results.ItemPos].ItemName || ItemValue != classResult.ItemResults[results.ItemPos].ItemValue)
                    {
                        results.ItemPos += (short)Numbers.GetConstant(36629);
                        classResult.ItemResults.Add(new Functions.MainFunctions.ItemResult());
                        classResult.ItemResults[results.ItemPos].ItemName = ItemName;
                        classResult.ItemResults[results.ItemPos].ItemValue = ItemValue;
                    }
                }
                // Each row becomes one student result under the current item, and Count tallies
                // rows across all groups.
                classResult.ItemResults[results.ItemPos].StudentResults.Add(new Functions.MainFunctions.StudentResult(StudentName, StudentValue, SkillName, SkillValue, SkillNote, Result));
                results.Count += Numbers.GetConstant(36633);
            }
            // The old report is deleted before the empty check, so a period with no rows is left
            // with no report file.
            Functions.MainFunctions.TryToDeleteFile(filePath);
            if (results.Count == 0) return;
            results.Sections = AppDatabase.Startup.ClassSections;
            results.Period = period; results.ExportTypeFailures = Numbers.GetConstant(36637) != 0;
            // If the file cannot be written, the stream is disposed, the error is swallowed and
            // that period has no report.
            FileStream writer = null; try
            {
                writer = File.Open(filePath, FileMode.Create);
                formatter.Serialize(writer, results); writer.Close();
            }
            catch
            {
                if (writer != null) writer.Dispose();
            }
        }
        /// <summary>
        /// Looks up the class ID from the selected text. The extra last entry, compared through the
        /// same string key that ResultsForm_Load appends, opens ClassSelectionForm modally, whose
        /// static SelectedValues startButton_Click reads later. Otherwise the prompt entry clears
        /// the room and subject lists, and a real class refills the rooms.
        /// </summary>
        private void classComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            classId = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            if ((string)classComboBox.SelectedItem == StringTable.Resolve(30570))
            {
                multipleClasses = Numbers.GetConstant(36645) != 0;
                roomComboBox.Enabled = Numbers.GetConstant(36649) != 0;
                subjectComboBox.Enabled = Numbers.GetConstant(36653) != 0;
                studentComboBox.Enabled = Numbers.GetConstant(36657) != 0;
                using (ClassSelectionForm dialog = new ClassSelectionForm(Numbers.GetConstant(36661) != 0))
                {
                    dialog.ShowDialog();
                }
            }
            else
            {
                multipleClasses = Numbers.GetConstant(36665) != 0;
                roomComboBox.Enabled = Numbers.GetConstant(36669) != 0;
                subjectComboBox.Enabled = Numbers.GetConstant(36673) != 0;
                studentComboBox.Enabled = Numbers.GetConstant(36677) != 0;
                if (classComboBox.SelectedIndex == 0)
                {
                    roomComboBox.Items.Clear();
                    subjectComboBox.Items.Clear();
                }
                else
                {
                    // Filling the room combo can change its selection, which refills the subjects
                    // and students through roomComboBox_SelectedIndexChanged.
                    AppDatabase.Startup.FillRoomCombo(roomComboBox, classId, StringTable.Resolve(15442));
                }
            }
        }
        /// <summary>
        /// Sets room from the selected item, or from a constant for the prompt entry, and then
        /// refills the subjects for the class and room.
        /// </summary>
        private void roomComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (roomComboBox.SelectedIndex > Numbers.GetConstant(36681))
                room = Convert.ToByte(roomComboBox.SelectedItem);
            else
                room = Numbers.GetConstant(36685);
            AppDatabase.Startup.FillSubjectCombo(subjectComboBox, classId, room, StringTable.Resolve(15442));
            // Students are listed only when their combo is enabled and a room is chosen.
            if (!studentComboBox.Enabled || room == 0) return;

            // The query is deferred and runs in the foreach; ordering by name keeps the combo and
            // studentIds in the same order.
            var studentRows = from x in AppDatabase.Context.StudentsInfos
                              where (x.Class == classId) && (x.Room == room)
                              orderby x.StudentName
                              select new { studentShowName = x.StudentName, studentID = x.ID };

            // Both lists are cleared and refilled together, and the prompt gets a placeholder ID
            // so the indexes stay aligned.
            studentIds.Clear();
            studentComboBox.Items.Clear();
            studentComboBox.Items.Add(StringTable.Resolve(15442));
            studentIds.Add(Numbers.GetConstant(36737));
            foreach (var item in studentRows)
            {
                studentComboBox.Items.Add(item.studentShowName);
                studentIds.Add(item.studentID);
            }
            studentComboBox.SelectedIndex = Numbers.GetConstant(36741);
        }
        private void progressTimer_Tick(object sender, System.EventArgs e)
        {
            CheckProgress();
        }
        private void allCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            classComboBox.Enabled = (allCheckBox.Checked ? 1 : 0) == Numbers.GetConstant(36745);
            roomComboBox.Enabled = (allCheckBox.Checked ? 1 : 0) == Numbers.GetConstant(36749);
            subjectComboBox.Enabled = (allCheckBox.Checked ? 1 : 0) == Numbers.GetConstant(36753);
            studentComboBox.Enabled = (allCheckBox.Checked ? 1 : 0) == Numbers.GetConstant(36757);
        }
      
        private void workerTimer_Tick(object sender, System.EventArgs e)
        {
            if (workerTask == null)
            {
                workerTimer.Enabled = Numbers.GetConstant(36761) != 0;
                return;
            }
            if (!workerTask.IsCompleted) return;
            workerTimer.Enabled = Numbers.GetConstant(36765) != 0;
            if (!workerFailed)
            {
                statusLabel.Text = System.String.Empty;
                optionsGroupBox.Enabled = Numbers.GetConstant(36769) != 0;
            }
            else
            {
                statusLabel.Text = StringTable.Resolve(74354);
                statusLabel.ForeColor = System.Drawing.Color.Red;
            }
        }
      

        /// <summary>
        /// The timers and errorProvider are created inside components, so they are disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer 
        /// <summary>
        /// Also wires the Click, SelectedIndexChanged, Tick, Load and FormClosing handlers defined
        /// in this class.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            periodComboBox = new System.Windows.Forms.ComboBox();
            startButton = new System.Windows.Forms.Button();
            statusLabel = new System.Windows.Forms.Label();
            exportTimer = new System.Windows.Forms.Timer(components);
            progressBar = new System.Windows.Forms.ProgressBar();
            classComboBox = new System.Windows.Forms.ComboBox();
            optionsGroupBox = new System.Windows.Forms.GroupBox();
            classLabel = new System.Windows.Forms.Label();
            subjectLabel = new System.Windows.Forms.Label();
            studentLabel = new System.Windows.Forms.Label();
            periodLabel = new System.Windows.Forms.Label();
            roomLabel = new System.Windows.Forms.Label();
            failuresFileCheckBox = new System.Windows.Forms.CheckBox();
            studentComboBox = new System.Windows.Forms.ComboBox();
            allCheckBox = new System.Windows.Forms.CheckBox();
            subjectComboBox = new System.Windows.Forms.ComboBox();
            roomComboBox = new System.Windows.Forms.ComboBox();
            progressTimer = new System.Windows.Forms.Timer(components);
            noteLabel = new System.Windows.Forms.Label();
            workerTimer = new System.Windows.Forms.Timer(components);
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            optionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            this.SuspendLayout();
            // 
            // periodComboBox
            // 
            periodComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(36773);
            periodComboBox.FormattingEnabled = Numbers.GetConstant(36777) != 0;
            periodComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(36781), Numbers.GetConstant(36785));
            periodComboBox.Name = StringTable.Resolve(20610);
            periodComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(36789), Numbers.GetConstant(36793));
            periodComboBox.TabIndex = Numbers.GetConstant(36797);
            // 
            // startButton
            // 
            startButton.Location = new System.Drawing.Point(Numbers.GetConstant(36801), Numbers.GetConstant(36805));
            startButton.Name = StringTable.Resolve(14781);
            startButton.Size = new System.Drawing.Size(Numbers.GetConstant(36809), Numbers.GetConstant(36813));
            startButton.TabIndex = Numbers.GetConstant(36817);
            startButton.Text = StringTable.Resolve(78917);
            startButton.UseVisualStyleBackColor = Numbers.GetConstant(36821) != 0;
            startButton.Click += new System.EventHandler(startButton_Click);
            // 
            // statusLabel
            // 
            statusLabel.Location = new System.Drawing.Point(Numbers.GetConstant(36825), Numbers.GetConstant(36829));
            statusLabel.Name = StringTable.Resolve(14574);
            statusLabel.Size = new System.Drawing.Size(Numbers.GetConstant(36833), Numbers.GetConstant(36837));
            statusLabel.TabIndex = Numbers.GetConstant(36841);
            statusLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(36845);
            // 
            // exportTimer
            // 
            exportTimer.Interval = Numbers.GetConstant(36849);
            exportTimer.Tick += new System.EventHandler(exportTimer_Tick);
            // 
            // progressBar
            // 
            progressBar.Location = new System.Drawing.Point(Numbers.GetConstant(36853), Numbers.GetConstant(36857));
            progressBar.Name = StringTable.Resolve(43180);
            progressBar.Size = new System.Drawing.Size(Numbers.GetConstant(36861), Numbers.GetConstant(36865));
            progressBar.TabIndex = Numbers.GetConstant(36869);
            progressBar.Visible = Numbers.GetConstant(36873) != 0;
            // 
            // classComboBox
            // 
            classComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(36877);
            classComboBox.FormattingEnabled = Numbers.GetConstant(36881) != 0;
            classComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(36885), Numbers.GetConstant(36889));
            classComboBox.Name = StringTable.Resolve(20743);
            classComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(36893), Numbers.GetConstant(36897));
            classComboBox.TabIndex = Numbers.GetConstant(36901);
            classComboBox.SelectedIndexChanged += new System.EventHandler(classComboBox_SelectedIndexChanged);
            // 
            // optionsGroupBox
            // 
            optionsGroupBox.Controls.Add(classLabel);
            optionsGroupBox.Controls.Add(subjectLabel);
            optionsGroupBox.Controls.Add(studentLabel);
            optionsGroupBox.Controls.Add(periodLabel);
            optionsGroupBox.Controls.Add(roomLabel);
            optionsGroupBox.Controls.Add(failuresFileCheckBox);
            optionsGroupBox.Controls.Add(studentComboBox);
            optionsGroupBox.Controls.Add(allCheckBox);
            optionsGroupBox.Controls.Add(subjectComboBox);
            optionsGroupBox.Controls.Add(roomComboBox);
            optionsGroupBox.Controls.Add(classComboBox);
            optionsGroupBox.Controls.Add(startButton);
            optionsGroupBox.Controls.Add(periodComboBox);
            optionsGroupBox.Location = new System.Drawing.Point(Numbers.GetConstant(36905), Numbers.GetConstant(36909));
            optionsGroupBox.Name = StringTable.Resolve(14351);
            optionsGroupBox.Size = new System.Drawing.Size(Numbers.GetConstant(36913), Numbers.GetConstant(36917));
            optionsGroupBox.TabIndex = Numbers.GetConstant(36921);
            optionsGroupBox.TabStop = Numbers.GetConstant(36925) != 0;
            // 
            // classLabel
            // 
            classLabel.BackColor = System.Drawing.Color.Transparent;
            classLabel.Location = new System.Drawing.Point(Numbers.GetConstant(36929), Numbers.GetConstant(36933));
            classLabel.Name = StringTable.Resolve(32509);
            classLabel.Size = new System.Drawing.Size(Numbers.GetConstant(36937), Numbers.GetConstant(36941));
            classLabel.TabIndex = Numbers.GetConstant(36945);
            classLabel.Text = StringTable.Resolve(37555);
            classLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(36949);
            // 
            // subjectLabel
            // 
            subjectLabel.BackColor = System.Drawing.Color.Transparent;
            subjectLabel.Location = new System.Drawing.Point(Numbers.GetConstant(36953), Numbers.GetConstant(36957));
            subjectLabel.Name = StringTable.Resolve(32483);
            subjectLabel.Size = new System.Drawing.Size(Numbers.GetConstant(36961), Numbers.GetConstant(36965));
            subjectLabel.TabIndex = Numbers.GetConstant(36969);
            subjectLabel.Text = StringTable.Resolve(37605);
            subjectLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(36973);
            // 
            // studentLabel
            // 
            studentLabel.BackColor = System.Drawing.Color.Transparent;
            studentLabel.Location = new System.Drawing.Point(Numbers.GetConstant(36977), Numbers.GetConstant(36981));
            studentLabel.Name = StringTable.Resolve(32496);
            studentLabel.Size = new System.Drawing.Size(Numbers.GetConstant(36985), Numbers.GetConstant(36989));
            studentLabel.TabIndex = Numbers.GetConstant(36993);
            studentLabel.Text = StringTable.Resolve(37630);
            studentLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(36997);
            // 
            // periodLabel
            // 
            periodLabel.BackColor = System.Drawing.Color.Transparent;
            periodLabel.Location = new System.Drawing.Point(Numbers.GetConstant(37001), Numbers.GetConstant(37005));
            periodLabel.Name = StringTable.Resolve(14665);
            periodLabel.Size = new System.Drawing.Size(Numbers.GetConstant(37009), Numbers.GetConstant(37013));
            periodLabel.TabIndex = Numbers.GetConstant(37017);
            periodLabel.Text = StringTable.Resolve(37653);
            periodLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(37021);
            // 
            // roomLabel
            // 
            roomLabel.BackColor = System.Drawing.Color.Transparent;
            roomLabel.Location = new System.Drawing.Point(Numbers.GetConstant(37025), Numbers.GetConstant(37029));
            roomLabel.Name = StringTable.Resolve(14705);
            roomLabel.Size = new System.Drawing.Size(Numbers.GetConstant(37033), Numbers.GetConstant(37037));
            roomLabel.TabIndex = Numbers.GetConstant(37041);
            roomLabel.Text = StringTable.Resolve(37580);
            roomLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(37045);
            // 
            // failuresFileCheckBox
            // 
            failuresFileCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(37049), Numbers.GetConstant(37053));
            failuresFileCheckBox.Name = StringTable.Resolve(14813);
            failuresFileCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(37057), Numbers.GetConstant(37061));
            failuresFileCheckBox.TabIndex = Numbers.GetConstant(37065);
            failuresFileCheckBox.Text = StringTable.Resolve(78971);
            failuresFileCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(37069) != 0;
            // 
            // studentComboBox
            // 
            studentComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(37073);
            studentComboBox.FormattingEnabled = Numbers.GetConstant(37077) != 0;
            studentComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(37081), Numbers.GetConstant(37085));
            studentComboBox.Name = StringTable.Resolve(20800);
            studentComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(37089), Numbers.GetConstant(37093));
            studentComboBox.TabIndex = Numbers.GetConstant(37097);
            // 
            // allCheckBox
            // 
            allCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(37101), Numbers.GetConstant(37105));
            allCheckBox.Name = StringTable.Resolve(14587);
            allCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(37109), Numbers.GetConstant(37113));
            allCheckBox.TabIndex = Numbers.GetConstant(37117);
            allCheckBox.Text = StringTable.Resolve(93461);
            allCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(37121) != 0;
            allCheckBox.CheckedChanged += new System.EventHandler(allCheckBox_CheckedChanged);
            // 
            // subjectComboBox
            // 
            subjectComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(37125);
            subjectComboBox.FormattingEnabled = Numbers.GetConstant(37129) != 0;
            subjectComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(37133), Numbers.GetConstant(37137));
            subjectComboBox.Name = StringTable.Resolve(20781);
            subjectComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(37141), Numbers.GetConstant(37145));
            subjectComboBox.TabIndex = Numbers.GetConstant(37149);
            // 
            // roomComboBox
            // 
            roomComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)Numbers.GetConstant(37153);
            roomComboBox.FormattingEnabled = Numbers.GetConstant(37157) != 0;
            roomComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(37161), Numbers.GetConstant(37165));
            roomComboBox.Name = StringTable.Resolve(20762);
            roomComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(37169), Numbers.GetConstant(37173));
            roomComboBox.TabIndex = Numbers.GetConstant(37177);
            roomComboBox.SelectedIndexChanged += new System.EventHandler(roomComboBox_SelectedIndexChanged);
            // 
            // progressTimer
            // 
            progressTimer.Interval = Numbers.GetConstant(37181);
            progressTimer.Tick += new System.EventHandler(progressTimer_Tick);
            // 
            // noteLabel
            // 
            noteLabel.ForeColor = System.Drawing.Color.DarkRed;
            noteLabel.Location = new System.Drawing.Point(Numbers.GetConstant(37185), Numbers.GetConstant(37189));
            noteLabel.Name = StringTable.Resolve(15353);
            noteLabel.Size = new System.Drawing.Size(Numbers.GetConstant(37193), Numbers.GetConstant(37197));
            noteLabel.TabIndex = Numbers.GetConstant(37201);
            noteLabel.TextAlign = (System.Drawing.ContentAlignment)Numbers.GetConstant(37205);
            // 
            // workerTimer
            // 
            workerTimer.Interval = Numbers.GetConstant(37209);
            workerTimer.Tick += new System.EventHandler(workerTimer_Tick);
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // ResultsForm
            // 
            this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)Numbers.GetConstant(37213);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(Numbers.GetConstant(37217), Numbers.GetConstant(37221));
            this.Controls.Add(optionsGroupBox);
            this.Controls.Add(progressBar);
            this.Controls.Add(statusLabel);
            this.Controls.Add(noteLabel);
            this.Font = new System.Drawing.Font(StringTable.Resolve(9686), Numbers.GetFloatConstant(37225), (System.Drawing.FontStyle)Numbers.GetConstant(37229), (System.Drawing.GraphicsUnit)Numbers.GetConstant(37233), (byte)Numbers.GetConstant(37237));
            this.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)Numbers.GetConstant(37241);
            this.MaximizeBox = Numbers.GetConstant(37245) != 0;
            this.MinimizeBox = Numbers.GetConstant(37249) != 0;
            this.Name = StringTable.Resolve(93544);
            this.RightToLeft = (System.Windows.Forms.RightToLeft)Numbers.GetConstant(37253);
            this.StartPosition = (System.Windows.Forms.FormStartPosition)Numbers.GetConstant(37257);
            this.Text = StringTable.Resolve(93555);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(ResultsForm_FormClosing);
            this.Load += new System.EventHandler(ResultsForm_Load);
            optionsGroupBox.ResumeLayout(Numbers.GetConstant(37261) != 0);
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            this.ResumeLayout(Numbers.GetConstant(37265) != 0);
        }
        #endregion

        /// <summary>
        /// The in-memory filter on the export query: only rows it accepts go into the export file
        /// and into the count shown in noteLabel.
        /// </summary>
        private static bool IsQualifyingResult(Functions.MainFunctions.Skillsresults item)
        {
            if (item.Result != Numbers.GetConstant(37269))
            {
                return item.Result == Numbers.GetConstant(37273);
            }
            return Numbers.GetConstant(37277) != 0;
        }
        /// <summary>
        /// Counts the exported rows reported in noteLabel as not mastered.
        /// </summary>
        private static bool IsBelowPassMark(Functions.MainFunctions.Skillsresults member)
        {
            return member.Result < Numbers.GetConstant(37281);
        }
        /// <summary>
        /// Convert.ToString gives an empty string for null; quotes are doubled, so a'b becomes
        /// a''b.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Checks the choices, gathers the entered results of the chosen period and classes into
        /// the export file and starts their export; the failures report follows a successful one
        /// when the option is ticked.
        /// </summary>
        private void startButton_Click(object sender, EventArgs e)
        {
            // Clears marks from an earlier attempt, so only the current problem is flagged.
            errorProvider.Clear();
            // Index 0 is the prompt, so a real period must be chosen.
            if (periodComboBox.SelectedIndex < 1)
            {
                errorProvider.SetError(periodComboBox, "اختر الفترة.");
                return;
            }
            // A class is needed unless all classes or several classes are selected.
            if (!allCheckBox.Checked && !multipleClasses && classComboBox.SelectedIndex < 1)
            {
                errorProvider.SetError(classComboBox, "اختر الصف أو صدّر كل الصفوف.");
                return;
            }
            period = (byte)periodComboBox.SelectedIndex;
            // Must come before LoadProgressRange, which branches on classId.
            if (allCheckBox.Checked || multipleClasses) classId = 0;
            // The options stay disabled until an outcome in exportTimer_Tick enables them again.
            optionsGroupBox.Enabled = false;
            statusLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            LoadProgressRange();
            // A student filter applies only with one class and one room chosen; the prompt at
            // index 0 gives zero, which means no filter.
            int studentId = classId != 0 && room != 0 && studentComboBox.SelectedIndex > 0 ? studentIds[studentComboBox.SelectedIndex] : 0;
            string subject = classId != 0 && subjectComboBox.SelectedIndex > 0 ? (string)subjectComboBox.SelectedItem : "";
            // The class values are wrapped in commas so instr matches whole values only. For
            // example, ",7,9," contains ",9," but ",10,12," does not contain ",1,".
            string classes = multipleClasses && ClassSelectionForm.SelectedValues != null ? "," + string.Join(",", ClassSelectionForm.SelectedValues) + "," : "";
            // Each placeholder turns its filter off with zero or an empty string, and the room is
            // forced to zero when all or several classes are chosen.
            skillsResults = AppDatabase.Context.ExecuteQuery<Functions.MainFunctions.Skillsresults>(
                "select S.StudentValue, K.SkillValue, R.Result, R.Period from T070 R join T001 S on S.ID = R.StudentID join T010 K on K.ID = R.SkillID " +
                "join T008 I on I.ID = K.ItemID join T004 C on C.ClassID = S.Class where R.Period = {0} and ({1} = 0 or S.Class = {1}) and ({2} = 0 or S.Room = {2}) " +
                "and ({3} = '' or I.ItemName = {3}) and ({4} = 0 or S.ID = {4}) and ({5} = '' or instr({5}, ',' || C.ClassValue || ',') > 0)",
                (int)period, classId, allCheckBox.Checked || multipleClasses ? 0 : room, subject, studentId, classes).Where(IsQualifyingResult).ToList();
            // With nothing to export, the options are enabled again and no file or job is created.
            if (skillsResults.Count == 0)
            {
                statusLabel.Text = "لا توجد نتائج مرصودة لهذا الاختيار.";
                optionsGroupBox.Enabled = true;
                return;
            }
            noteLabel.Text = "منها " + skillsResults.Count(IsBelowPassMark) + " نتيجة غير متقنة.";
            results = new Functions.MainFunctions.Results { Period = period, ExportTypeFailures = failuresFileCheckBox.Checked };
            // File.Create replaces any earlier export file, and the stream is closed before
            // StartFollowUp lets the job use the file.
            using (FileStream stream = File.Create(StringTable.Resolve(8305)))
            {
                formatter.Serialize(stream, skillsResults);
            }
            StartFollowUp();
        }

        /// <summary>
        /// The window stays open while the export runs and the main window forgets the sign-in
        /// right after showing it, so the sign-in is kept here.
        /// </summary>
        private void ResultsForm_Load(object sender, EventArgs e)
        {
            userName = AppDatabase.ConnectionConfig.UserName;
            password = AppDatabase.ConnectionConfig.Password;
            // The prompt comes first, so each period's index equals its number.
            periodComboBox.Items.AddRange(new object[] { "-- اختر --", "الفترة الأولى", "الفترة الثانية", "الفترة الثالثة", "الفترة الرابعة" });
            periodComboBox.SelectedIndex = 0;
            AppDatabase.Startup.FillClassCombo(classComboBox, "-- اختر --");
            // The entry for several classes is appended after the real classes, which
            // FillClassCombo adds.
            classComboBox.Items.Add(StringTable.Resolve(30570));
        }

        private void ResultsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timers are stopped before the job is disposed, so no tick can reach a disposed
            // job.
            exportTimer.Enabled = false;
            progressTimer.Enabled = false;
            if (exportJob != null)
            {
                exportJob.Dispose();
                exportJob = null;
            }
        }

        /// <summary>Starts a new export job on what is left in the export file.</summary>
        private void StartFollowUp()
        {
            // Cleared before the new job exists, so a retry request from the finished job cannot
            // carry over.
            retryPending = false;
            exportJob = new ExportJob(userName, password, AppDatabase.AppSettings.Value, Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool].Navigate);
            exportJob.RunInBackground();
            // The bar keeps the maximum set by LoadProgressRange, and both timers begin polling
            // the new job.
            progressBar.Visible = true;
            exportTimer.Enabled = true;
            progressTimer.Enabled = true;
        }

        /// <summary>The results that have left the export file are done.</summary>
        private void CheckProgress()
        {
            try
            {
                // FileShare.ReadWrite allows reading while the job holds the file open for
                // writing.
                using (FileStream stream = File.Open(StringTable.Resolve(8305), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    int left = ((List<Functions.MainFunctions.Skillsresults>)formatter.Deserialize(stream)).Count;
                    // Done equals Maximum minus the rows left, clamped to the bar's range. For
                    // example, a maximum of 120 with 30 left gives 90, and 130 left gives 0.
                    progressBar.Value = Math.Max(0, Math.Min(progressBar.Maximum, progressBar.Maximum - left));
                }
            }
            catch
            {
                // The job is rewriting the file, or has finished with it.
            }
        }
    }
}
