/*
 * Starts the program's data layer and keeps its shared state in static fields. Start checks the
 * required files and launches a background check for installed runtimes. It then opens the
 * settings SQLite database, checks its version and stored signature, loads preferences and login
 * entries, and either shows a setup or school-selection dialog and connects the chosen school
 * database through a LINQ data context. The settings connection (Database with its shared Query)
 * and the school context (AppDatabase.Context) are read by most other methods, so Start or
 * ResetConnections must have opened them first. Hashing derives a key and IV from a passphrase and
 * a fixed salt, which makes encryption repeatable and lets a stored signature be checked by
 * re-encrypting and comparing bytes. The remaining helpers fill combo boxes, look up classes and
 * students, and copy grid rows into the ReportData tables.
 */
#pragma warning disable
namespace StudentRecords
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Devart.Data.SQLite;

    /// <summary>
    /// Groups the program's data-access state: the shared school context plus nested static classes
    /// for start-up, encryption and settings; apart from the empty constructor every member here is
    /// static.
    /// </summary>
    public sealed class AppDatabase
    {
        /// <summary>
        /// School database context used by most queries here; TryConnectSchool and
        /// TryOpenMainContext assign it before opening the connection, so after a failed open it
        /// still refers to the new, unopened instance, and DisposeMainContext sets it back to null.
        /// </summary>
        public static MainContext.MainData Context;

        public AppDatabase()
        {
        }

        /// <summary>
        /// Runs the start-up sequence and holds what it loads; most methods depend on Start having
        /// opened Database, Query and AppDatabase.Context first.
        /// </summary>
        public static class Startup
        {
            /// <summary>
            /// Runs InstallRuntimes in the background while Start continues on the calling thread;
            /// ReportInstalled reflects that check only once this task has completed.
            /// </summary>
            public static Task InitTask;
            /// <summary>
            /// Start assigns this near its very end, so message boxes shown earlier in start-up use
            /// the fallback title from the string table.
            /// </summary>
            public static string WindowTitle;
            /// <summary>
            /// School details filled by LoadSchoolInfo from the last row its query returns.
            /// </summary>
            public static string SchoolName;
            public static string SchoolCity;
            public static string SchoolCountry;
            public static string SchoolPrincipal;
            public static string SchoolLogo;
            public static string SchoolFooter;
            /// <summary>
            /// ShowHeader and ShowLabels are true when their column text differs from one fixed
            /// string-table value; ShowLabels is also overridden when no school name was read.
            /// </summary>
            public static bool ShowHeader;
            /// <summary>
            /// Start sets this from one constant before opening the settings database and from
            /// another only after every later step has passed, so any early return leaves the first
            /// value in place.
            /// </summary>
            public static bool DatabaseReady;
            /// <summary>
            /// Holds the result of the last VerifySignature comparison or the value given to the
            /// last successful UpdateSignature.
            /// </summary>
            public static bool SignatureValid;
            public static bool ShowLabels;
            public static int ScreenMode;
            /// <summary>
            /// ProtectedData and KeyMaterial hold the user name and password encrypted with the
            /// default passphrase, as stored in the settings database; RefreshSignature decrypts
            /// them, so VerifySignature or UpdateSignature must fill them first.
            /// </summary>
            public static byte[] ProtectedData;
            public static byte[] KeyMaterial;
            /// <summary>
            /// Stored signature bytes that VerifySignature compares with a freshly computed
            /// signature.
            /// </summary>
            public static byte[] SignatureBytes;

            public static string MoveUpToolTip = "نقل المادة إلى الأعلى";
            public static string MoveDownToolTip = "نقل المادة إلى الأسفل";

            /// <summary>
            /// Settings database connection and the single command/reader pair that the methods
            /// here reuse one after another; each reading method closes Query.Dr before the next
            /// command goes through the same Query.
            /// </summary>
            public static Functions.SqliteDataBase Database;
            public static Functions.Query Query;

            #region Variables

            /// <summary>
            /// Backing field for ReportInstalled, written both by Start and by the InstallRuntimes
            /// task.
            /// </summary>
            private static bool reportInstalled;
            /// <summary>
            /// Connection settings for the school database, cleared and refilled by
            /// TryConnectSchool and reused unchanged by TryOpenMainContext when reconnecting.
            /// </summary>
            private static SQLiteConnectionStringBuilder schoolConnectionBuilder = new SQLiteConnectionStringBuilder();
            /// <summary>
            /// Connection settings for the settings database, filled in Start and reused by
            /// TryOpenSqlite.
            /// </summary>
            private static SQLiteConnectionStringBuilder settingsConnectionBuilder = new SQLiteConnectionStringBuilder();
            /// <summary>
            /// Maps class name to section name; LoadClassSections only adds or overwrites entries,
            /// so keys from a previously loaded school remain in the dictionary.
            /// </summary>
            public static Dictionary<string, string> ClassSections = new Dictionary<string, string>();
            /// <summary>
            /// Report data: BuildReportTables creates its tables, CopyGridRowsToReport appends rows
            /// and Cleanup disposes it.
            /// </summary>
            public static DataSet ReportData = new DataSet();

            #endregion Variables

            #region Properties

            /// <summary>
            /// Only this class can change the value; Start assigns its starting value before
            /// starting InitTask, so the task's later result is not overwritten.
            /// </summary>
            public static bool ReportInstalled
            {
                get { return reportInstalled; }
                private set { reportInstalled = value; }
            }

            #endregion Properties

            /// <summary>
            /// Windows Installer enumeration: returns 0 while a product exists at the given index
            /// and copies its product code into the buffer; any other return code ends the loop in
            /// GetInstalledProducts.
            /// </summary>
            [DllImport("msi.dll", EntryPoint = "MsiEnumProducts", SetLastError = true)]
            private static extern int MsiEnumProducts(int dwIndex, StringBuilder lpProductBuf);

            /// <summary>
            /// Reads one named attribute of a product into lpValueBuf; pcchValueBuf goes in as the
            /// buffer size in characters and comes back as the length written, which is why the
            /// caller resets it each time.
            /// </summary>
            [DllImport("msi.dll", EntryPoint = "MsiGetProductInfo", CharSet = CharSet.Unicode)]
            private static extern int MsiGetProductInfo(string szProduct, string szAttribute, [Out] StringBuilder lpValueBuf, ref int pcchValueBuf);

            /// <summary>
            /// Walks the installed Windows Installer products by index and collects one attribute
            /// per product, upper-cased so that InstallRuntimes can test for its two runtimes with
            /// a plain Contains.
            /// </summary>
            private static List<string> GetInstalledProducts()
            {
                StringBuilder productCode = new StringBuilder(Numbers.GetConstant(24));
                int valueLength = Numbers.GetConstant(28);
                StringBuilder productValue = new StringBuilder(valueLength);
                int productIndex = Numbers.GetConstant(32);
                List<string> products = new List<string>();
                // The index starts at and advances by constants from Numbers; each successful
                // enumeration is followed by an attribute lookup into the reused value buffer.
                while (MsiEnumProducts(productIndex, productCode) == 0)
                {
                    productIndex += Numbers.GetConstant(40);
                    // The attribute name comes from the string table; the return code is not
                    // checked, so whatever the buffer holds at that point is what gets added.
                    MsiGetProductInfo(productCode.ToString(), StringTable.Resolve(123), productValue, ref valueLength);
                    products.Add(productValue.ToString().ToUpper());
                    productValue.Clear();
                    // Restores the size argument and buffer capacity after MsiGetProductInfo has
                    // shortened the size to the length it wrote; otherwise a longer value on the
                    // next product would not fit.
                    valueLength = Numbers.GetConstant(36);
                    productValue.Capacity = valueLength;
                }
                return products;
            }

            /// <summary>
            /// Shows a modal message box with the given text; the buttons, icon, default button and
            /// options are all cast from constants.
            /// </summary>
            static public void ShowError(string message)
            {
                // WindowTitle is still null during most of Start, so a string-table title is used
                // in its place.
                MessageBox.Show(message,
                    WindowTitle ?? StringTable.Resolve(146),
                    (MessageBoxButtons)Numbers.GetConstant(44), (MessageBoxIcon)Numbers.GetConstant(48),
                    (MessageBoxDefaultButton)Numbers.GetConstant(52), (MessageBoxOptions)Numbers.GetConstant(56));
            }

            /// <summary>
            /// Shows a fixed success message, with the same title fallback as ShowError.
            /// </summary>
            static public void ShowSuccess()
            {
                MessageBox.Show(StringTable.Resolve(153),
                    WindowTitle ?? StringTable.Resolve(188), (MessageBoxButtons)Numbers.GetConstant(60), (MessageBoxIcon)Numbers.GetConstant(64),
                    (MessageBoxDefaultButton)Numbers.GetConstant(68), (MessageBoxOptions)Numbers.GetConstant(72));
            }

            /// <summary>
            /// Prepares the working folders and checks the files needed at start-up; Start ends the
            /// process when this returns false.
            /// </summary>
            static bool CheckFiles()
            {
                // Failures to create either folder are ignored; only the file checks below decide
                // the result.
                if (!Directory.Exists(StringTable.Resolve(24)))
                {
                    try
                    {
                        Directory.CreateDirectory(StringTable.Resolve(24));
                    }
                    catch
                    {
                    }
                }
                if (!Directory.Exists(StringTable.Resolve(203)))
                {
                    try
                    {
                        Directory.CreateDirectory(StringTable.Resolve(203));
                    }
                    catch
                    {
                    }
                }
                // Returns at once when this file is missing, without checking the second file or
                // deleting anything.
                if (!File.Exists(StringTable.Resolve(210))) return Numbers.GetConstant(76) != 0;
                // The second path is the default-labels database that LoadDefaultLabels opens
                // later; a missing file, or one whose size equals a constant, also ends the check
                // early.
                if (!File.Exists(StringTable.Resolve(247)) || Functions.MainFunctions.GetFileSize(StringTable.Resolve(247)) == Numbers.GetConstant(80)) return Numbers.GetConstant(84) != 0;
                // Matches a string-table pattern under the current directory with a constant
                // search option and tries to delete every match; a file that cannot be deleted is
                // passed over and does not change the result.
                string[] files = Directory.GetFiles(Environment.CurrentDirectory, StringTable.Resolve(276), (SearchOption)Numbers.GetConstant(88));
                foreach (string file in files)
                {
                    if (Functions.MainFunctions.TryToDeleteFile(file)) continue;
                }
                return Numbers.GetConstant(100) != 0;
            }

            /// <summary>
            /// Reopens the school context from the connection string last set by TryConnectSchool;
            /// any exception is swallowed and reported only through the return value.
            /// </summary>
            public static bool TryOpenMainContext()
            {
                try
                {
                    AppDatabase.Context = new MainContext.MainData(schoolConnectionBuilder.ConnectionString);
                    AppDatabase.Context.Connection.Open();
                    return Numbers.GetConstant(104) != 0;
                }
                catch
                {
                    return Numbers.GetConstant(108) != 0;
                }
            }

            /// <summary>
            /// Replaces Database and Query with a new settings connection built from
            /// settingsConnectionBuilder, so Start must have filled that builder; the previous
            /// Database is not disposed here.
            /// </summary>
            public static bool TryOpenSqlite()
            {
                Database = new Functions.SqliteDataBase(settingsConnectionBuilder.ConnectionString);
                Query = Database.GetFreeQuery();
                return Database.IsConnect;
            }

            /// <summary>
            /// Reconnects both databases in a fixed order: the school context and the settings
            /// connection are released first and then reopened, and the results of both open calls
            /// are discarded.
            /// </summary>
            public static void ResetConnections()
            {
                Startup.DisposeMainContext();
                Startup.CloseDatabase();
                Startup.TryOpenMainContext();
                Startup.TryOpenSqlite();
            }

            /// <summary>
            /// Decides whether the settings database matches this build: the version table must
            /// exist and hold rows, it must have the version column, and the stored value must
            /// equal Application.ProductVersion; any exception takes the catch result.
            /// </summary>
            static bool CheckDatabaseVersion()
            {
                try
                {
                    List<string> tables = Database.GetListTablesName();
                    // The table must be present and its row count non-zero, so an empty table
                    // fails the check just as a missing one does.
                    if (!(tables.Contains(StringTable.Resolve(287)) && Database.GetRowsCount(StringTable.Resolve(287)) != 0)) return Numbers.GetConstant(112) != 0;
                    List<string> columns = Database.GetListColumnsName(StringTable.Resolve(287));
                    if (!columns.Contains(StringTable.Resolve(302))) return Numbers.GetConstant(116) != 0;
                    // Runs on the shared Query; ExecuteScalar returns only the first column of the
                    // first row, and Convert.ToString turns a null result into an empty string.
                    Query.Cmd.CommandText = StringTable.Resolve(333);
                    string version = Convert.ToString(Query.Cmd.ExecuteScalar());
                    if (version != Application.ProductVersion) return Numbers.GetConstant(120) != 0;
                }
                catch
                {
                    return Numbers.GetConstant(124) != 0;
                }
                return Numbers.GetConstant(128) != 0;
            }

            /// <summary>
            /// Opens the default-labels database on its own short-lived connection, reads every
            /// label row into a dictionary and installs it as Functions.MainFunctions.Labels; any
            /// failure takes the catch result, and the connection is disposed whenever it was
            /// created.
            /// </summary>
            static bool LoadDefaultLabels()
            {
                SQLiteConnectionStringBuilder defaultBuilder = new SQLiteConnectionStringBuilder
                {
                    DataSource = StringTable.Resolve(247),
                    ReadUncommitted = Numbers.GetConstant(132) != 0,
                    Pooling = Numbers.GetConstant(136) != 0,
                };

                bool success = Numbers.GetConstant(140) != 0;
                Functions.SqliteDataBase defaultDatabase = null;
                try
                {
                    defaultDatabase = new Functions.SqliteDataBase(defaultBuilder.ConnectionString);
                    // The schema has to be generated before the next line can look up the table
                    // name in it.
                    defaultDatabase.GenerateSchema(Numbers.GetConstant(144) != 0);
                    // A failed connection or a missing table is turned into an exception, so it
                    // takes the same catch path as read errors.
                    if (!defaultDatabase.IsConnect || !defaultDatabase.Schema.ContainsKey(StringTable.Resolve(422))) { throw new Exception(); }
                    Dictionary<string, string> labels = new Dictionary<string, string>();
                    Functions.Query labelsQuery = defaultDatabase.GetFreeQuery();
                    labelsQuery.Cmd.CommandText = StringTable.Resolve(437);
                    // Each row adds one label; Dictionary.Add throws on a repeated key, so a
                    // duplicate name in the table makes the whole load fail.
                    labelsQuery.Dr = labelsQuery.Cmd.ExecuteReader();
                    while (labelsQuery.Dr.Read()) labels.Add(labelsQuery.Dr.GetString(StringTable.Resolve(482)), labelsQuery.Dr.GetString(StringTable.Resolve(491)));
                    labelsQuery.Dr.Close();
                    labelsQuery.End();
                    // Labels set here are kept when Start later connects a school, because Start
                    // builds school-based labels only while Labels is still null.
                    Functions.MainFunctions.Labels = new Functions.MainFunctions.GendersLabels(Numbers.GetConstant(148) != 0, labels);
                }
                catch
                {
                    // Nothing is reported here; Start shows its own message when the load does not
                    // succeed.
                    success = Numbers.GetConstant(152) != 0;
                }
                finally
                {
                    if (defaultDatabase != null) defaultDatabase.Dispose();
                }
                return success;
            }

            /// <summary>
            /// Runs the start-up sequence in order. Each failed step returns early, some of them
            /// with an error message, and leaves DatabaseReady at its first value; only a complete
            /// run builds the report tables and sets the window title.
            /// </summary>
            public static void Start()
            {
                if (!CheckFiles())
                {
                    ShowError(StringTable.Resolve(504));
                    // Missing files are fatal: the process ends with a constant exit code before
                    // any database is opened.
                    Environment.Exit(Numbers.GetConstant(156));
                }

                //-----Check if Report is installed-----
                ReportInstalled = Numbers.GetConstant(160) != 0;
                // The runtime check runs alongside the rest of Start, and nothing in Start waits
                // for it.
                InitTask = new Task(InstallRuntimes);
                InitTask.Start();

                // Settings connection options; TryOpenSqlite reuses this builder later.
                settingsConnectionBuilder.DataSource = StringTable.Resolve(106);
                settingsConnectionBuilder.Pooling = Numbers.GetConstant(164) != 0;
                settingsConnectionBuilder.ReadUncommitted = Numbers.GetConstant(168) != 0;
                Database = new Functions.SqliteDataBase(settingsConnectionBuilder.ConnectionString);
                DatabaseReady = Numbers.GetConstant(172) != 0;
                // Without a settings connection Start stops silently, before Query is assigned.
                if (!Database.IsConnect) return;
                Query = Database.GetFreeQuery();
                // A version mismatch shows a three-part message and stops start-up.
                if (!CheckDatabaseVersion())
                {
                    // Aggregate joins the five pieces in order: message, line break, message, line
                    // break, message.
                    ShowError(new[]
                    {
                    StringTable.Resolve(557),
                    Environment.NewLine,
                    StringTable.Resolve(678),
                    Environment.NewLine,
                    StringTable.Resolve(705),
                }.Aggregate((first, second) => first + second));
                    return;
                }
                // The value VerifySignature returns comes from its read step; whether the
                // signature matched is kept in SignatureValid instead.
                if (!Startup.VerifySignature()) return;
                // Loads the backup settings, preferences, app settings and the list of schools;
                // the count checks below use the LoginDetails filled here.
                Startup.LoadLoginDetails();
                // CurSchool gets a starting constant before any school is chosen.
                Functions.MainFunctions.CurSchool = Numbers.GetConstant(200);
                // With no school entries, the default labels are loaded and a setup dialog is
                // shown, with the input language switched while it is open.
                if (Functions.MainFunctions.LoginDetails.Count == 0)
                {//NoDataBase
                    if (Startup.LoadDefaultLabels())
                    {
                        // The input language changes to one constant for the dialog and to another
                        // after the dialog closes.
                        Functions.MainFunctions.ChangeInputLanguage((Functions.Language)Numbers.GetConstant(204));
                        MainForm10 setupForm = new MainForm10();
                        // The dialog is modal, so Start waits here; LoginDetails.Count is read
                        // again afterwards, and that value chooses the next branch.
                        setupForm.ShowDialog();
                        setupForm.Dispose();
                        Functions.MainFunctions.ChangeInputLanguage((Functions.Language)Numbers.GetConstant(208));
                    }
                    else
                        ShowError(
                            StringTable.Resolve(843));
                }

                // When the count equals this constant, Start runs Cleanup and stops without
                // connecting a school.
                if (Functions.MainFunctions.LoginDetails.Count == Numbers.GetConstant(212))
                {
                    Cleanup();
                    return;
                }
                // For any count other than the next constant, the user picks a school in a modal
                // dialog; otherwise CurSchool is set directly.
                if (Functions.MainFunctions.LoginDetails.Count != Numbers.GetConstant(216))
                {//MoreThenOneDataBase
                    SchoolSelectForm selectForm = new SchoolSelectForm();
                    selectForm.ShowDialog();
                    selectForm.Dispose();
                }
                else
                    Functions.MainFunctions.CurSchool = Numbers.GetConstant(220);
                // Comparing CurSchool with a constant decides whether a school was chosen; the
                // other branch runs Cleanup and stops.
                if (Functions.MainFunctions.CurSchool != Numbers.GetConstant(224))
                {
                    // CurSchool is used as an index into LoginDetails, so it must be inside the
                    // list's range at this point.
                    Functions.MainFunctions.LoginDetailStruct loginDetail = Functions.MainFunctions.LoginDetails[Functions.MainFunctions.CurSchool];
                    // Connects the database file named in the chosen login entry; a failure shows
                    // an error and ends start-up.
                    if (!Startup.TryConnectSchool(loginDetail.DataBaseName))
                    {
                        ShowError(StringTable.Resolve(958));
                        return;
                    }

                    Startup.LoadSchoolInfo();
                    // School-based labels are built only when the first-run branch did not already
                    // install the default labels.
                    if (Functions.MainFunctions.Labels == null)
                        Functions.MainFunctions.Labels = new Functions.MainFunctions.GendersLabels(ShowLabels, AppDatabase.Context);

                    Startup.LoadClassSections();
                }
                else
                {
                    Startup.Cleanup();
                    return;
                }
                // BuildReportTables adds named tables to ReportData, so a second call in the same
                // run would fail on the duplicate names.
                Startup.BuildReportTables();
                // The title is a label text followed directly by the product version, with no
                // separator added here.
                WindowTitle = Functions.MainFunctions.Labels[StringTable.Resolve(1019)] +
                                                    Application.ProductVersion;
                DatabaseReady = Numbers.GetConstant(228) != 0;
            }

            /// <summary>
            /// Reads the Preferences rows through the shared Query and fills ConnectionConfig; with
            /// several rows the last one wins, and with no rows the credential fields keep their
            /// old values while loginState keeps its starting constant.
            /// </summary>
            static public void LoadPreferences()
            {
                Query.Cmd.CommandText = StringTable.Resolve(1366);
                Query.Dr = Query.Cmd.ExecuteReader();
                byte loginState = (byte)Numbers.GetConstant(256);
                while (Query.Dr.Read())
                {
                    // If either stored credential is null, both are cleared, so a half-saved pair
                    // is never used.
                    if (Query.Dr[StringTable.Resolve(1433)] == DBNull.Value ||
                        Query.Dr[StringTable.Resolve(1349)] == DBNull.Value)
                    {
                        AppDatabase.ConnectionConfig.UserName = null;
                        AppDatabase.ConnectionConfig.Password = null;
                        AppDatabase.ConnectionConfig.RememberCredentials = Numbers.GetConstant(260) != 0;
                    }
                    else
                    {
                        // The stored credentials are encrypted blobs, decrypted here with the
                        // default passphrase through Hashing.DecryptBytes.
                        AppDatabase.ConnectionConfig.UserName = AppDatabase.Hashing.DecryptBytes((byte[])Query.Dr[StringTable.Resolve(1433)]);
                        AppDatabase.ConnectionConfig.Password = AppDatabase.Hashing.DecryptBytes((byte[])Query.Dr[StringTable.Resolve(1349)]);
                        AppDatabase.ConnectionConfig.RememberCredentials = Numbers.GetConstant(264) != 0;
                    }
                    // The LoginState column sets Authenticated once the reader has been closed.
                    loginState = Convert.ToByte(Query.Dr[StringTable.Resolve(1450)]);
                }
                Query.Dr.Close();
                // The values 0 and 1 map to two constant results, and any other value leaves
                // Authenticated null.
                switch (loginState)
                {
                    case 0:
                        AppDatabase.ConnectionConfig.Authenticated = Numbers.GetConstant(268) != 0;
                        break;
                    case 1:
                        AppDatabase.ConnectionConfig.Authenticated = Numbers.GetConstant(272) != 0;
                        break;
                    default:
                        AppDatabase.ConnectionConfig.Authenticated = null;
                        break;
                }

            }

            /// <summary>Stores whether the start-up login is asked for again (LoginState 0) or remembered (1).</summary>
            public static void SaveCredentials(bool remember)
            {
                // Parameters are cleared before and after, so the shared command carries no
                // leftover parameters into this statement or the next one.
                Query.Cmd.Parameters.Clear();
                Query.Cmd.CommandText = "update Preferences set LoginState = :LoginState";
                // For example, remember = true writes 1 and false writes 0; the same parameter
                // also serves the insert below.
                Query.Cmd.Parameters.AddWithValue("LoginState", remember ? 1 : 0);
                if (Query.Cmd.ExecuteNonQuery() == 0)
                {
                    // The factory reset (MainForm.ClearConnectionsItem_Click) leaves Preferences empty.
                    Query.Cmd.CommandText = "insert into Preferences (LoginState) values (:LoginState)";
                    Query.Cmd.ExecuteNonQuery();
                }
                Query.Cmd.Parameters.Clear();
                // Keeps the in-memory state in step with the value just written.
                AppDatabase.ConnectionConfig.Authenticated = remember;
            }

            /// <summary>
            /// Fills the start-up state from the settings database in a fixed order: backup
            /// options, preferences, app settings, then the school login entries. Finally it tries
            /// to delete database files in the working directory, chosen by whether their names
            /// appear in that list.
            /// </summary>
            static void LoadLoginDetails()
            {
                Query.Cmd.CommandText = StringTable.Resolve(1461);
                Query.Dr = Query.Cmd.ExecuteReader();
                while (Query.Dr.Read())
                {
                    // With several rows, the last one wins for both backup settings.
                    Functions.MainFunctions.MustBackup = Convert.ToBoolean(Query.Dr[StringTable.Resolve(1546)]);
                    Functions.MainFunctions.CountBackup = Convert.ToByte(Query.Dr[StringTable.Resolve(1559)]);
                }
                Query.Dr.Close();
                // Called only after the previous reader is closed, because LoadPreferences reuses
                // the same Query.
                LoadPreferences();

                Query.Cmd.CommandText = StringTable.Resolve(1588);
                Query.Dr = Query.Cmd.ExecuteReader();

                while (Query.Dr.Read())
                {
                    // AppSettings takes the values of the last row read.
                    AppDatabase.AppSettings.Enabled =
                        Convert.ToBoolean(Query.Dr[StringTable.Resolve(1659)]);
                    AppDatabase.AppSettings.Value =
                        Convert.ToString(Query.Dr[StringTable.Resolve(1690)]);
                }
                Query.Dr.Close();
                // A new list is created on every call, so entries from an earlier load are
                // dropped.
                Functions.MainFunctions.LoginDetails = new List<Functions.MainFunctions.LoginDetailStruct>();
                Query.Cmd.CommandText = StringTable.Resolve(1705);
                Query.Dr = Query.Cmd.ExecuteReader();
                while (Query.Dr.Read())
                {
                    // The shared LoginDetail is reset for each row so that fields from the
                    // previous row do not carry over; Navigate keeps its reset value when its
                    // column is null.
                    Functions.MainFunctions.LoginDetail.ReSet();
                    Functions.MainFunctions.LoginDetail.SchoolLogin = Query.Dr[StringTable.Resolve(1750)].ToString();
                    if (Query.Dr[StringTable.Resolve(1771)] != DBNull.Value)
                        Functions.MainFunctions.LoginDetail.Navigate = AppDatabase.Hashing.DecryptBytes((byte[])Query.Dr[StringTable.Resolve(1771)]);
                    Functions.MainFunctions.LoginDetail.DataBaseName = Query.Dr[StringTable.Resolve(1788)].ToString();
                    Functions.MainFunctions.LoginDetails.Add(Functions.MainFunctions.LoginDetail);
                }
                Query.Dr.Close();

                // The paths from GetFiles are cut down to bare file names so that they can be
                // compared with the DataBaseName values.
                List<string> files = Directory.GetFiles(Environment.CurrentDirectory, StringTable.Resolve(1813)).ToList();
                for (int index = Numbers.GetConstant(276); index < files.Count; index += Numbers.GetConstant(280))
                {
                    files[index] = Path.GetFileName(files[index]);
                }
                List<string> databaseNames = Functions.MainFunctions.LoginDetails.Select(detail => detail.DataBaseName).ToList();
                // Each file is picked by comparing its presence among the DataBaseName values with
                // a constant; deletion is attempted for each picked file, and failures are passed
                // over.
                foreach (string file in files.Where(name => (databaseNames.Contains(name) ? 1 : 0) == Numbers.GetConstant(41665)))
                {
                    if (Functions.MainFunctions.TryToDeleteFile(file)) continue;
                }
            }

            /// <summary>
            /// Loads every class with its section name from the school context into ClassSections;
            /// a class name that repeats keeps the last section read.
            /// </summary>
            static void LoadClassSections()
            {
                var sections = from classInfo in AppDatabase.Context.ClassInfos
                               select new { classInfo.ClassName, classInfo.SectionName };
                foreach (var section in sections)
                {
                    ClassSections[section.ClassName] = section.SectionName;
                }
            }

            /// <summary>
            /// Disposes ReportData without setting it to null, then makes a backup when MustBackup
            /// was loaded as true.
            /// </summary>
            public static void Cleanup()
            {
                if (ReportData != null)
                    ReportData.Dispose();
                if (Functions.MainFunctions.MustBackup)
                {
                    BackupManager.CreateBackup(Numbers.GetConstant(316) != 0, null);
                }
            }

            /// <summary>
            /// Adds SchoolLogin values from LoginDetails, using loop bounds taken from constants,
            /// and preselects an entry once the combo holds more items than a constant.
            /// </summary>
            public static void FillSchoolCombo(ComboBox comboBox)
            {
                for (int index = Numbers.GetConstant(320); index < Functions.MainFunctions.LoginDetails.Count; index += Numbers.GetConstant(324))
                {
                    comboBox.Items.Add(Functions.MainFunctions.LoginDetails[index].SchoolLogin);
                }
                if (comboBox.Items.Count > Numbers.GetConstant(328))
                    comboBox.SelectedIndex = Numbers.GetConstant(332);
            }

            /// <summary>
            /// Loads all student IDs and all message student IDs into memory, runs a fixed command
            /// before and after the per-student loop, and sends one command for each selected
            /// student.
            /// </summary>
            public static void PurgeOrphanedRecords()
            {
                List<int> studentIds = AppDatabase.Context.StudentsInfos.Select(student => student.ID).ToList();
                List<int> messageStudentIds = AppDatabase.Context.Messages.Select(message => message.StudentId).ToList();
                AppDatabase.Context.ExecuteCommand(StringTable.Resolve(1825));
                // A student is selected by comparing whether its ID occurs among the message
                // student IDs with a constant; the int ID is inserted into the command text as its
                // number text.
                foreach (int studentId in studentIds.Where(id => (messageStudentIds.Contains(id) ? 1 : 0) == Numbers.GetConstant(41685)))
                {
                    // A failure for one student is ignored, so the remaining IDs are still
                    // processed.
                    try
                    {
                        AppDatabase.Context.ExecuteCommand(StringTable.Resolve(1838) + studentId + StringTable.Resolve(1198));
                    }
                    catch
                    {
                    }
                }
                // This closing command runs even when some per-student commands failed.
                AppDatabase.Context.ExecuteCommand(StringTable.Resolve(1917));
            }

            /// <summary>
            /// Disposes the settings connection only when it is connected; a Database that never
            /// connected stays referenced, and Query is not cleared.
            /// </summary>
            public static void CloseDatabase()
            {
                if (Database != null && Database.IsConnect)
                {
                    Database.Dispose();
                    Database = null;
                }
            }

            /// <summary>
            /// Closes and disposes the school context. A null context returns one constant, success
            /// returns another, and an exception returns a third while leaving Context assigned.
            /// </summary>
            public static bool DisposeMainContext()
            {
                if (AppDatabase.Context == null) return Numbers.GetConstant(364) != 0;
                try
                {
                    // Connection.Close is called only when the connection state equals a constant.
                    if ((int)AppDatabase.Context.Connection.State == Numbers.GetConstant(368))
                        AppDatabase.Context.Connection.Close();
                    AppDatabase.Context.Dispose();
                    AppDatabase.Context = null;
                    return Numbers.GetConstant(372) != 0;
                }
                catch
                {
                    return Numbers.GetConstant(376) != 0;
                }
            }

            /// <summary>
            /// Points schoolConnectionBuilder at the given database file and opens a new context on
            /// it; the builder keeps these settings for later TryOpenMainContext calls.
            /// </summary>
            public static bool TryConnectSchool(string databaseName)
            {
                // Cleared first, so keys from a previous school's connection string do not carry
                // over.
                schoolConnectionBuilder.Clear();
                schoolConnectionBuilder.DataSource = databaseName;
                schoolConnectionBuilder.Pooling = Numbers.GetConstant(380) != 0;
                schoolConnectionBuilder.ReadUncommitted = Numbers.GetConstant(384) != 0;
                try
                {
                    // Any previous Context is not disposed here; ResetConnections calls
                    // DisposeMainContext before it reopens.
                    AppDatabase.Context = new MainContext.MainData(schoolConnectionBuilder.ConnectionString);
                    AppDatabase.Context.Connection.Open();
                    return Numbers.GetConstant(388) != 0;
                }
                catch
                {
                    return Numbers.GetConstant(392) != 0;
                }
            }

            /// <summary>
            /// Reads the school details through the shared settings Query, not through the school
            /// context; the last row read wins, and a blank school name afterwards forces
            /// ShowLabels to a constant.
            /// </summary>
            public static void LoadSchoolInfo()
            {
                Query.Cmd.CommandText = StringTable.Resolve(1926);
                Query.Dr = Query.Cmd.ExecuteReader();
                while (Query.Dr.Read())
                {
                    SchoolName = Query.Dr[StringTable.Resolve(1750)].ToString();
                    SchoolCity = Query.Dr[StringTable.Resolve(1977)].ToString();
                    SchoolCountry = Query.Dr[StringTable.Resolve(2000)].ToString();
                    SchoolPrincipal = Query.Dr[StringTable.Resolve(2025)].ToString();
                    SchoolLogo = Query.Dr[StringTable.Resolve(2050)].ToString();
                    SchoolFooter = Query.Dr[StringTable.Resolve(2067)].ToString();
                    // Both flags are true when their column text differs from the same
                    // string-table value.
                    ShowHeader = Query.Dr[StringTable.Resolve(2090)].ToString() != StringTable.Resolve(2107);
                    ShowLabels = Query.Dr[StringTable.Resolve(482)].ToString() != StringTable.Resolve(2107);
                }
                Query.Dr.Close();
                if (string.IsNullOrWhiteSpace(SchoolName))
                    ShowLabels = Numbers.GetConstant(396) != 0;
            }

            /// <summary>
            /// Reads the stored encrypted credentials and signature, recomputes the signature, and
            /// sets SignatureValid from a byte comparison; a failure while reading leaves through
            /// the catch path.
            /// </summary>
            public static bool VerifySignature()
            {
                Query.Cmd.CommandText = StringTable.Resolve(2110);
                Query.Dr = Query.Cmd.ExecuteReader();
                try
                {
                    while (Query.Dr.Read())
                    {
                        // Casting a null column to byte[] throws, which sends a row with a missing
                        // value to the catch path; with several rows, the last one wins.
                        ProtectedData = (byte[])Query.Dr[StringTable.Resolve(1433)];
                        KeyMaterial = (byte[])Query.Dr[StringTable.Resolve(2175)];
                        SignatureBytes = (byte[])Query.Dr[StringTable.Resolve(2192)];
                    }
                    Query.Dr.Close();
                }
                catch
                {
                    return Numbers.GetConstant(400) != 0;
                }
                // The credentials are decrypted with the default passphrase, then joined to form
                // the passphrase for the signature.
                string userName = AppDatabase.Hashing.Decrypt(Convert.ToBase64String(ProtectedData), null);
                string password = AppDatabase.Hashing.Decrypt(Convert.ToBase64String(KeyMaterial), null);
                byte[] signature = SignatureBytes;
                bool expected = Numbers.GetConstant(404) != 0;
                // bool.ToString with the invariant culture yields True or False, and Encrypt gives
                // the same bytes for the same text and passphrase. The stored signature therefore
                // matches only if it was made from the same boolean text and the same user name
                // plus password.
                SignatureValid = (AppDatabase.Hashing.BytesEqual(signature, Convert.FromBase64String(AppDatabase.Hashing.Encrypt(expected.ToString(CultureInfo.InvariantCulture), userName + password))) ? 1 : 0) == Numbers.GetConstant(408);
                return Numbers.GetConstant(412) != 0;
            }

            /// <summary>
            /// Encrypts the user name and password with the default passphrase and builds a
            /// signature from a boolean text chosen by valid, with their concatenation as
            /// passphrase. All three blobs are written in one statement, and the cached fields
            /// change only after the write succeeds.
            /// </summary>
            public static bool UpdateSignature(string userName, string password, bool valid)
            {
                string encryptedUser = AppDatabase.Hashing.Encrypt(userName, null);
                string encryptedPassword = AppDatabase.Hashing.Encrypt(password, null);
                byte[] userBytes = Convert.FromBase64String(encryptedUser);
                byte[] passwordBytes = Convert.FromBase64String(encryptedPassword);
                string signatureText;
                // Both branches use the same formula and differ only in the constant that becomes
                // the signed boolean text.
                if (!valid)
                {
                    bool state = Numbers.GetConstant(416) != 0;
                    signatureText = AppDatabase.Hashing.Encrypt(state.ToString(CultureInfo.InvariantCulture), userName + password);
                }
                else
                {
                    bool state = Numbers.GetConstant(420) != 0;
                    signatureText = AppDatabase.Hashing.Encrypt(state.ToString(CultureInfo.InvariantCulture), userName + password);
                }
                byte[] signatureBytes = Convert.FromBase64String(signatureText);
                try
                {
                    // Clears old parameters from the shared command before binding the three
                    // blobs.
                    Query.Cmd.Parameters.Clear();
                    Query.Cmd.CommandText = StringTable.Resolve(2211);
                    SQLiteParameter userParameter = Query.Cmd.Parameters.AddWithValue(StringTable.Resolve(2367), userBytes);
                    SQLiteParameter passwordParameter = Query.Cmd.Parameters.AddWithValue(StringTable.Resolve(2378), passwordBytes);
                    SQLiteParameter signatureParameter = Query.Cmd.Parameters.AddWithValue(StringTable.Resolve(2395), signatureBytes);
                    int affected = Query.Cmd.ExecuteNonQuery();
                }
                catch
                {
                    // On a database error, ProtectedData, KeyMaterial and SignatureValid keep
                    // their previous values.
                    return Numbers.GetConstant(424) != 0;
                }
                ProtectedData = null;
                KeyMaterial = null;
                // Fresh arrays are copied from the new blobs, so a later RefreshSignature decrypts
                // the credentials just written.
                ProtectedData = new byte[userBytes.Length];
                KeyMaterial = new byte[passwordBytes.Length];
                Array.Copy(userBytes, ProtectedData, userBytes.Length);
                Array.Copy(passwordBytes, KeyMaterial, passwordBytes.Length);
                SignatureValid = valid;
                return Numbers.GetConstant(428) != 0;
            }

            /// <summary>
            /// Runs one fixed command on the school context and ignores any failure.
            /// </summary>
            public static void TryRunMaintenance()
            {
                try
                {
                    AppDatabase.Context.ExecuteCommand(StringTable.Resolve(2414));
                }
                catch
                {
                }
            }

            /// <summary>
            /// Appends code unchanged to a fixed command prefix and runs the result on the school
            /// context; failures are ignored, so callers receive no error.
            /// </summary>
            public static void ClearTable(string code)
            {
                try
                {
                    AppDatabase.Context.ExecuteCommand(StringTable.Resolve(2429) + code);
                }
                catch
                {
                }
            }

            /// <summary>
            /// Rewrites the stored credentials and keeps the current SignatureValid.
            /// </summary>
            public static bool UpdateSignature(string userName, string password)
            {
                bool valid = SignatureValid;
                return UpdateSignature(userName, password, valid);
            }

            /// <summary>
            /// Rewrites the signature for the cached credentials with a new validity; ProtectedData
            /// and KeyMaterial must already be set, because their decrypted text becomes the input.
            /// </summary>
            public static bool RefreshSignature(bool valid)
            {
                string userName = AppDatabase.Hashing.Decrypt(Convert.ToBase64String(ProtectedData), null);
                string password = AppDatabase.Hashing.Decrypt(Convert.ToBase64String(KeyMaterial), null);
                return UpdateSignature(userName, password, valid);
            }

            /// <summary>
            /// Builds a query from a fixed prefix, code and a suffix, then adds a constant to the
            /// first integer it returns. An empty result counts as 0, so a result of 41 gives 41
            /// plus that constant, and no row gives the constant alone.
            /// </summary>
            public static int NextRowId(string code)
            {
                IEnumerable<int> result = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(2454) + code + StringTable.Resolve(1335));
                int lastRowId = result.FirstOrDefault();
                return lastRowId + Numbers.GetConstant(444);
            }

            /// <summary>
            /// Returns the first integer from a query built around name, or 0 when the query yields
            /// nothing.
            /// </summary>
            public static int CountRecords(string name)
            {
                IEnumerable<int> result = AppDatabase.Context.ExecuteQuery<int>(StringTable.Resolve(2495) + name + StringTable.Resolve(1335));
                return result.FirstOrDefault();
            }

            /// <summary>
            /// Refills a tool-strip combo with the title as its first item, followed by class names
            /// ordered by ClassID, then selects the index given by a constant.
            /// </summary>
            public static void FillClassCombo(ToolStripComboBox comboBox, string title = "الصف")
            {
                var classes = from classInfo in AppDatabase.Context.ClassInfos
                              orderby classInfo.ClassID
                              select new { classInfo.ClassName };
                comboBox.Items.Clear();
                comboBox.Items.Add(title);
                foreach (var item in classes)
                {
                    comboBox.Items.Add(item.ClassName);
                }
                comboBox.SelectedIndex = Numbers.GetConstant(484);
            }

            /// <summary>
            /// Lists the distinct rooms of students in the given class in ascending order after the
            /// title entry; a class with no students shows only the title.
            /// </summary>
            public static void FillRoomCombo(ToolStripComboBox comboBox, int classId, string title = "الفصل")
            {
                var rooms = (from student in AppDatabase.Context.StudentsInfos
                             where student.Class == classId
                             select new { student.Room }).Distinct().OrderBy(room => room.Room);
                comboBox.Items.Clear();
                comboBox.Items.Add(title);
                foreach (var item in rooms)
                {
                    comboBox.Items.Add(item.Room);
                }
                comboBox.SelectedIndex = Numbers.GetConstant(528);
            }

            /// <summary>
            /// Joins subjects to students of the same class, so a subject appears only if its class
            /// has students; Distinct folds the one-row-per-student join, so 5 subjects and 30
            /// students give 150 joined rows reduced to at most 5 names.
            /// </summary>
            public static void FillSubjectCombo(ToolStripComboBox comboBox, int classId, string title = "المادة")
            {
                var subjects = (from item in AppDatabase.Context.ItemsInfos
                                join studentsInfo in AppDatabase.Context.StudentsInfos on item.Class equals studentsInfo.Class
                                where item.Class == classId
                                orderby item.ID
                                select new { item.ItemName }).Distinct();
                comboBox.Items.Clear();
                comboBox.Items.Add(title);
                foreach (var subject in subjects)
                {
                    comboBox.Items.Add(subject.ItemName);
                }
                comboBox.SelectedIndex = Numbers.GetConstant(624);
            }

            /// <summary>
            /// Fills a standard ComboBox the same way as the tool-strip overload above.
            /// </summary>
            public static void FillClassCombo(ComboBox comboBox, string title = "الصف")
            {
                var classes = from classInfo in AppDatabase.Context.ClassInfos
                              orderby classInfo.ClassID
                              select new { classInfo.ClassName };
                comboBox.Items.Clear();
                comboBox.Items.Add(title);
                foreach (var item in classes)
                {
                    comboBox.Items.Add(item.ClassName);
                }
                comboBox.SelectedIndex = Numbers.GetConstant(660);
            }

            /// <summary>
            /// ComboBox version of the room list: distinct rooms of the class, in ascending order,
            /// after the title.
            /// </summary>
            public static void FillRoomCombo(ComboBox comboBox, int classId, string title = "الفصل")
            {
                var rooms = (from student in AppDatabase.Context.StudentsInfos
                             where student.Class == classId
                             select new { student.Room }).Distinct().OrderBy(room => room.Room);
                comboBox.Items.Clear();
                comboBox.Items.Add(title);
                foreach (var item in rooms)
                {
                    comboBox.Items.Add(item.Room);
                }
                comboBox.SelectedIndex = Numbers.GetConstant(704);
            }

            /// <summary>
            /// ComboBox version of the subject list, with the same join and Distinct behaviour as
            /// the tool-strip overload.
            /// </summary>
            public static void FillSubjectCombo(ComboBox comboBox, int classId, string title = "المادة")
            {
                var subjects = (from item in AppDatabase.Context.ItemsInfos
                                join studentsInfo in AppDatabase.Context.StudentsInfos on item.Class equals studentsInfo.Class
                                where item.Class == classId
                                orderby item.ID
                                select new { item.ItemName }).Distinct();
                comboBox.Items.Clear();
                comboBox.Items.Add(title);
                foreach (var subject in subjects)
                {
                    comboBox.Items.Add(subject.ItemName);
                }
                comboBox.SelectedIndex = Numbers.GetConstant(800);
            }

            /// <summary>
            /// Narrows the subjects to those whose class has at least one student in the given
            /// room, and selects index 0, which is the title entry.
            /// </summary>
            public static void FillSubjectCombo(ComboBox comboBox, int classId, int room, string title)
            {
                var subjects = (from item in AppDatabase.Context.ItemsInfos
                                join studentsInfo in AppDatabase.Context.StudentsInfos on item.Class equals studentsInfo.Class
                                where item.Class == classId && studentsInfo.Room == room
                                orderby item.ID
                                select item.ItemName).Distinct();
                comboBox.Items.Clear();
                comboBox.Items.Add(title);
                foreach (string subject in subjects)
                {
                    comboBox.Items.Add(subject);
                }
                comboBox.SelectedIndex = 0;
            }

            /// <summary>
            /// Matches the exact name; returns 0 when no student has that name, and one of the
            /// matches when several share it.
            /// </summary>
            public static int FindStudentId(string studentName)
            {
                return (from student in AppDatabase.Context.StudentsInfos
                        where student.StudentName == studentName
                        select student.ID).FirstOrDefault();
            }

            /// <summary>
            /// Splits on a separator character taken from a constant and returns the trimmed part
            /// at a constant index when there are enough parts, otherwise null; a null value
            /// throws.
            /// </summary>
            public static string ExtractSecondSegment(string value)
            {
                string[] parts = value.Split((char)Numbers.GetConstant(1376));
                if (parts.Length >= Numbers.GetConstant(1380))
                    return parts[Numbers.GetConstant(1384)].Trim();
                return null;
            }

            /// <summary>
            /// Creates two named tables and adds string columns and one byte[] column to tables
            /// picked by constant indexes. It then reads a fixed image file into one new row; if
            /// the file is missing, the exception propagates out of Start.
            /// </summary>
            private static void BuildReportTables()
            {
                ReportData.Tables.Add(StringTable.Resolve(3048));
                ReportData.Tables[Numbers.GetConstant(1388)].Columns.Add(StringTable.Resolve(3063), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1392)].Columns.Add(StringTable.Resolve(3072), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1396)].Columns.Add(StringTable.Resolve(3081), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1400)].Columns.Add(StringTable.Resolve(3090), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1404)].Columns.Add(StringTable.Resolve(3099), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1408)].Columns.Add(StringTable.Resolve(3108), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1412)].Columns.Add(StringTable.Resolve(3117), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1416)].Columns.Add(StringTable.Resolve(3126), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1420)].Columns.Add(StringTable.Resolve(3135), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1424)].Columns.Add(StringTable.Resolve(3144), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1428)].Columns.Add(StringTable.Resolve(3155), typeof(string));
                ReportData.Tables.Add(StringTable.Resolve(3166));
                ReportData.Tables[Numbers.GetConstant(1432)].Columns.Add(StringTable.Resolve(3179), typeof(byte[]));
                ReportData.Tables[Numbers.GetConstant(1436)].Columns.Add(StringTable.Resolve(3188), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1440)].Columns.Add(StringTable.Resolve(3199), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1444)].Columns.Add(StringTable.Resolve(3210), typeof(string));
                ReportData.Tables[Numbers.GetConstant(1448)].Columns.Add(StringTable.Resolve(3221), typeof(string));
                DataRow imageRow;
                // The whole file is read into one array sized from the stream length and stored in
                // a column picked by a constant.
                using (FileStream stream = new FileStream(StringTable.Resolve(3232), (FileMode)Numbers.GetConstant(1452), (FileAccess)Numbers.GetConstant(1456)))
                {
                    byte[] imageBytes = new byte[stream.Length];
                    stream.Read(imageBytes, Numbers.GetConstant(1460), (int)stream.Length);
                    imageRow = ReportData.Tables[Numbers.GetConstant(1464)].NewRow();
                    imageRow[Numbers.GetConstant(1468)] = imageBytes;
                    stream.Close();
                }
                // The row is added after the stream has closed, since the bytes are already copied
                // into the array.
                ReportData.Tables[Numbers.GetConstant(1472)].Rows.Add(imageRow);
            }

            /// <summary>
            /// Copies grid rows into new rows of a report table, keeping the column index; hidden
            /// columns leave their cell unset, and null cell values become empty strings through
            /// Convert.ToString.
            /// </summary>
            public static void CopyGridRowsToReport(DataGridView grid)
            {
                for (int rowIndex = Numbers.GetConstant(1476); rowIndex < grid.RowCount; rowIndex += Numbers.GetConstant(1496))
                {
                    DataRow row = ReportData.Tables[Numbers.GetConstant(1480)].NewRow();
                    for (int columnIndex = Numbers.GetConstant(1484); columnIndex < grid.Columns.Count; columnIndex += Numbers.GetConstant(1488))
                    {
                        if (grid.Columns[columnIndex].Visible)
                        {
                            // Grid column i is written to table column i, so the report table
                            // needs a column at every position where the grid has a visible
                            // column.
                            row[columnIndex] = Convert.ToString(grid[columnIndex, rowIndex].Value);
                        }
                    }
                    ReportData.Tables[Numbers.GetConstant(1492)].Rows.Add(row);
                }
            }

            /// <summary>
            /// Returns the class name for the ID, or null when no class has that ID.
            /// </summary>
            public static string FindClassName(int classId)
            {
                return (from classInfo in AppDatabase.Context.ClassInfos
                        where classInfo.ClassID == classId
                        select classInfo.ClassName).FirstOrDefault();
            }

            /// <summary>
            /// Looks up a class ID by exact name first. If that yields 0, meaning no match, it
            /// normalises the name with string-table replacements and maps it through a fixed name
            /// table whose entries come in pairs, each pair sharing one ID.
            /// </summary>
            public static int FindClassId(string className)
            {
                int classId = (from classInfo in AppDatabase.Context.ClassInfos
                               where classInfo.ClassName == className
                               select classInfo.ClassID).FirstOrDefault();
                // A non-zero ID from the database is returned straight away.
                if (classId != 0)
                    return classId;
                className = className.Replace(StringTable.Resolve(3261), StringTable.Resolve(3264)).Replace(StringTable.Resolve(3267), StringTable.Resolve(3264));
                if (className != null)
                {
                    // The name table is built on first use and cached in LookupTables.IndexByName
                    // for later calls.
                    if (LookupTables.IndexByName == null)
                    {
                        Dictionary<string, int> indexByName = new Dictionary<string, int>(Numbers.GetConstant(1536));
                        indexByName.Add(StringTable.Resolve(3270), Numbers.GetConstant(1540));
                        indexByName.Add(StringTable.Resolve(3301), Numbers.GetConstant(1544));
                        indexByName.Add(StringTable.Resolve(3308), Numbers.GetConstant(1548));
                        indexByName.Add(StringTable.Resolve(3341), Numbers.GetConstant(1552));
                        indexByName.Add(StringTable.Resolve(3350), Numbers.GetConstant(1556));
                        indexByName.Add(StringTable.Resolve(3383), Numbers.GetConstant(1560));
                        indexByName.Add(StringTable.Resolve(3392), Numbers.GetConstant(1564));
                        indexByName.Add(StringTable.Resolve(3425), Numbers.GetConstant(1568));
                        indexByName.Add(StringTable.Resolve(3434), Numbers.GetConstant(1572));
                        indexByName.Add(StringTable.Resolve(3467), Numbers.GetConstant(1576));
                        indexByName.Add(StringTable.Resolve(3476), Numbers.GetConstant(1580));
                        indexByName.Add(StringTable.Resolve(3509), Numbers.GetConstant(1584));
                        LookupTables.IndexByName = indexByName;
                    }
                    int index;
                    if (LookupTables.IndexByName.TryGetValue(className, out index))
                    {
                        // Indexes map in pairs, so 0 and 1 get one ID, 2 and 3 the next, and so on
                        // up to 10 and 11; a name not in the table leaves classId at 0.
                        switch (index)
                        {
                            case 0:
                            case 1:
                                classId = Numbers.GetConstant(1588);
                                break;
                            case 2:
                            case 3:
                                classId = Numbers.GetConstant(1592);
                                break;
                            case 4:
                            case 5:
                                classId = Numbers.GetConstant(1596);
                                break;
                            case 6:
                            case 7:
                                classId = Numbers.GetConstant(1600);
                                break;
                            case 8:
                            case 9:
                                classId = Numbers.GetConstant(1604);
                                break;
                            case 10:
                            case 11:
                                classId = Numbers.GetConstant(1608);
                                break;
                        }
                    }
                }
                return classId;
            }

            /// <summary>
            /// Runs on InitTask and checks the installed products for two runtime entries. For each
            /// missing runtime whose installer file exists, it starts that setup and waits for it
            /// to finish. ReportInstalled is updated when the last exit code is 0 and when nothing
            /// was missing; any exception is swallowed.
            /// </summary>
            static void InstallRuntimes()
            {
                try
                {
                    List<string> products = Startup.GetInstalledProducts();
                    // The two flags start from constants and are overwritten when the matching
                    // product entry is absent.
                    bool needFirstRuntime = (byte)Numbers.GetConstant(1612) != 0;
                    bool needSecondRuntime = (byte)Numbers.GetConstant(1616) != 0;
                    if (!products.Contains(StringTable.Resolve(3518)))
                    {
                        needFirstRuntime = (byte)Numbers.GetConstant(1620) != 0;
                    }
                    if (!products.Contains(StringTable.Resolve(3611)))
                    {
                        needSecondRuntime = (byte)Numbers.GetConstant(1624) != 0;
                    }
                    if (needFirstRuntime || needSecondRuntime)
                    {
                        // exitCode starts from a constant and is replaced only when a setup
                        // actually runs.
                        int exitCode = Numbers.GetConstant(1628);
                        string setupPath;
                        if (needFirstRuntime)
                        {
                            if (File.Exists(StringTable.Resolve(3684)))
                            {
                                setupPath = StringTable.Resolve(3684);
                                // Starts the installer through a fixed program, with the setup
                                // path placed between fixed prefix and suffix arguments, then
                                // blocks this background thread until the installer exits.
                                using (Process process = Process.Start(StringTable.Resolve(3767), StringTable.Resolve(3790) + setupPath + StringTable.Resolve(3797)))
                                {
                                    if (process != null)
                                    {
                                        // WaitForInputIdle throws if the process has no graphical
                                        // interface, and the outer catch then ends the whole
                                        // check.
                                        process.WaitForInputIdle();
                                        process.WaitForExit();
                                        exitCode = process.ExitCode;
                                    }
                                    else
                                    {
                                        // When Process.Start returns null, exitCode is set from a
                                        // constant.
                                        exitCode = Numbers.GetConstant(1632);
                                    }
                                }
                            }
                        }
                        // The second setup runs only if exitCode is 0 at this point, so a failed
                        // first setup prevents it.
                        if (needSecondRuntime && exitCode == 0)
                        {
                            if (File.Exists(StringTable.Resolve(3806)))
                            {
                                setupPath = StringTable.Resolve(3806);
                                using (Process process = Process.Start(StringTable.Resolve(3767), StringTable.Resolve(3790) + setupPath + StringTable.Resolve(3797)))
                                {
                                    if (process != null)
                                    {
                                        process.WaitForInputIdle();
                                        process.WaitForExit();
                                        exitCode = process.ExitCode;
                                    }
                                    else
                                    {
                                        exitCode = Numbers.GetConstant(1636);
                                    }
                                }
                            }
                        }
                        // ReportInstalled changes only on a zero exit code; any other result
                        // leaves the value Start assigned.
                        if (exitCode == 0)
                        {
                            ReportInstalled = Numbers.GetConstant(1640) != 0;
                        }
                    }
                    else
                    {
                        ReportInstalled = Numbers.GetConstant(1644) != 0;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Symmetric text encryption with Rijndael, where the key and IV are both derived from a
        /// passphrase and a fixed salt through Rfc2898DeriveBytes; ciphertext is passed around as
        /// Base64 text or as its raw bytes.
        /// </summary>
        public static class Hashing
        {
            /// <summary>
            /// The salt and default passphrase are fixed for the process, so every caller that
            /// passes null as passphrase shares the same key.
            /// </summary>
            static private readonly byte[] salt = System.Text.Encoding.ASCII.GetBytes(StringTable.Resolve(3881));
            static private readonly string defaultPassphrase = StringTable.Resolve(3910);

            /// <summary>
            /// Byte-array wrapper: converts the bytes to Base64 and decrypts them with the default
            /// passphrase.
            /// </summary>
            public static string DecryptBytes(byte[] data)
            {
                return Decrypt(Convert.ToBase64String(data));
            }

            /// <summary>
            /// Encrypts with the default passphrase and returns the raw bytes instead of Base64
            /// text.
            /// </summary>
            public static byte[] EncryptToBytes(string text)
            {
                return Convert.FromBase64String(Encrypt(text));
            }

            /// <summary>
            /// Returns Base64 ciphertext; null or empty input returns an empty string without
            /// encrypting.
            /// </summary>
            public static string Encrypt(string plainText, string passphrase = null)
            {
                if (string.IsNullOrEmpty(plainText))
                {
                    return string.Empty;
                }

                string encrypted = null;
                System.Security.Cryptography.RijndaelManaged algorithm = null;
                if (passphrase == null)
                {
                    passphrase = defaultPassphrase;
                }

                try
                {
                    // The key and IV are taken in order from the same derived byte stream, so for
                    // a given passphrase both are identical on every call, which makes the output
                    // repeatable.
                    System.Security.Cryptography.Rfc2898DeriveBytes keyDerivation = new System.Security.Cryptography.Rfc2898DeriveBytes(passphrase, salt);
                    algorithm = new System.Security.Cryptography.RijndaelManaged();
                    algorithm.Key = keyDerivation.GetBytes(algorithm.KeySize / Numbers.GetConstant(1648));
                    algorithm.IV = keyDerivation.GetBytes(algorithm.BlockSize / Numbers.GetConstant(1652));
                    System.Security.Cryptography.ICryptoTransform encryptor = algorithm.CreateEncryptor(algorithm.Key, algorithm.IV);
                    using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                    {
                        using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
                        {
                            // The writer and then the crypto stream are disposed before ToArray,
                            // which flushes the final padded block into the memory stream; reading
                            // any earlier would miss that block.
                            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(cryptoStream))
                            {
                                writer.Write(plainText);
                            }
                        }
                        // MemoryStream.ToArray still works after the crypto stream has closed the
                        // memory stream.
                        encrypted = System.Convert.ToBase64String(memoryStream.ToArray());
                    };
                }
                finally
                {
                    if (algorithm != null)
                    {
                        // Clear releases the algorithm's resources whether or not encryption
                        // succeeded.
                        algorithm.Clear();
                    }
                }
                return encrypted;
            }

            /// <summary>
            /// Reverses Encrypt; null or empty input returns an empty string, while bad Base64 or a
            /// wrong passphrase usually throws out of this method, since the finally block only
            /// does cleanup.
            /// </summary>
            public static string Decrypt(string cipherText, string passphrase = null)
            {
                if (string.IsNullOrEmpty(cipherText))
                {
                    return string.Empty;
                }

                System.Security.Cryptography.RijndaelManaged algorithm = null;
                if (passphrase == null)
                {
                    passphrase = defaultPassphrase;
                }

                string decrypted;
                try
                {
                    // The key and IV must be derived exactly as in Encrypt, or the ciphertext
                    // cannot be read back.
                    System.Security.Cryptography.Rfc2898DeriveBytes keyDerivation = new System.Security.Cryptography.Rfc2898DeriveBytes(passphrase, salt);
                    algorithm = new System.Security.Cryptography.RijndaelManaged();
                    algorithm.Key = keyDerivation.GetBytes(algorithm.KeySize / Numbers.GetConstant(1660));
                    algorithm.IV = keyDerivation.GetBytes(algorithm.BlockSize / Numbers.GetConstant(1664));
                    System.Security.Cryptography.ICryptoTransform decryptor = algorithm.CreateDecryptor(algorithm.Key, algorithm.IV);
                    byte[] cipherBytes = System.Convert.FromBase64String(cipherText);
                    using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(cipherBytes))
                    {
                        using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
                        {
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(cryptoStream))
                            {
                                decrypted = reader.ReadToEnd();
                            }
                        }
                    };
                }
                finally
                {
                    if (algorithm != null)
                    {
                        algorithm.Clear();
                    }
                }
                return decrypted;
            }

            /// <summary>
            /// Compares two arrays byte by byte and stops at the first difference; different
            /// lengths end the check early, and a null argument throws.
            /// </summary>
            public static bool BytesEqual(byte[] first, byte[] second)
            {
                if (first.Length != second.Length)
                {
                    return Numbers.GetConstant(1672) != 0;
                }

                bool equal = Numbers.GetConstant(1676) != 0;
                for (short index = (short)Numbers.GetConstant(1680); index < first.Length; index += (short)Numbers.GetConstant(1688))
                {
                    if (first[index] != second[index])
                    {
                        equal = Numbers.GetConstant(1684) != 0;
                        break;
                    }
                }
                return equal;
            }
        }

        /// <summary>
        /// Enabled and Value are loaded by LoadLoginDetails from the last settings row read.
        /// </summary>
        public static class AppSettings
        {
            public static bool Enabled;
            public static string Value;
        }

        /// <summary>
        /// Credential state filled by LoadPreferences and SaveCredentials; Authenticated is null
        /// when the stored LoginState is neither 0 nor 1.
        /// </summary>
        public static class ConnectionConfig
        {
            public static string UserName;
            public static string Password;
            public static bool? Authenticated;
            public static bool RememberCredentials;
        }
    }
}
