using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class MainForm4 : Form
    {
        public MainForm4()
        {
            throw new NotImplementedException("issue 5: server transactions form");
        }
    }
}
