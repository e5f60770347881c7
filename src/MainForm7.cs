using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class MainForm7 : Form
    {
        public MainForm7()
        {
            throw new NotImplementedException("issue 7: class administration form");
        }
    }
}
