// Stand-in for ShutDown.exe, the restart helper the program starts (MainForm.RestartApplication) with
// its folder as the argument: it waits until the program that started it has exited, then starts
// FollowUpStudents.exe from that folder again. It finds that program as its parent process (Linux /proc).
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

internal static class ShutDown
{
    private static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Environment.CurrentDirectory;
        string parent = State("self")[1];
        // The parent has exited once its /proc entry is gone or it is a zombie (state Z).
        while (File.Exists("/proc/" + parent + "/stat") && State(parent)[0] != "Z")
        {
            Thread.Sleep(200);
        }
        ProcessStartInfo start = new ProcessStartInfo(Path.Combine(folder, "FollowUpStudents.exe"));
        start.WorkingDirectory = folder;
        try
        {
            Process.Start(start);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("ShutDown: " + ex.Message);
        }
    }

    /// <summary>The fields of /proc/PID/stat after the command name: state, parent id, ...</summary>
    private static string[] State(string process)
    {
        try
        {
            string stat = File.ReadAllText("/proc/" + process + "/stat");
            return stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
        }
        catch (IOException)
        {
            return new[] { "Z", "0" };
        }
    }
}
