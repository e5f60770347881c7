using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Threading;
using System.Windows.Forms;
using Devart.Data.SQLite;
using Functions;
using Microsoft.Win32;

namespace StudentRecords
{
    public sealed partial class MainForm3 : Form
    {
        private readonly string[] localizedStrings;
        private Record selectedRecord;
        private Document2 currentDocument, previousDocument;
        private readonly List<Document2> documents;
        private readonly List<Record> records;
        private AccessDataBase accessDatabase;
        private readonly OpenFileDialog openFileDialog;
        private string startDirectory;
        private bool isBusy;
        private bool isCancelled;
        private bool isRunning;
        private bool isLoaded;
        private byte savedComboIndex;
        private Thread worker;
        private SynchronizationContext uiContext;
        private System.ComponentModel.IContainer components;
        private Button actionButton;
        private GroupBox optionsGroup;
        private CheckBox enableComboCheckBox;
        private CheckBox optionCheckBox;
        private Button browseButton;
        private Button cancelButton;
        private ProgressBar progressBar;
        private ComboBox modeComboBox;
        private Label fieldLabel;
        private Label messageLabel;
        private CheckBox groupCheckBoxTwo;
        private CheckBox columnCheckBox;

        public MainForm3()
        {
            // Entries are looked up by position, so their order must be kept.
            localizedStrings = new[]
            {
                StringTable.Resolve(3261),
                StringTable.Resolve(57089),
                StringTable.Resolve(57092),
                StringTable.Resolve(57095),
                StringTable.Resolve(57098),
                StringTable.Resolve(57103),
                StringTable.Resolve(57106),
                StringTable.Resolve(57109),
                StringTable.Resolve(57112),
                StringTable.Resolve(57115),
                StringTable.Resolve(57118),
                StringTable.Resolve(57121),
                StringTable.Resolve(37489),
                StringTable.Resolve(57124),
                StringTable.Resolve(57127),
                StringTable.Resolve(57130),
                StringTable.Resolve(57133),
                StringTable.Resolve(57136),
                StringTable.Resolve(57139),
                StringTable.Resolve(57142),
                StringTable.Resolve(57145),
                StringTable.Resolve(57148)
            };

            documents = new List<Document2>();
            records = new List<Record>();
            openFileDialog = new OpenFileDialog();
            InitializeComponent();
            // These texts must be set after InitializeComponent, which creates the controls;
            // before it the fields are still null.
            columnCheckBox.Text = MainFunctions.Labels[StringTable.Resolve(57151)];

            optionCheckBox.Text = MainFunctions.Labels[StringTable.Resolve(31856)];
        }

        private void UpdateComboEnabled(object sender, EventArgs e)
        {
            modeComboBox.Enabled = enableComboCheckBox.Checked;
        }

        private void OnFormLoad(object sender,
            EventArgs e)
        {
            // The context is captured on the UI thread so later work can post back to it. Without
            // an installed context, the plain fallback runs posted callbacks on the thread pool
            // rather than on the UI thread.
            uiContext = SynchronizationContext.Current ?? new SynchronizationContext();

            int major = AppDatabase.Startup.CountRecords(StringTable.Resolve(43631));
            int minor = AppDatabase.Startup.CountRecords(StringTable.Resolve(43716));
            int build = AppDatabase.Startup.CountRecords(StringTable.Resolve(43811));
            // Each of the three counts is checked against its own limit, not compared as a whole
            // version. So a lower first count does not excuse a higher second or third one; any
            // single excess closes the form.
            if (major > Numbers.GetConstant(19296)
                || minor > Numbers.GetConstant(19300)
                || build > Numbers.GetConstant(19304)
                )
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(43892));
                Close();
                // Returning here keeps the remaining setup from running on a form that is already
                // closing.
                return;
            }

            modeComboBox.SelectedIndex = Numbers.GetConstant(19308);

            // The checkbox's change event does not fire for its initial state, so the combo's
            // enabled state is synced once by hand.
            UpdateComboEnabled(this, null);

            openFileDialog.Filter = StringTable.Resolve(43997);

            // The directory is recorded before any file dialog runs, since a file dialog can
            // change the process's current directory.
            startDirectory = Environment.CurrentDirectory;
        }

        private static void ExecuteCommand(AccessDataBase database,
            string commandText)
        {
            try
            {
                database.Cmd.CommandText = commandText;
                int r = database.Cmd.ExecuteNonQuery();
            }
            catch
            {
            }
        }

        private void InitializeComponent()
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 designer (InitializeComponent)");
        }

        private void SetOptionsEnabled(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetOptionsEnabled");
        }

        private void SetRunButtonEnabled(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetRunButtonEnabled");
        }

        private void SetCancelButtonEnabled(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetCancelButtonEnabled");
        }

        private void SetMaximumForStageOne(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetMaximumForStageOne");
        }

        private void ResetProgress2(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ResetProgress2");
        }

        private void ShowMainLabel(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ShowMainLabel");
        }

        private void AdvanceProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback AdvanceProgress");
        }

        private void SetMaximumForStageTwo(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetMaximumForStageTwo");
        }

        private void ResetStageProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ResetStageProgress");
        }

        private void ShowStageText(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ShowStageText");
        }

        private void AdvanceStageProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback AdvanceStageProgress");
        }

        private void SetFinalMaximum(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetFinalMaximum");
        }

        private void ResetFinalProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ResetFinalProgress");
        }

        private void ShowFinalText(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ShowFinalText");
        }

        private void AdvanceFinalProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback AdvanceFinalProgress");
        }

        private void SetMaximumFromItemCount(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetMaximumFromItemCount");
        }

        private void SetMaximumFromItemTotal(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetMaximumFromItemTotal");
        }

        private void ResetItemProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ResetItemProgress");
        }

        private void ShowItemText(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ShowItemText");
        }

        private void AdvanceItemProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback AdvanceItemProgress");
        }

        private void ClearProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ClearProgress");
        }

        private void ShowCompletedText(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ShowCompletedText");
        }

        private void StepProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback StepProgress");
        }

        private void SetProgressStart(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetProgressStart");
        }

        private void ShowStartStatus(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ShowStartStatus");
        }

        private void AdvanceProgressSmall(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback AdvanceProgressSmall");
        }

        private void AdvanceProgressLarge(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback AdvanceProgressLarge");
        }

        private void ShowLabelText(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ShowLabelText");
        }

        private void ResetProgress(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ResetProgress");
        }

        private void AdvanceProgressMedium(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback AdvanceProgressMedium");
        }

        private void AdvanceProgressExtra(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback AdvanceProgressExtra");
        }

        private void SetOptionCheckBox1(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetOptionCheckBox1");
        }

        private void SetOptionCheckBox2(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetOptionCheckBox2");
        }

        private void SetOptionCheckBox3(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetOptionCheckBox3");
        }

        private void SetOptionCheckBox4(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetOptionCheckBox4");
        }

        private void SetOptionsGroupEnabled(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetOptionsGroupEnabled");
        }

        private void SetNextButtonEnabled(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetNextButtonEnabled");
        }

        private void SetBackButtonEnabled(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback SetBackButtonEnabled");
        }

        private void ShowFinalStatus(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, MainForm3 UI callback ShowFinalStatus");
        }
    }
}
