/*
 * Tests the account check at start-up and the encryption helper it relies on, running
 * AppDatabase.Startup.Start or the whole program's Main inside a temporary ProgramFolder. The
 * tests read the stored account fields back through Hashing.DecryptBytes and change them with
 * direct SQL on Settings.db before the start. The full-run test queues dialog callbacks with
 * Dialogs.WhenShown and Dialogs.WhenMessage before the step that opens each window, and only then
 * calls Main. Backups then checks the backup folder against its index file.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace StudentRecords.Tests
{
    public class AccountTests
    {
        [Fact]
        public void HashingRoundTripsAndDependsOnThePassphrase()
        {
            // A passphrase in non-Latin letters with a space and digits must survive Encrypt and
            // Decrypt unchanged.
            string cipher = AppDatabase.Hashing.Encrypt("كلمة السر 123");
            Assert.Equal("كلمة السر 123", AppDatabase.Hashing.Decrypt(cipher));
            Assert.Equal("admin", AppDatabase.Hashing.DecryptBytes(AppDatabase.Hashing.EncryptToBytes("admin")));
            // The same text under a second passphrase must give a different cipher, and the next
            // line shows that only that passphrase reads it back.
            Assert.NotEqual(cipher, AppDatabase.Hashing.Encrypt("كلمة السر 123", "another"));
            Assert.Equal("x", AppDatabase.Hashing.Decrypt(AppDatabase.Hashing.Encrypt("x", "another"), "another"));
            // Empty input gives an empty string rather than a cipher.
            Assert.Equal(string.Empty, AppDatabase.Hashing.Encrypt(""));
        }

        [Fact]
        public void TheShippedAccountIsTheFactoryOneWithoutFullAccess()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                folder.AddSchool("مدرسة النور", "School1.sdb");
                AppDatabase.Startup.Start();
                Assert.True(AppDatabase.Startup.DatabaseReady);
                // The factory account stores "1" in both fields, and its signature does not count
                // as valid, so the start succeeds without full access.
                Assert.Equal("1", AppDatabase.Hashing.DecryptBytes(AppDatabase.Startup.ProtectedData));
                Assert.Equal("1", AppDatabase.Hashing.DecryptBytes(AppDatabase.Startup.KeyMaterial));
                Assert.False(AppDatabase.Startup.SignatureValid);
            }
        }

        [Fact]
        public void ASignatureMadeWithOtherCredentialsGivesNoFullAccess()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                // Encrypt returns Base64; the bytes are turned into a hex string for an SQLite
                // blob literal, e.g. bytes 1F A0 give "1F-A0" and then "1FA0".
                string forged = BitConverter.ToString(Convert.FromBase64String(AppDatabase.Hashing.Encrypt("True", "someoneelse"))).Replace("-", "");
                // The account is changed before the school is added, so the start reads the
                // altered signature.
                ProgramFolder.Sql("Settings.db", "update Account set Signature = X'" + forged + "'");
                folder.AddSchool("مدرسة النور", "School1.sdb");
                AppDatabase.Startup.Start();
                Assert.True(AppDatabase.Startup.DatabaseReady);
                Assert.False(AppDatabase.Startup.SignatureValid);
            }
        }

        [Fact]
        public void AnAccountWithoutSignatureStopsTheStart()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                folder.AddSchool("مدرسة النور", "School1.sdb");
                // With no signature at all the start stops: the database is not ready and no login
                // details are set.
                ProgramFolder.Sql("Settings.db", "update Account set Signature = NULL");
                AppDatabase.Startup.Start();
                Assert.False(AppDatabase.Startup.DatabaseReady);
                Assert.Null(Functions.MainFunctions.LoginDetails);
            }
        }

        /// <summary>
        /// The whole start as the program runs it: the start-up login refuses a wrong password,
        /// takes the admin's with "remember", the main window opens, and closing it makes the exit
        /// backup, kept even with a count of 0. The next start no longer asks; with a count of 2 its
        /// exit keeps both backups. The backup index names just the backups in the folder.
        /// </summary>
        [Fact]
        public void TheProgramAsksForTheStartUpLoginUntilItIsRemembered()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                folder.AddSchool("مدرسة النور", "School1.sdb");
                // A backup count of 0 still has to leave the exit backup in place.
                ProgramFolder.Sql("Settings.db", "update Config set CountBackup = 0");
                string refused = null;
                // Each callback is registered before the click that opens its window, because the
                // dialogs are modal and block the click until they close.
                Dialogs.WhenShown<LoginForm2>(login =>
                {
                    Dialogs.Field<TextBox>(login, "userNameTextBox").Text = "1";
                    Dialogs.Field<TextBox>(login, "passwordTextBox").Text = "wrong";
                    // The wrong password brings up the refusal message; inside it the right
                    // password and "remember" are set and the login is clicked again.
                    Dialogs.WhenMessage(text =>
                    {
                        refused = text;
                        Dialogs.Field<TextBox>(login, "passwordTextBox").Text = "1";
                        Dialogs.Field<CheckBox>(login, "rememberCheckBox").Checked = true;
                        // Closing the main window as soon as it opens ends Main and triggers the
                        // exit backup.
                        Dialogs.WhenShown<MainForm>(main => main.Close());
                        Dialogs.Field<Button>(login, "loginButton").PerformClick();
                    });
                    Dialogs.Field<Button>(login, "loginButton").PerformClick();
                });
                RunProgram();
                Assert.NotNull(refused);
                Assert.Equal(1L, ProgramFolder.Sql("Settings.db", "select LoginState from Preferences"));
                Assert.Single(Backups());

                // The one-second pause keeps the second run's exit apart from the first, so the
                // final check can expect a second backup file.
                System.Threading.Thread.Sleep(1000);
                ProgramFolder.Sql("Settings.db", "update Config set CountBackup = 2");
                // Startup's static data from the first run stays in the process, so it is reset
                // before Main runs again.
                AppDatabase.Startup.ReportData = new System.Data.DataSet();
                AppDatabase.Startup.ClassSections.Clear();
                string first = null;
                // Catches whichever window opens first; with the login remembered it has to be the
                // main window, not the login form.
                Dialogs.WhenShown<Form>(window => { first = window.GetType().Name; window.Close(); });
                RunProgram();
                Assert.Equal("MainForm", first);
                Assert.Equal(2, Backups().Length);
            }
        }

        /// <summary>The backups in Backup/, which the backup index must list, no more and no fewer.</summary>
        private static string[] Backups()
        {
            string[] files = System.IO.Directory.GetFiles("Backup", "*.s3db").OrderBy(name => name).ToArray();
            System.Collections.Generic.List<string> indexed = new System.Collections.Generic.List<string>();
            // The index is a run of records, each a length-prefixed UTF-8 name followed by two
            // 32-bit integers, read until the stream ends.
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(System.IO.File.OpenRead("Backup/Backups.idx"), System.Text.Encoding.UTF8))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    indexed.Add(reader.ReadString());
                    // The two integers are skipped; only the names are compared.
                    reader.ReadInt32();
                    reader.ReadInt32();
                }
            }
            // Both lists are sorted, so the index must name exactly the files in the folder, in
            // any order.
            Assert.Equal(files, indexed.OrderBy(name => name));
            return files;
        }

        private static void RunProgram()
        {
            // Main is static and non-public and takes no arguments, so it is found by reflection
            // and invoked with null.
            typeof(MainForm).Assembly.GetType("StudentRecords.Program")
                .GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .Invoke(null, null);
        }
    }
}
