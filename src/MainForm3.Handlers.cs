/*
 * Handles a WinForms export screen: choosing a database file, validating the export options,
 * starting a background sync, and releasing resources on close. BrowseDatabase opens the chosen
 * file and keeps it in accessDatabase only if its required tables and column exist. StartCheck
 * refuses to run until that connection exists, at least one export category is ticked and a
 * principal is set. It then copies the choices into fields and starts SyncSchoolData on a worker
 * thread. Closing the form aborts a live worker and disposes the connection.
 */
using System;

namespace StudentRecords
{
    public sealed partial class MainForm3 : System.Windows.Forms.Form
    {
        private void StartCheck(object sender, System.EventArgs e)
        {
            // A null or disconnected accessDatabase means BrowseDatabase has not accepted a file,
            // so nothing can be exported.
            if (accessDatabase == null || !accessDatabase.IsConnect)
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(55756));
                return;
            }
            // The nested checks reach the error only when all four category boxes are unticked;
            // ticking any one passes.
            if (!studentsCheckBox.Checked)
            {
                if (!skillResultsCheckBox.Checked)
                {
                    if (!subjectsAndSkillsCheckBox.Checked)
                    {
                        if (!employeesCheckBox.Checked)
                        {
                            AppDatabase.Startup.ShowError(StringTable.Resolve(55825));
                            return;
                        }
                    }
                }
            }
            // The period selection is checked only when its enabling box is ticked, so an unset
            // combo is accepted otherwise.
            if(skillResultsCheckBox.Checked)
            {
                if (periodComboBox.SelectedIndex < Numbers.GetConstant(20617))
                {
                    AppDatabase.Startup.ShowError(StringTable.Resolve(55886));
                    return;
                }
            }
            if (string.IsNullOrEmpty(AppDatabase.Startup.SchoolPrincipal))
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(55925));
                return;
            }
            // The form's choices are copied into fields before the thread starts, so they are
            // already set when any code on the new thread runs.
            exportStudents = studentsCheckBox.Checked;
            exportSubjectsAndSkills = subjectsAndSkillsCheckBox.Checked;
            exportSkillResults = skillResultsCheckBox.Checked;
            exportEmployees = employeesCheckBox.Checked;
            selectedPeriod = (byte)periodComboBox.SelectedIndex;
            // SyncSchoolData runs off the UI thread, and the handle is kept in worker so
            // StopWorkerOnClose can abort it.
            worker = new System.Threading.Thread(new System.Threading.ThreadStart(SyncSchoolData));
            worker.Start();
        }
        private static int ReadSplitInt(object value,byte index)
        {
            // The value must be null, DBNull or a string; any other type fails the string cast.
            if(value==null
                || value==DBNull.Value || string.IsNullOrEmpty((string)value))
            {
                return Numbers.GetConstant(20621);
            }
            string text = (string)value;
            string[] parts;
            char[] separators = new char[Numbers.GetConstant(20625)];
            separators[Numbers.GetConstant(20629)] = (char)Numbers.GetConstant(20633);
            parts = text.Split(separators);
            // Only an index inside the split result is parsed; out-of-range indexes fall through
            // to the default return.
            if (index <= parts.Length - Numbers.GetConstant(20637))
            {
                // Convert.ToInt32 throws FormatException if the selected part is not numeric.
                return Convert.ToInt32(parts[index]);
            }
            return Numbers.GetConstant(20641);
        }
        private void BrowseDatabase(object sender, System.EventArgs e)
        {
            System.Windows.Forms.DialogResult result = openFileDialog.ShowDialog();
            // The working directory is restored right after the dialog closes, whatever the user
            // chose.
            System.Environment.CurrentDirectory = startDirectory;
            if (result != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            if (string.IsNullOrEmpty(openFileDialog.FileName))
            {
                return;
            }
            // The previous connection is disposed before it is replaced, so only one file stays
            // open.
            if (accessDatabase != null)
            {
                accessDatabase.Dispose();
            }
            accessDatabase = new Functions.AccessDataBase(openFileDialog.FileName);
            if (!accessDatabase.IsConnect)
            {
                accessDatabase.Dispose();
                accessDatabase = null;
                AppDatabase.Startup.ShowError(StringTable.Resolve(55978));
                return;
            }
            Functions.AccessDataBase database = accessDatabase;
            string[] tableNames = new string[Numbers.GetConstant(20645)];
            tableNames[Numbers.GetConstant(20649)] = StringTable.Resolve(56017);
            tableNames[Numbers.GetConstant(20653)] = StringTable.Resolve(56044);
            tableNames[Numbers.GetConstant(20657)] = StringTable.Resolve(56065);
            tableNames[Numbers.GetConstant(20661)] = StringTable.Resolve(56084);
            tableNames[Numbers.GetConstant(20665)] = StringTable.Resolve(56103);
            tableNames[Numbers.GetConstant(20669)] = StringTable.Resolve(56128);
            tableNames[Numbers.GetConstant(20673)] = StringTable.Resolve(56145);
            tableNames[Numbers.GetConstant(20677)] = StringTable.Resolve(56160);
            // On every failed check the connection is disposed and set to null, so StartCheck
            // rejects the export until a valid file is chosen.
            if (!database.TableExist(tableNames))
            {
                accessDatabase.Dispose();
                accessDatabase = null;
                AppDatabase.Startup.ShowError(StringTable.Resolve(56183));
                return;
            }
            // The column is looked up in the table whose name matches one of the required table
            // names above.
            if (!accessDatabase.ColumnExist(StringTable.Resolve(56128), StringTable.Resolve(56262)))
            {
                accessDatabase.Dispose();
                accessDatabase = null;
                AppDatabase.Startup.ShowError(StringTable.Resolve(56277));
                return;
            }
            // The label is updated only after every check passes.
            filePathLabel.Text = openFileDialog.FileName;
        }
        private void StopWorkerOnClose(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (worker != null)
            {
                if (worker.IsAlive)
                {
                    worker.Abort();
                }
            }
            if (accessDatabase == null)
            {
                return;
            }
            // The dialog is disposed here only when a database connection was open.
            accessDatabase.Dispose();
            accessDatabase = null;
            openFileDialog.Dispose();
        }
        private void ExitClick(object sender, System.EventArgs e)
        {
            Close();
        }
        protected override void Dispose(bool disposing)
        {
            // This is the designer pattern: managed components are released only on an explicit
            // Dispose, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
