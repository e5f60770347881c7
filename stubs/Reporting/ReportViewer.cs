// Stand-in for the ReportViewer control (Microsoft.Reporting.WinForms), a report renderer that
// can't be had here. Placeholder until issue 8: only the members ReportForm calls are declared,
// and each throws NotImplementedException.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode
    {
        Normal,
        PrintLayout
    }

    public enum PageCountMode
    {
        Estimate,
        Actual
    }

    public class ReportViewer : Control
    {
        public ReportViewer()
        {
            throw new NotImplementedException("issue 8: ReportViewer stand-in");
        }

        public LocalReport LocalReport
        {
            get { throw new NotImplementedException("issue 8: ReportViewer stand-in, LocalReport"); }
        }

        public PageCountMode PageCountMode
        {
            get { throw new NotImplementedException("issue 8: ReportViewer stand-in, PageCountMode"); }
            set { throw new NotImplementedException("issue 8: ReportViewer stand-in, PageCountMode"); }
        }

        public void SetDisplayMode(DisplayMode mode)
        {
            throw new NotImplementedException("issue 8: ReportViewer stand-in, SetDisplayMode");
        }
    }

    public class LocalReport
    {
        public string ReportPath
        {
            get { throw new NotImplementedException("issue 8: ReportViewer stand-in, ReportPath"); }
            set { throw new NotImplementedException("issue 8: ReportViewer stand-in, ReportPath"); }
        }

        public ReportDataSourceCollection DataSources
        {
            get { throw new NotImplementedException("issue 8: ReportViewer stand-in, DataSources"); }
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            throw new NotImplementedException("issue 8: ReportViewer stand-in, SetParameters");
        }

        public void ReleaseSandboxAppDomain()
        {
            throw new NotImplementedException("issue 8: ReportViewer stand-in, ReleaseSandboxAppDomain");
        }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value, bool visible)
        {
            throw new NotImplementedException("issue 8: ReportViewer stand-in, ReportParameter");
        }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            throw new NotImplementedException("issue 8: ReportViewer stand-in, ReportDataSource");
        }
    }
}
