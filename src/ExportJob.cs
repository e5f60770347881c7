using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Functions;

namespace StudentRecords
{
    /// <summary>
    /// Exports a school's skill results and attendance to the ministry's school system (the server
    /// DatabaseSession talks to). RunInBackground sends the results waiting in the export file
    /// (StringTable 8305: the transactions window writes the ones chosen there; without the file
    /// all the school's entered results are sent), a part at a time on a background thread, keeping
    /// what is left in the file so that a new job goes on where one stopped; at the end the file is
    /// gone and ExamResult.RPT lists the students whose results were sent. RunInForeground sends,
    /// for the students ExamResult.RPT lists, their days of absence, and returns when it is done.
    /// The caller polls IsFinished, shows Status meanwhile and reads ErrorTypes once finished.
    /// </summary>
    public class ExportJob : IDisposable
    {
        private const int PartSize = 100;
        private readonly DatabaseSession.Request request;
        private readonly string serverAddress;
        private volatile bool finished;
        private volatile bool needsRetry;
        private volatile bool disposed;
        private volatile string status = "";
        private MainFunctions.ErrorsTypes errorTypes;

        /// <summary>navigate: the school's link on the school system; null for the school open in the program.</summary>
        public ExportJob(string userName, string password, string serviceAddress, string navigate)
        {
            serverAddress = serviceAddress;
            request = new DatabaseSession.Request { UserName = userName, Password = password, Navigate = navigate ?? MainFunctions.LoginDetails[MainFunctions.CurSchool].Navigate };
        }

        public bool IsFinished
        {
            get { return finished; }
        }

        /// <summary>Set when the connection failed after part of the results had gone: a new job would go on with the rest.</summary>
        public bool NeedsRetry
        {
            get { return needsRetry; }
        }

        public MainFunctions.ErrorsTypes ErrorTypes
        {
            get { return errorTypes; }
        }

        public string Status
        {
            get { return status; }
        }

        /// <summary>Sends the attendance of the students of ExamResult.RPT, on the caller's thread.</summary>
        public void RunInForeground()
        {
            status = "جارٍ تصدير الحضور إلى نظام الوزارة...";
            try
            {
                request.Attendance = File.ReadAllLines("ExamResult.RPT").Select(student => new Attendance
                {
                    StudentValue = student,
                    Absences = AppDatabase.Context.ExecuteQuery<int>("select count(*) from T134 A join T001 S on S.ID = A.StudentID where S.StudentValue = {0}", student).First(),
                }).ToList();
                DatabaseSession.Post<int>(serverAddress, "attendance", request);
                status = "تم تصدير حضور " + request.Attendance.Count + " طالب إلى نظام الوزارة.";
                errorTypes = MainFunctions.ErrorsTypes.Successful;
            }
            catch (Exception ex)
            {
                Fail(ex);
            }
            finished = true;
        }

        /// <summary>Sends the results of the export file (made first from all entered results when there is none) on a background thread.</summary>
        public void RunInBackground()
        {
            if (!File.Exists(StringTable.Resolve(8305)))
            {
                Save(AppDatabase.Context.ExecuteQuery<MainFunctions.Skillsresults>("select S.StudentValue, K.SkillValue, R.Result, R.Period from T070 R join T001 S on S.ID = R.StudentID join T010 K on K.ID = R.SkillID where R.Result in (0, 1)").ToList());
            }
            status = "جارٍ تصدير النتائج إلى نظام الوزارة...";
            Thread thread = new Thread(SendResults);
            thread.IsBackground = true;
            thread.Start();
        }

        private void SendResults()
        {
            try
            {
                List<MainFunctions.Skillsresults> left;
                using (FileStream stream = File.OpenRead(StringTable.Resolve(8305)))
                    left = (List<MainFunctions.Skillsresults>)new BinaryFormatter().Deserialize(stream);
                int count = left.Count;
                HashSet<string> students = new HashSet<string>();
                while (left.Count > 0)
                {
                    if (disposed) throw new OperationCanceledException();
                    status = string.Format("تصدير النتائج إلى نظام الوزارة: {0} من {1}", count - left.Count, count);
                    request.Results = left.Take(PartSize).ToList();
                    DatabaseSession.Post<int>(serverAddress, "results", request);
                    students.UnionWith(request.Results.Select(result => result.StudentValue));
                    left = left.Skip(PartSize).ToList();
                    Save(left);
                    needsRetry = true;
                }
                File.Delete(StringTable.Resolve(8305));
                File.WriteAllLines("ExamResult.RPT", students);
                status = "تم تصدير " + count + " نتيجة إلى نظام الوزارة.";
                errorTypes = MainFunctions.ErrorsTypes.Successful;
            }
            catch (Exception ex)
            {
                Fail(ex);
            }
            finished = true;
        }

        /// <summary>
        /// The outcome of a failed export: a refused sign-in is NoSpecialIds, a school or session
        /// the account lacks NoTimetableOrSpecialIds, skills the school system does not have this
        /// year SkillsYear, no connection MktData, and anything else SaveData.
        /// </summary>
        private void Fail(Exception ex)
        {
            WebException web = ex as WebException;
            HttpWebResponse response = web == null ? null : web.Response as HttpWebResponse;
            if (ex is OperationCanceledException)
                errorTypes = MainFunctions.ErrorsTypes.Cancel;
            else if (web != null && response == null)
                errorTypes = MainFunctions.ErrorsTypes.MktData;
            else if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
                errorTypes = MainFunctions.ErrorsTypes.NoSpecialIds;
            else if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                errorTypes = MainFunctions.ErrorsTypes.NoTimetableOrSpecialIds;
            else if (response != null && response.StatusCode == HttpStatusCode.Conflict)
                errorTypes = MainFunctions.ErrorsTypes.SkillsYear;
            else
                errorTypes = MainFunctions.ErrorsTypes.SaveData;
            if (errorTypes != MainFunctions.ErrorsTypes.MktData) needsRetry = false;
            status = "تعذر التصدير إلى نظام الوزارة.";
        }

        private static void Save(List<MainFunctions.Skillsresults> results)
        {
            using (FileStream stream = File.Create(StringTable.Resolve(8305)))
                new BinaryFormatter().Serialize(stream, results);
        }

        /// <summary>Stops a running export after its current part (ErrorTypes Cancel).</summary>
        public void Dispose()
        {
            disposed = true;
        }

        /// <summary>A student's days of absence, as the attendance is exported.</summary>
        public sealed class Attendance
        {
            public string StudentValue;
            public int Absences;
        }
    }
}
