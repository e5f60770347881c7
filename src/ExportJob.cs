using System;
using Functions;

namespace StudentRecords
{
    /// <summary>
    /// Sends the skill results to the ministry's school system (the server). Placeholder until issue 5.
    /// </summary>
    public class ExportJob : IDisposable
    {
        public ExportJob(string userName, string password, string serviceAddress, string navigate)
        {
            throw new NotImplementedException("issue 5: server export job");
        }

        public bool IsFinished
        {
            get { throw new NotImplementedException("issue 5: server export job, finished flag"); }
        }

        public bool NeedsRetry
        {
            get { throw new NotImplementedException("issue 5: server export job, retry flag"); }
        }

        public MainFunctions.ErrorsTypes ErrorTypes
        {
            get { throw new NotImplementedException("issue 5: server export job, error type"); }
        }

        public string Status
        {
            get { throw new NotImplementedException("issue 5: server export job, status text"); }
        }

        public void RunInForeground()
        {
            throw new NotImplementedException("issue 5: server export job, run in the foreground");
        }

        public void RunInBackground()
        {
            throw new NotImplementedException("issue 5: server export job, run in the background");
        }

        public void Dispose()
        {
            throw new NotImplementedException("issue 5: server export job, dispose");
        }
    }
}
