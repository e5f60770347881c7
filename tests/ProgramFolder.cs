using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StudentRecords.Tests
{
    /// <summary>
    /// A fresh copy of the program's folder (the databases and images the build puts beside it),
    /// made the current directory as the program expects, with the program's static state reset.
    /// </summary>
    public sealed class ProgramFolder : IDisposable
    {
        private static readonly string Built = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string previous = Environment.CurrentDirectory;
        public readonly string Root = Path.Combine(Path.GetTempPath(), "program-" + Guid.NewGuid().ToString("N"));

        public ProgramFolder()
        {
            Directory.CreateDirectory(Path.Combine(Root, "Resources"));
            foreach (string file in Directory.GetFiles(Built, "*.db"))
                File.Copy(file, Path.Combine(Root, Path.GetFileName(file)));
            foreach (string file in Directory.GetFiles(Path.Combine(Built, "Resources")))
                File.Copy(file, Path.Combine(Root, "Resources", Path.GetFileName(file)));
            Environment.CurrentDirectory = Root;
            // Mono's file dialogs open in the folder they last used, which an earlier test deleted.
            Type config = typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig");
            config.GetMethod("SetValue", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(null, new object[] { "FileDialog", "LastFolder", Root });
            AppDatabase.Context = null;
            AppDatabase.Startup.ReportData = new System.Data.DataSet();
            AppDatabase.Startup.ClassSections.Clear();
            AppDatabase.Startup.WindowTitle = null;
            AppDatabase.Startup.DatabaseReady = false;
            Functions.MainFunctions.Labels = null;
            Functions.MainFunctions.LoginDetails = null;
        }

        /// <summary>Registers a school as the first-run form would: its login and a new school database.</summary>
        public void AddSchool(string login, string databaseName)
        {
            File.Copy("SchoolTemplate.db", databaseName);
            Sql("Settings.db", "insert into TcSchoolLogin (SchoolLogin, DataBaseName) values ('" + login + "', '" + databaseName + "')");
        }

        public static object Sql(string database, string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }

        public void Dispose()
        {
            AppDatabase.Startup.DisposeMainContext();
            AppDatabase.Startup.CloseDatabase();
            Environment.CurrentDirectory = previous;
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    /// <summary>Answers the program's modal windows from inside their message loop.</summary>
    public static class Dialogs
    {
        /// <summary>Runs answer on the first window of type T that opens, once it is shown.</summary>
        public static void WhenShown<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        /// <summary>Closes the next message box and returns its text through the callback.</summary>
        public static void WhenMessage(Action<string> read)
        {
            WhenShown<Form>(form =>
            {
                string text = Field<string>(form, "msgbox_text");
                form.Close();
                read(text);
            }, form => form.GetType().Name == "MessageBoxForm");
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }
    }
}
