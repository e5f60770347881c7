using System;
using System.Collections.Generic;
using Functions;

namespace StudentRecords
{
    /// <summary>
    /// The program's client for the ministry's school system (the server). Placeholder until issue 4.
    /// </summary>
    public class DatabaseSession : IDisposable
    {
        public DatabaseSession(string userName, string password, string serviceAddress, string navigate)
        {
            throw new NotImplementedException("issue 4: server session (sign in to the school system)");
        }

        public bool IsLoaded
        {
            get { throw new NotImplementedException("issue 4: server session, classes loaded flag"); }
        }

        public bool IsCompleted
        {
            get { throw new NotImplementedException("issue 4: server session, completed flag"); }
        }

        public bool IsFinished
        {
            get { throw new NotImplementedException("issue 4: server session, finished flag"); }
        }

        public bool IsOpened
        {
            get { throw new NotImplementedException("issue 4: server session, opened flag"); }
        }

        public MainFunctions.ErrorsTypes ErrorTypes
        {
            get { throw new NotImplementedException("issue 4: server session, error type"); }
        }

        public string Status
        {
            get { throw new NotImplementedException("issue 4: server session, status text"); }
        }

        public void LoadClasses(List<MainFunctions.CClasses> classes)
        {
            throw new NotImplementedException("issue 4: server session, load classes and sections");
        }

        public void LoadSchoolLogins(Dictionary<string, string> schoolLogins)
        {
            throw new NotImplementedException("issue 4: server session, load school logins");
        }

        public void GetLastSelectedSession(Dictionary<string, string> sessions)
        {
            throw new NotImplementedException("issue 4: server session, last selected school sessions");
        }

        public void Start(MainFunctions.StudentsInfoExtList studentsList, Dictionary<string, string> translations)
        {
            throw new NotImplementedException("issue 4: server session, fetch extended student info");
        }

        public void SendAllData(MainFunctions.AllData allData, bool flag)
        {
            throw new NotImplementedException("issue 4: server session, send all data");
        }

        public void SendExtendedInfo(MainFunctions.StudentsInfoExtList studentsExtList)
        {
            throw new NotImplementedException("issue 4: server session, send extended student info");
        }

        public void Dispose()
        {
            throw new NotImplementedException("issue 4: server session, dispose");
        }
    }
}
