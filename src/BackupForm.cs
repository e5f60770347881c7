/*
 * Copies each database file whole into a new SQLite file, one row per file in a Files table keyed
 * by file name, and shows progress in a small dialog. The dialog runs the work as soon as it is
 * shown and then closes itself. When a backup folder is given, older files with the same extension
 * there are deleted afterwards. The static Success tells the caller whether every step went
 * through.
 */
namespace Backup
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Devart.Data.SQLite;
    using StudentRecords;

    /// <summary>
    /// Writes one backup file: an SQLite file whose Files table holds each database file by name.
    /// An automatic backup (backupFolder given) then keeps only the newest countBackup backups there,
    /// and always the one just written, which the backup index names.
    /// </summary>
    public class BackupForm : Form
    {
        /// <summary>
        /// Reset at the start of each run, and set true only once the copy and any pruning have
        /// finished without an exception.
        /// </summary>
        public static bool Success;

        private readonly string backupFileName;
        private readonly List<string> databaseFiles;
        private readonly int countBackup;
        private readonly string backupFolder;
        private readonly ProgressBar progressBar = new ProgressBar();

        public BackupForm(string backupFileName, List<string> databaseFiles, int countBackup, string backupFolder)
        {
            this.backupFileName = backupFileName;
            this.databaseFiles = databaseFiles;
            this.countBackup = countBackup;
            this.backupFolder = backupFolder;
            Label label = new Label { Text = "جارٍ إنشاء النسخة الاحتياطية...", Dock = DockStyle.Top, Height = 30 };
            progressBar.Dock = DockStyle.Bottom;
            progressBar.Maximum = databaseFiles.Count;
            Controls.Add(label);
            Controls.Add(progressBar);
            ClientSize = new Size(360, 70);
            Font = new Font("Tahoma", 8.25f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "نسخة احتياطية";
            // Refresh paints the dialog before CreateBackup blocks the UI thread, which then runs
            // the whole copy before Close.
            Shown += (sender, e) => { Refresh(); CreateBackup(); Close(); };
        }

        private void CreateBackup()
        {
            Success = false;
            try
            {
                // With pooling off, disposing the connection closes the file instead of keeping it
                // open in a pool.
                SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder { DataSource = backupFileName, Pooling = false };
                builder["FailIfMissing"] = false;
                // Deleting first, with no error if the file is absent, and setting FailIfMissing
                // to false make the open create a new empty file, so the create table below never
                // meets an old Files table.
                File.Delete(backupFileName);
                using (SQLiteConnection connection = new SQLiteConnection(builder.ConnectionString))
                {
                    connection.Open();
                    SQLiteCommand command = connection.CreateCommand();
                    command.CommandText = "create table Files (Name text primary key, Data blob)";
                    command.ExecuteNonQuery();
                    command.CommandText = "insert into Files (Name, Data) values (:Name, :Data)";
                    foreach (string file in databaseFiles)
                    {
                        command.Parameters.Clear();
                        // Only the file name is the key, so two paths that end in the same name
                        // break the primary key and end the run with the error message.
                        command.Parameters.AddWithValue("Name", Path.GetFileName(file));
                        command.Parameters.AddWithValue("Data", File.ReadAllBytes(file));
                        command.ExecuteNonQuery();
                        progressBar.Value += 1;
                    }
                }
                if (backupFolder != null)
                {
                    // Every file in the folder with the backup's extension is counted, ordered by
                    // full name descending, so the names decide which files count as newest.
                    string[] backups = Directory.GetFiles(backupFolder, "*" + Path.GetExtension(backupFileName)).OrderByDescending(name => name).ToArray();
                    // At least one file is kept even when countBackup is 0 or negative. With
                    // countBackup 3 and five files, the last two in that order are deleted.
                    foreach (string old in backups.Skip(Math.Max(countBackup, 1))) File.Delete(old);
                }
                Success = true;
            }
            catch (Exception ex)
            {
                // Success stays false, and a backup file written before the failure is left in
                // place.
                AppDatabase.Startup.ShowError("تعذر إنشاء النسخة الاحتياطية: " + ex.Message);
            }
        }
    }
}
