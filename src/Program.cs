namespace StudentRecords
{
    using System;
    using System.Windows.Forms;

    internal static class Program
    {
        /// <summary>
        /// Opens the settings and the school database, asks for the start-up login when the stored
        /// login state asks for it, runs the main window, and at the end makes the exit backup.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AppDatabase.Startup.Start();
            if (!AppDatabase.Startup.DatabaseReady) return;
            if (AppDatabase.ConnectionConfig.Authenticated == false)
            {
                using (LoginForm2 loginForm = new LoginForm2())
                {
                    loginForm.ShowDialog();
                }
                if (!AppDatabase.Startup.DatabaseReady) return;
            }
            Application.Run(new MainForm());
            AppDatabase.Startup.Cleanup();
        }
    }
}
