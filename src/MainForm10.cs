using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class MainForm10 : Form
    {
        public MainForm10()
        {
            throw new NotImplementedException("issue 4: first-run setup form (no school database yet)");
        }
    }
}
