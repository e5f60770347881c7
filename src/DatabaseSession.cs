using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Threading;
using Functions;

namespace StudentRecords
{
    /// <summary>
    /// The program's client for the ministry's school system, at the settings' server address
    /// (AppSettings.Value; the stand-in is stubs/Server, whose Program.cs lists the operations).
    /// Each operation returns at once and works on a background thread, filling the caller's
    /// collection; the caller polls IsCompleted, shows Status meanwhile and reads ErrorTypes once
    /// it is done.
    /// </summary>
    public class DatabaseSession : IDisposable
    {
        private readonly Request request;
        private readonly string serverAddress;
        private volatile bool done;
        private volatile bool disposed;
        private volatile string status = "";
        private MainFunctions.ErrorsTypes errorTypes;

        public DatabaseSession(string userName, string password, string serviceAddress, string navigate)
        {
            serverAddress = serviceAddress;
            request = new Request { UserName = userName, Password = password, Navigate = navigate };
        }

        public bool IsCompleted
        {
            get { return done; }
        }

        public MainFunctions.ErrorsTypes ErrorTypes
        {
            get { return errorTypes; }
        }

        public string Status
        {
            get { return status; }
        }

        public void LoadClasses(List<MainFunctions.CClasses> classes)
        {
            Run(false, () => classes.AddRange(Call<List<MainFunctions.CClasses>>("classes")));
        }

        /// <summary>The account's school logins: name to the link (Navigate) of the school's current session.</summary>
        public void LoadSchoolLogins(Dictionary<string, string> schoolLogins)
        {
            Run(false, () =>
            {
                foreach (Link link in Call<List<Link>>("schools"))
                    schoolLogins[link.Name] = link.Navigate;
            });
        }

        /// <summary>
        /// Names the school's students in English (the students of studentsList.ClassValue, or all): each
        /// empty English name part, or every part with studentsList.TranslateAll, is looked up by its Arabic
        /// part in translations, and a student named in full is stored on the server. Students
        /// already in the list (a resumed run) are skipped; each one done is added to it. Unsuccess
        /// when some name part has no translation.
        /// </summary>
        public void Start(MainFunctions.StudentsInfoExtList studentsList, Dictionary<string, string> translations)
        {
            Run(true, () =>
            {
                request.ClassValue = studentsList.ClassValue;
                List<MainFunctions.StudentsInfoExt> students = Call<List<MainFunctions.StudentsInfoExt>>("students");
                bool allNamed = true;
                foreach (MainFunctions.StudentsInfoExt student in students)
                {
                    if (studentsList.StudentsInfoExts.Any(known => known.IdentificationNumber == student.IdentificationNumber)) continue;
                    status = string.Format("تسمية الطلاب بالإنجليزية: {0} من {1}", studentsList.StudentsInfoExts.Count + 1, students.Count);
                    student.FirstNameEn = Translate(student.FirstNameAr, student.FirstNameEn, studentsList.TranslateAll, translations);
                    student.FatherNameEn = Translate(student.FatherNameAr, student.FatherNameEn, studentsList.TranslateAll, translations);
                    student.GrandfatherNameEn = Translate(student.GrandfatherNameAr, student.GrandfatherNameEn, studentsList.TranslateAll, translations);
                    student.LastNameEn = Translate(student.LastNameAr, student.LastNameEn, studentsList.TranslateAll, translations);
                    MainFunctions.StudentsInfoExt stored = student;
                    if (new[] { student.FirstNameEn, student.FatherNameEn, student.GrandfatherNameEn, student.LastNameEn }.Any(string.IsNullOrEmpty))
                    {
                        allNamed = false;
                    }
                    else
                    {
                        request.Student = student;
                        stored = Call<MainFunctions.StudentsInfoExt>("names");
                    }
                    // A new list each time: the form saves the list it holds while this runs.
                    studentsList.StudentsInfoExts = new List<MainFunctions.StudentsInfoExt>(studentsList.StudentsInfoExts) { stored };
                }
                return allNamed ? MainFunctions.ErrorsTypes.Success : MainFunctions.ErrorsTypes.Unsuccess;
            });
        }

        /// <summary>
        /// Receives the school's data: each class not yet in allData (a resumed run keeps what
        /// came), then the scopes and teaching assignments, and with withEmployees the employees.
        /// </summary>
        public void LoadAllData(MainFunctions.AllData allData, bool withEmployees)
        {
            Run(false, () =>
            {
                List<MainFunctions.CClasses> classes = Call<List<MainFunctions.CClasses>>("classes");
                foreach (MainFunctions.CClasses schoolClass in classes)
                {
                    if (allData.Ditailses.Any(received => received.ClassValue == schoolClass.ClassValue)) continue;
                    status = string.Format("تحميل بيانات {0}: {1} من {2}", schoolClass.ClassName, allData.Ditailses.Count + 1, classes.Count);
                    request.ClassValue = schoolClass.ClassValue;
                    MainFunctions.Ditails details = Call<MainFunctions.Ditails>("class");
                    allData.Ditailses = new List<MainFunctions.Ditails>(allData.Ditailses) { details };
                }
                request.WithEmployees = withEmployees;
                SchoolData school = Call<SchoolData>("school");
                allData.Scopes = school.Scopes;
                allData.Employees = school.Employees;
                allData.Teachings = school.Teachings;
            });
        }

        /// <summary>Receives the extended information of the students of studentsExtList.ClassValue (or all) not yet in that list.</summary>
        public void LoadExtendedInfo(MainFunctions.StudentsInfoExtList studentsExtList)
        {
            Run(false, () =>
            {
                request.ClassValue = studentsExtList.ClassValue;
                List<MainFunctions.StudentsInfoExt> students = Call<List<MainFunctions.StudentsInfoExt>>("students");
                studentsExtList.StudentsInfoExts = studentsExtList.StudentsInfoExts.Concat(students.Where(student =>
                    !studentsExtList.StudentsInfoExts.Any(known => known.IdentificationNumber == student.IdentificationNumber))).ToList();
            });
        }

        /// <summary>Sends the school's subjects with their skills, a class (allData.Ditailses) at a time; the school system keeps them as the class's subjects.</summary>
        public void SendCourses(MainFunctions.AllData allData)
        {
            Run(false, () =>
            {
                foreach (MainFunctions.Ditails schoolClass in allData.Ditailses)
                {
                    status = "تصدير مواد " + schoolClass.ClassName;
                    request.Class = schoolClass;
                    Call<int>("courses");
                }
            });
        }

        /// <summary>Stops the running operation after its current call (ErrorTypes Cancel).</summary>
        public void Dispose()
        {
            disposed = true;
        }

        private static string Translate(string arabic, string english, bool translateAll, Dictionary<string, string> translations)
        {
            string translated;
            if (!translateAll && !string.IsNullOrEmpty(english)) return english;
            return arabic != null && translations.TryGetValue(arabic, out translated) ? translated : english;
        }

        private void Run(bool startJob, Action work)
        {
            Run(startJob, () =>
            {
                work();
                return MainFunctions.ErrorsTypes.None;
            });
        }

        /// <summary>
        /// Runs the work on a background thread and sets the outcome, then the done state last.
        /// Start's caller knows other failures than the rest: there a refused sign-in or school is
        /// Unsuccess, an unreachable server Timeout, and a faulty answer Error (which it retries).
        /// </summary>
        private void Run(bool startJob, Func<MainFunctions.ErrorsTypes> work)
        {
            status = "جارٍ الاتصال بنظام الوزارة...";
            Thread thread = new Thread(() =>
            {
                MainFunctions.ErrorsTypes outcome;
                try
                {
                    outcome = work();
                    status = "تم الاتصال بنظام الوزارة.";
                }
                catch (OperationCanceledException)
                {
                    outcome = MainFunctions.ErrorsTypes.Cancel;
                }
                catch (WebException ex)
                {
                    HttpWebResponse response = ex.Response as HttpWebResponse;
                    if (response == null)
                        outcome = startJob ? MainFunctions.ErrorsTypes.Timeout : MainFunctions.ErrorsTypes.ConnectingError;
                    else if (startJob)
                        outcome = response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.NotFound ? MainFunctions.ErrorsTypes.Unsuccess : MainFunctions.ErrorsTypes.Error;
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                        outcome = MainFunctions.ErrorsTypes.AuthFailed;
                    else if (response.StatusCode == HttpStatusCode.NotFound)
                        outcome = MainFunctions.ErrorsTypes.LoginDetailsError;
                    else
                        outcome = MainFunctions.ErrorsTypes.CommunicationError;
                    status = "تعذر الاتصال بنظام الوزارة.";
                }
                catch (Exception)
                {
                    outcome = startJob ? MainFunctions.ErrorsTypes.Error : MainFunctions.ErrorsTypes.CommunicationError;
                    status = "تعذر الاتصال بنظام الوزارة.";
                }
                errorTypes = outcome;
                done = true;
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>POSTs the request as JSON to the server's operation and reads the JSON answer.</summary>
        private T Call<T>(string operation)
        {
            if (disposed) throw new OperationCanceledException();
            return Post<T>(serverAddress, operation, request);
        }

        /// <summary>The call itself, also made by ExportJob.</summary>
        internal static T Post<T>(string serverAddress, string operation, Request request)
        {
            HttpWebRequest web = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(serverAddress), operation));
            web.Method = "POST";
            web.ContentType = "application/json; charset=utf-8";
            web.Timeout = 30000;
            using (Stream body = web.GetRequestStream())
                new DataContractJsonSerializer(typeof(Request)).WriteObject(body, request);
            using (WebResponse response = web.GetResponse())
            using (Stream answer = response.GetResponseStream())
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(answer);
        }

        public sealed class Request
        {
            public string UserName, Password, Navigate, ClassValue;
            public bool WithEmployees;
            public MainFunctions.StudentsInfoExt Student;
            public MainFunctions.Ditails Class;
            public List<MainFunctions.Skillsresults> Results;
            public List<ExportJob.Attendance> Attendance;
        }

        public sealed class Link
        {
            public string Name, Navigate;
        }

        public sealed class SchoolData
        {
            public List<MainFunctions.CScope> Scopes;
            public List<MainFunctions.CEmployee> Employees;
            public List<MainFunctions.CTeaching> Teachings;
        }
    }
}
