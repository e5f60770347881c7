/*
 * Backs up the application's database files and keeps a small binary index of backups made under
 * generated names. CreateBackup captures the generated file name and the student and skill counts
 * in the public static fields, closes the database, and passes the existing login database files
 * plus one more resolved path to a modal BackupForm. When the form reports success,
 * SaveBackupIndex reads those static fields back. It reloads the index, drops entries whose file
 * is no longer listed in the backup folder, appends the new entry and rewrites the file.
 * DeleteBackupFiles clears the backup folder of files that match the same search pattern.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Functions;
using Backup;

namespace StudentRecords
{

    public static class BackupManager
    {


        /// <summary>
        /// One index record, stored as a length-prefixed UTF-8 string followed by two Int32 values,
        /// in field order.
        /// </summary>
        private sealed class BackupEntry
        {
            public string FileName;

            public int StudentCount;

            public int SkillCount;

            public BackupEntry(string fileName, int studentCount, int skillCount)
            {
                this.FileName = fileName;
                this.StudentCount = studentCount;
                this.SkillCount = skillCount;
            }
        }

        /// <summary>
        /// In-memory copy of the index; it stays null until the first SaveBackupIndex call and is
        /// rebuilt from disk on every call.
        /// </summary>
        private static List<BackupManager.BackupEntry> backupEntries;

        /// <summary>
        /// Holds the generated backup name only. It is null when the caller supplies a name or the
        /// counts fail, and SaveBackupIndex then does nothing.
        /// </summary>
        public static string BackupFilePath;

        public static int StudentCount;

        public static int SkillCount;

        private static void SaveBackupIndex()
        {
            if (BackupManager.BackupFilePath == null)
            {
                return;
            }
            if (BackupManager.backupEntries == null)
            {
                BackupManager.backupEntries = new List<BackupManager.BackupEntry>();
            }
            else
            {
                BackupManager.backupEntries.Clear();
            }
            BinaryReader binaryReader = null;
            // Errors are swallowed, so a missing index gives an empty list and a truncated one
            // keeps the records read before the failure.
            try
            {
                binaryReader = new BinaryReader(File.OpenRead(StringTable.Resolve(1)), Encoding.UTF8);
                while (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                {
                    BackupManager.backupEntries.Add(new BackupManager.BackupEntry(binaryReader.ReadString(), binaryReader.ReadInt32(), binaryReader.ReadInt32()));
                }
            }
            catch
            {
            }
            finally
            {
                if (binaryReader != null)
                {
                    binaryReader.Dispose();
                }
            }
            // An entry survives only when its FileName equals, exactly, one of the paths returned
            // for the backup folder and pattern.
            List<string> backupFiles = Directory.GetFiles(StringTable.Resolve(24), StringTable.Resolve(37)).ToList<string>();
            int index = 0;
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // entry into the current slot. With [a, b] and a missing, a is removed and b is then
            // checked at index 0.
            while (index < BackupManager.backupEntries.Count)
            {
                if (!backupFiles.Contains(BackupManager.backupEntries[index].FileName))
                {
                    BackupManager.backupEntries.RemoveAt(index);
                }
                else
                {
                    index += 1;
                }
            }
            BackupManager.backupEntries.Add(new BackupManager.BackupEntry(BackupManager.BackupFilePath, BackupManager.StudentCount, BackupManager.SkillCount));
            // File.OpenWrite does not truncate, so without this delete a shorter index would leave
            // old trailing bytes that the reader would parse as extra records.
            Functions.MainFunctions.TryToDeleteFile(StringTable.Resolve(1));
            BinaryWriter binaryWriter = null;
            try
            {
                binaryWriter = new BinaryWriter(File.OpenWrite(StringTable.Resolve(1)), Encoding.UTF8);
                foreach (BackupManager.BackupEntry current in BackupManager.backupEntries)
                {
                    binaryWriter.Write(current.FileName);
                    binaryWriter.Write(current.StudentCount);
                    binaryWriter.Write(current.SkillCount);
                }
            }
            catch
            {
            }
            finally
            {
                if (binaryWriter != null)
                {
                    binaryWriter.Dispose();
                }
            }
        }

        public static bool CreateBackup(bool reopenDatabase = false, string backupFileName = null)
        {
            string fileName;
            string backupFolder = null;
            // Cleared first so that a name left from an earlier call is never indexed for this
            // backup.
            BackupManager.BackupFilePath = null;
            if (string.IsNullOrEmpty(backupFileName))
            {
                backupFolder = StringTable.Resolve(24);
                // The timestamp uses a fixed specific culture, so the generated name does not
                // follow the current user's locale settings.
                string timeStamp = DateTime.Now.ToString(StringTable.Resolve(48), CultureInfo.CreateSpecificCulture(StringTable.Resolve(77)));
                fileName = StringTable.Resolve(82) + timeStamp + StringTable.Resolve(97);
                try
                {
                    BackupManager.BackupFilePath = fileName;
                    BackupManager.StudentCount = AppDatabase.Context.StudentsInfos.Count();
                    BackupManager.SkillCount = AppDatabase.Context.Skills.Count();
                }
                catch
                {
                    // If counting fails, no index entry is written for this backup, though the
                    // backup itself still runs.
                    BackupManager.BackupFilePath = null;
                }
            }
            else
            {
                fileName = backupFileName;
            }
            // The database stays closed after the dialog unless reopenDatabase is true.
            AppDatabase.Startup.DisposeMainContext();
            AppDatabase.Startup.CloseDatabase();
            List<string> databaseFiles = new List<string>();
            // Login databases are included only if their files exist, while the extra path added
            // below is included without that check.
            for (int i = 0; i < Functions.MainFunctions.LoginDetails.Count; i++)
            {
                Functions.MainFunctions.LoginDetailStruct loginDetailStruct = Functions.MainFunctions.LoginDetails[i];
                if (File.Exists(loginDetailStruct.DataBaseName))
                {
                    databaseFiles.Add(loginDetailStruct.DataBaseName);
                }
            }
            databaseFiles.Add(StringTable.Resolve(106));
            BackupForm backupForm = new BackupForm(fileName, databaseFiles, Functions.MainFunctions.CountBackup, backupFolder);
            try
            {
                backupForm.ShowDialog();
            }
            finally
            {
                if (backupForm != null)
                {
                    backupForm.Dispose();
                }
            }
            if (reopenDatabase)
            {
                AppDatabase.Startup.TryOpenMainContext();
                AppDatabase.Startup.TryOpenSqlite();
            }
            // The index is updated only for successful backups that used a generated name.
            if (BackupForm.Success && BackupManager.BackupFilePath != null)
            {
                BackupManager.SaveBackupIndex();
            }
            // The result is the static BackupForm.Success as read after the dialog has been
            // disposed.
            return BackupForm.Success;
        }

        /// <summary>
        /// Failures on individual files are left to TryToDeleteFile, and any exception from listing
        /// the folder is ignored.
        /// </summary>
        public static void DeleteBackupFiles()
        {
            try
            {
                string[] files = Directory.GetFiles(StringTable.Resolve(24), StringTable.Resolve(37));
                for (int i = 0; i < files.Length; i += 1)
                {
                    Functions.MainFunctions.TryToDeleteFile(files[i]);
                }
            }
            catch
            {
            }
        }
    }
}
