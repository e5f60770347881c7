using System;
using System.Windows.Forms;

namespace StudentRecords
{
    public class LoginForm : Form
    {
        public LoginForm()
        {
            throw new NotImplementedException("issue 4: server sign-in form");
        }
    }
}
