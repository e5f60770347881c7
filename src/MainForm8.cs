/*
 * Exports one period's passed skill results to a binary file and lists the periods that already
 * have one. On load the form selects the first period entry and scans the data folder, showing a
 * saved period for each export file found. The create button checks the chosen period, asks before
 * overwriting, and reads the database rows with Result 1 in class and item order. It groups those
 * rows into a class, item and student tree held in the shared _results field, then serializes it
 * to a numbered .cz file. After a successful write it refreshes the saved list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Functions;
using AutomateSystem;

namespace StudentRecords
{
    /// <summary>
    /// Holds the period selector, progress bar and saved-periods list that the export handler reads
    /// and updates.
    /// </summary>
    public sealed class MainForm8 : Form
    {
        /// <summary>
        /// Designer container that Dispose releases.
        /// </summary>
        private IContainer components;
        private Button createFileButton;
        private ComboBox periodComboBox;
        private ProgressBar progressBar;
        private GroupBox groupBox;
        private ListBox savedPeriodsListBox;
        private Label savedPeriodsLabel;

        public MainForm8()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One results tree reused by every export click, so each click must reset it before adding
        /// rows.
        /// </summary>
        private readonly MainFunctions.Results _results = new MainFunctions.Results();
        /// <summary>
        /// Writes the whole _results object graph to the export file in one call.
        /// </summary>
        private readonly BinaryFormatter _binaryFormatter = new BinaryFormatter();

        /// <summary>
        /// Rebuilds the saved-periods list from the export files on disk.
        /// </summary>
        private void ShowSavedPeriods()
        {
            // Any file whose path contains "All" is dropped here, so it never maps to a period.
            var files = System.IO.Directory.GetFiles("Data/Result Follow Up Student Skills", "*.cz").ToList();
            files.RemoveAll(c => c.Contains("All"));
            savedPeriodsListBox.Items.Clear();
            foreach (var file in files)
            {
                // File suffixes 1 to 4 map to combo entries 1 to 4. For example,
                // ResultFollowUpStudentSkills_3.cz shows the text of entry 3. Entry 0 is never
                // listed.
                if (file.Contains("ResultFollowUpStudentSkills_1.cz"))
                    savedPeriodsListBox.Items.Add(periodComboBox.Items[1]);
                if (file.Contains("ResultFollowUpStudentSkills_2.cz"))
                    savedPeriodsListBox.Items.Add(periodComboBox.Items[2]);
                if (file.Contains("ResultFollowUpStudentSkills_3.cz"))
                    savedPeriodsListBox.Items.Add(periodComboBox.Items[3]);
                if (file.Contains("ResultFollowUpStudentSkills_4.cz"))
                    savedPeriodsListBox.Items.Add(periodComboBox.Items[4]);
            }
        }

        /// <summary>
        /// Index 0 must be selected before the first click, because the handler ignores that index.
        /// </summary>
        private void MainForm8Load(object sender, EventArgs e)
        {
            periodComboBox.SelectedIndex = 0;
            ShowSavedPeriods();
        }

        /// <summary>
        /// Checks the chosen period, then builds the grouped results and writes them to that
        /// period's file.
        /// </summary>
        private void CreateFileButtonClick(object sender, EventArgs e)
        {
            // Index 0 stops the export, so the period cast below is always 1 to 4.
            if (periodComboBox.SelectedIndex == 0) return;
            var period = (byte)periodComboBox.SelectedIndex;
            // Refuses the export when the number of Result 1 rows for the period is above a
            // configured limit.
            if (AppDatabase.Context.SkillsResults.Count(c => c.Result == 1 && c.Period == period) > Numbers.GetConstant(26565))
            {
                AppDatabase.Startup.ShowError(Warnings.LongResult);
                return;
            }
            // Stops when the period has no rows with Result 0 or 1. A period that has only Result
            // 0 rows gets past this check, but the later query keeps only Result 1 rows, so it
            // returns none.
            if (AppDatabase.Context.SkillsResults.Count(c => (c.Result == 0 || c.Result == 1) && c.Period == period) == 0)
            {
                AppDatabase.Startup.ShowError(Warnings.NoResult);
                return;
            }
            // The period number becomes the file suffix. Period 2 gives
            // ResultFollowUpStudentSkills_2.cz, the same name ShowSavedPeriods looks for.
            var path = "Data/Result Follow Up Student Skills/ResultFollowUpStudentSkills_" + period + ".cz";
            if (File.Exists(path))
            {
                // No is the default button, and answering No returns before any query runs.
                if (MessageBox.Show(Warnings.ReplaceFileYesNo, AppDatabase.Startup.WindowTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No) return;
            }
            // Gets the largest number of Result 1 students in any one class, subject and item
            // group. For groups of 5, 12 and 7 the value is 12. MAX over no groups returns null,
            // which becomes 0.
            var count = AppDatabase.Context.ExecuteQuery<int?>("SELECT MAX(Students) " +
                                                              "FROM " +
                                                              "(SELECT COUNT (rfs.Student) AS Students " +
                                                              "FROM ResultFollowupStudentSkills AS rfs " +
                                                              "WHERE(rfs.Result = 1) AND (rfs.Period = {0}) " +
                                                              "GROUP BY rfs.Class, rfs.Subject, rfs.Item) AS A", period).FirstOrDefault() ?? 0;
            // The row loop visits every row of all groups, not just the largest one, so the bar
            // can reach Maximum early. The guard inside the loop stops it from going past that
            // value.
            progressBar.Maximum = count;
            progressBar.Value = 0;

            // The ORDER BY keeps each class and each subject's rows together, which the grouping
            // loop depends on. The student name joins three name parts with single spaces.
            var rows = AppDatabase.Context.ExecuteQuery<Functions.Querys.ResultDetailRow>("SELECT " +
                                                                      "  CL.Name AS ClassName" +
                                                                      ", CL.Value AS ClassValue" +
                                                                      ", SB.Name AS ItemName" +
                                                                      ", SB.Value AS ItemValue" +
                                                                      ", ST.FirstName || ' ' || ST.MidName || ' ' || ST.LastName AS StudentName" +
                                                                      ", ST.Value AS StudentValue" +
                                                                      ", IT.Name AS SkillName" +
                                                                      ", IT.Value AS SkillValue" +
                                                                      ", IT.Note AS SkillNote" +
                                                                      ", rfss.Result " +
                                                                      "FROM ResultFollowupStudentSkills AS rfss " +
                                                                      "INNER JOIN ItemSkills AS IT ON(IT.Subject = rfss.Subject) AND(IT.Id = rfss.Skill) " +
                                                                      "INNER JOIN Students AS ST ON rfss.Student = ST.Value " +
                                                                      "INNER JOIN Classes AS CL ON rfss.Class = CL.Value " +
                                                                      "INNER JOIN Subjects AS SB ON(SB.Class = CL.Value) AND(rfss.Subject = SB.Value) " +
                                                                      "WHERE(rfss.Result = 1) AND(rfss.Period = {0}) " +
                                                                      "ORDER BY CL.FzParent, CL.Fz, SB.FzParent, SB.Fz, rfss.Subject, rfss.Skill", period);

            // Disabled while the loop runs, because DoEvents handles input between rows.
            createFileButton.Enabled = false;
            _results.Reset();
            foreach (var rs in rows)
            {
                if (progressBar.Value < progressBar.Maximum)
                    progressBar.Value += 1;
                // Lets the form repaint and show progress during a long export.
                Application.DoEvents();

                var className = rs.ClassName;
                var classValue = rs.ClassValue;
                var itemName = rs.ItemName;
                var itemValue = rs.ItemValue;
                var studentName = rs.StudentName;
                var studentValue = rs.StudentValue;
                var skillName = rs.SkillName;
                var skillValue = rs.SkillValue;
                var skillNote = rs.SkillNote;
                var result = (byte)rs.Result;

                // The first row creates the first class group at MainPos.
                if (_results.ResultsInClasses.Count == 0)
                {
                    _results.ResultsInClasses.Add(new MainFunctions.ResultsInClass());
                    _results.ResultsInClasses[_results.MainPos].ClassName = className;
                    _results.ResultsInClasses[_results.MainPos].ClassValue = classValue;
                }
                if (_results.ResultsInClasses.Count != 0)
                {
                    // A class change is detected by name only. It appends a new group, moves
                    // MainPos forward and sets ItemPos back to 0. Rows for classes A, A, B give
                    // MainPos 0, 0, 1. A class name that shows up again later would start a second
                    // group.
                    if (className != _results.ResultsInClasses[_results.MainPos].ClassName)
                    {
                        _results.ItemPos = 0;
                        _results.MainPos += 1;
                        _results.ResultsInClasses.Add(new MainFunctions.ResultsInClass());
                        _results.ResultsInClasses[_results.MainPos].ClassName = className;
                        _results.ResultsInClasses[_results.MainPos].ClassValue = classValue;
                    }
                }

                // A new class starts with an empty item list, so its first row creates item 0.
                if (_results.ResultsInClasses[_results.MainPos].ItemResults.Count == 0)
                {
                    _results.ResultsInClasses[_results.MainPos].ItemResults.Add(new MainFunctions.ItemResult());
                    _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemName = itemName;
                    _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemValue = itemValue;
                }
                if (_results.ResultsInClasses[_results.MainPos].ItemResults.Count != 0)
                {
                    // A change in either item name or item value starts a new item group under the
                    // current class.
                    if (itemName != _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemName ||
                        itemValue != _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemValue)
                    {
                        _results.ItemPos += 1;
                        _results.ResultsInClasses[_results.MainPos].ItemResults.Add(new MainFunctions.ItemResult());
                        _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemName = itemName;
                        _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].ItemValue = itemValue;
                    }
                }

                // Each row becomes one StudentResult under the current class and item. Count ends
                // up equal to the number of rows.
                _results.ResultsInClasses[_results.MainPos].ItemResults[_results.ItemPos].StudentResults.Add(new MainFunctions.StudentResult(studentName, studentValue, skillName, skillValue, skillNote, result));
                _results.Count += 1;
            }
            // These header values are set after the loop and are saved in the same file.
            _results.Sections = AppDatabase.Startup.ClassSections;
            _results.Period = period;
            // The flag is true when the configured constant is nonzero.
            _results.ExportTypeFailures = Numbers.GetConstant(26637) != 0;

            FileStream file = null;
            try
            {
                // FileMode.Create overwrites an existing export, which the user confirmed above.
                file = File.Open(path, FileMode.Create);
                _binaryFormatter.Serialize(file, _results);
                file.Close();
                // Refreshes the list so the newly written period appears.
                ShowSavedPeriods();
                AppDatabase.Startup.ShowSuccess();
            }
            catch
            {
                // Any error while opening or serializing closes the stream and reports a failed
                // file.
                if (file != null) file.Dispose();
                AppDatabase.Startup.ShowError(Warnings.DefectFile);
            }
            // Runs on both the success path and the failure path.
            createFileButton.Enabled = true;
        }

        /// <summary>
        /// Releases the designer components and then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. Names, texts, positions, sizes and styles come from
        /// StringTable and Numbers lookups. The period combo gets five entries: index 0 is refused
        /// by the handler, and 1 to 4 match the file suffixes.
        /// </summary>
        private void InitializeComponent()
        {
            createFileButton = new Button();
            periodComboBox = new ComboBox();
            progressBar = new ProgressBar();
            groupBox = new GroupBox();
            savedPeriodsLabel = new Label();
            savedPeriodsListBox = new ListBox();
            groupBox.SuspendLayout();
            SuspendLayout();
            // 
            // createFileButton
            // 
            createFileButton.Location = new Point(Numbers.GetConstant(26645), Numbers.GetConstant(26649));
            createFileButton.Name = StringTable.Resolve(14781);
            createFileButton.Size = new Size(Numbers.GetConstant(26653), Numbers.GetConstant(26657));
            createFileButton.TabIndex = Numbers.GetConstant(26661);
            createFileButton.Text = StringTable.Resolve(64331);
            createFileButton.UseVisualStyleBackColor = true;
            createFileButton.Click += CreateFileButtonClick;
            // 
            // periodComboBox
            // 
            periodComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            periodComboBox.FormattingEnabled = true;
            periodComboBox.Items.AddRange(new object[]
            {
                StringTable.Resolve(22329),
                StringTable.Resolve(20629),
                StringTable.Resolve(20656),
                StringTable.Resolve(20685),
                StringTable.Resolve(20714)
            });
            periodComboBox.Location = new Point(Numbers.GetConstant(26701), Numbers.GetConstant(26705));
            periodComboBox.Name = StringTable.Resolve(20610);
            periodComboBox.Size = new Size(Numbers.GetConstant(26709), Numbers.GetConstant(26713));
            periodComboBox.TabIndex = Numbers.GetConstant(26717);
            // 
            // progressBar
            // 
            progressBar.Location = new Point(Numbers.GetConstant(26721), Numbers.GetConstant(26725));
            progressBar.Name = StringTable.Resolve(43180);
            progressBar.Size = new Size(Numbers.GetConstant(26729), Numbers.GetConstant(26733));
            progressBar.TabIndex = Numbers.GetConstant(26737);
            // 
            // groupBox
            // 
            groupBox.Controls.Add(savedPeriodsLabel);
            groupBox.Controls.Add(savedPeriodsListBox);
            groupBox.Controls.Add(periodComboBox);
            groupBox.Controls.Add(createFileButton);
            groupBox.Location = new Point(Numbers.GetConstant(26741), Numbers.GetConstant(26745));
            groupBox.Name = StringTable.Resolve(14351);
            groupBox.Size = new Size(Numbers.GetConstant(26749), Numbers.GetConstant(26753));
            groupBox.TabIndex = Numbers.GetConstant(26757);
            groupBox.TabStop = false;
            // 
            // savedPeriodsLabel
            // 
            savedPeriodsLabel.BackColor = Color.Transparent;
            savedPeriodsLabel.Location = new Point(Numbers.GetConstant(26765), Numbers.GetConstant(26769));
            savedPeriodsLabel.Name = StringTable.Resolve(14574);
            savedPeriodsLabel.Size = new Size(Numbers.GetConstant(26773), Numbers.GetConstant(26777));
            savedPeriodsLabel.TabIndex = Numbers.GetConstant(26781);
            savedPeriodsLabel.Text = StringTable.Resolve(64352);
            savedPeriodsLabel.TextAlign = (ContentAlignment)Numbers.GetConstant(26785);
            // 
            // savedPeriodsListBox
            // 
            savedPeriodsListBox.FormattingEnabled = true;
            savedPeriodsListBox.ItemHeight = Numbers.GetConstant(26793);
            savedPeriodsListBox.Location = new Point(Numbers.GetConstant(26797), Numbers.GetConstant(26801));
            savedPeriodsListBox.Name = StringTable.Resolve(14517);
            savedPeriodsListBox.SelectionMode = (SelectionMode)Numbers.GetConstant(26805);
            savedPeriodsListBox.Size = new Size(Numbers.GetConstant(26809), Numbers.GetConstant(26813));
            savedPeriodsListBox.TabIndex = Numbers.GetConstant(26817);
            // 
            // MainForm8
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(Numbers.GetConstant(26825), Numbers.GetConstant(26829));
            Controls.Add(groupBox);
            Controls.Add(progressBar);
            Font = new Font(StringTable.Resolve(9686), Numbers.GetSingle(26833), (FontStyle)Numbers.GetConstant(26837), GraphicsUnit.Point, (byte)Numbers.GetConstant(26845));
            FormBorderStyle = (FormBorderStyle)Numbers.GetConstant(26849);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringTable.Resolve(64389);
            RightToLeft = RightToLeft.Yes;
            StartPosition = (FormStartPosition)Numbers.GetConstant(26865);
            Text = StringTable.Resolve(64402);
            Load += MainForm8Load;
            groupBox.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
