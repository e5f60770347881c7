/*
 * Lets the user pick an Access file, check a class code against it, and copy students and teachers
 * from the local database into that file. The file is opened and checked in OpenFileButton_Click
 * and kept in accessDatabase, which the check and import handlers need before they do anything.
 * ShowStudentCount writes the count or an error into studentCountLabel, and ImportButton_Click
 * reads that label's colour to decide whether to ask before going on. The two lookup maps are
 * filled once in the Load handler and read during the import. Statements run through
 * ExecuteCommand, and most of their results are combined into one final success or error message.
 */
namespace StudentRecords
{
    using Functions;
    using MainContext;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public sealed class MainForm6 : Form
    {
        /// <summary>
        /// The connection to the chosen Access file, or null when no file is open. It is disposed
        /// and replaced each time a new file is picked, and disposed when the form closes.
        /// </summary>
        private AccessDataBase accessDatabase;
        /// <summary>
        /// Saved at load so the working directory can be restored after the file dialog, which may
        /// change it.
        /// </summary>
        private string startupDirectory;
        /// <summary>
        /// Set by int.TryParse in the check and import handlers. It is concatenated into the count
        /// query and into the student, teacher and assignment inserts.
        /// </summary>
        private int classCode;
        private IContainer components;
        private Button importButton;
        private Button closeButton;
        private GroupBox optionsGroupBox;
        private CheckBox teachersCheckBox;
        private Label filePathLabel;
        private CheckBox studentsCheckBox;
        private Button openFileButton;
        private TextBox classCodeTextBox;
        private Label studentCountLabel;
        private Label studentCountCaptionLabel;
        private Button checkClassButton;
        private Label classCodeCaptionLabel;
        private readonly OpenFileDialog openFileDialog = new OpenFileDialog();
        /// <summary>
        /// Maps local nationality values to the codes looked up in the Access file. Keys are added
        /// once in FillNationalityCodes.
        /// </summary>
        private Dictionary<string, string> nationalityCodes = new Dictionary<string, string>();
        /// <summary>
        /// Maps a local teaching item name to the key that indexes itemIds during the assignment
        /// import.
        /// </summary>
        private Dictionary<string, string> itemCodes = new Dictionary<string, string>();

        public MainForm6()
        {
            this.InitializeComponent();
        }

        // # Close button: closes the form
        private void CloseButton_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Sets the shared command's text and runs it as a non-query. Any parameters already on Cmd
        /// stay attached, so callers add them before calling. Its result comes from one constant
        /// when the statement runs and from another when it throws, so a failing statement never
        /// escapes to the caller.
        /// </summary>
        private static bool ExecuteCommand(AccessDataBase database, string commandText)
        {
            try
            {
                database.Cmd.CommandText = commandText;
                database.Cmd.ExecuteNonQuery();
                return (Numbers.GetConstant(34349) != 0);
            }
            catch
            {
                return (Numbers.GetConstant(34353) != 0);
            }
        }

        // # Form load
        private void MainForm6_Load(object sender, EventArgs e)
        {
            // The captions depend on the ShowLabels startup setting. Each box is enabled only when
            // its local table has at least one row.
            this.studentsCheckBox.Text = (AppDatabase.Startup.ShowLabels ? StringTable.Resolve(73486) : StringTable.Resolve(80300));
            this.teachersCheckBox.Text = (AppDatabase.Startup.ShowLabels ? StringTable.Resolve(73443) : StringTable.Resolve(80343));
            this.studentsCheckBox.Enabled = AppDatabase.Context.StudentsInfoExts.Any<StudentsInfoExt>();
            this.teachersCheckBox.Enabled = AppDatabase.Context.Employees.Any<Employee>();
            this.openFileDialog.Filter = StringTable.Resolve(80386);
            // Must run before any file is opened, because OpenFileButton_Click restores this
            // directory.
            this.startupDirectory = Environment.CurrentDirectory;
            // Dictionary.Add throws on a repeated key, so these fills rely on running once per
            // form, which the Load event ensures.
            this.FillNationalityCodes();
            this.FillItemCodes();
        }

        // # Open access button: opens the access file
        private void OpenFileButton_Click(object sender, EventArgs e)
        {
            DialogResult result = this.openFileDialog.ShowDialog();
            // Restored before the result is checked, so a cancelled dialog also leaves the working
            // directory as it was.
            Environment.CurrentDirectory = this.startupDirectory;
            if ((result != DialogResult.OK) || string.IsNullOrEmpty(this.openFileDialog.FileName))
            {
                return;
            }
            // Releases the previous connection first, so only one Access file is open at a time.
            if (this.accessDatabase != null)
            {
                this.accessDatabase.Dispose();
            }
            this.accessDatabase = new AccessDataBase(this.openFileDialog.FileName);
            // On a failed connection or missing tables the field is reset to null, so the check
            // and import handlers report that no file is open. The path label changes only when a
            // file passes both checks.
            if (!this.accessDatabase.IsConnect)
            {
                this.accessDatabase.Dispose();
                this.accessDatabase = null;
                AppDatabase.Startup.ShowError(StringTable.Resolve(55978));
                return;
            }
            // The file is accepted only if TableExist succeeds for these four table names.
            if (!this.accessDatabase.TableExist(new string[] { StringTable.Resolve(56160), StringTable.Resolve(80429), StringTable.Resolve(80438), StringTable.Resolve(56044) }))
            {
                this.accessDatabase.Dispose();
                this.accessDatabase = null;
                AppDatabase.Startup.ShowError(StringTable.Resolve(80459));
                return;
            }
            this.filePathLabel.Text = this.openFileDialog.FileName;
        }

        // # Import class code button: checks the entered class code in access file and shows number of students in that class
        private void CheckClassButton_Click(object sender, EventArgs e)
        {
            if ((this.accessDatabase == null) || !this.accessDatabase.IsConnect)
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(80548));
                return;
            }
            // On a parse failure classCode is overwritten with a constant and focus returns to the
            // box, so the user can correct the entry.
            if (!int.TryParse(this.classCodeTextBox.Text, out this.classCode))
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(80613));
                this.classCode = Numbers.GetConstant(34377);
                this.classCodeTextBox.Focus();
                return;
            }
            this.ShowStudentCount();
        }

        /// <summary>
        /// Runs the count query for classCode and shows the result in studentCountLabel. The label
        /// is set to DarkBlue first and turns Red when the scalar is null, DBNull, or the query
        /// throws. ImportButton_Click treats Red as the sign that the class was not found.
        /// </summary>
        private void ShowStudentCount()
        {
            try
            {
                this.studentCountLabel.ForeColor = Color.DarkBlue;
                this.accessDatabase.Cmd.CommandText = StringTable.Resolve(80704) + this.classCode;
                if ((this.accessDatabase.Cmd.ExecuteScalar() != DBNull.Value) && (this.accessDatabase.Cmd.ExecuteScalar() != null))
                {
                    this.studentCountLabel.Text = this.accessDatabase.Cmd.ExecuteScalar().ToString();
                }
                else
                {
                    this.studentCountLabel.ForeColor = Color.Red;
                    this.studentCountLabel.Text = StringTable.Resolve(80803);
                }
            }
            catch
            {
                this.studentCountLabel.ForeColor = Color.Red;
                this.studentCountLabel.Text = StringTable.Resolve(80803);
            }
        }

        // # Import button: copies the students of the selected classes and the teachers from the local database into the Access file
        private void ImportButton_Click(object sender, EventArgs e)
        {
            // The checks run in order: an open file, at least one box ticked, then a numeric class
            // code. Any failure shows an error and returns before anything is written.
            if ((this.accessDatabase == null) || !this.accessDatabase.IsConnect)
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(80548));
                return;
            }
            if (!((this.studentsCheckBox.Checked || this.teachersCheckBox.Checked)))
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(55825));
                return;
            }
            if (!int.TryParse(this.classCodeTextBox.Text, out this.classCode))
            {
                AppDatabase.Startup.ShowError(StringTable.Resolve(80613));
                this.classCode = Numbers.GetConstant(34381);
                this.classCodeTextBox.Focus();
                return;
            }
            // Refreshes the count so the colour test below reflects the class code just parsed.
            this.ShowStudentCount();
            if (this.studentCountLabel.ForeColor == Color.Red)
            {
                // When the count is Red, a reply equal to the configured DialogResult ends the
                // import before any table is touched.
                if (MessageBox.Show(StringTable.Resolve(80844), StringTable.Resolve(80957), (MessageBoxButtons) Numbers.GetConstant(34385), (MessageBoxIcon) Numbers.GetConstant(34389), (MessageBoxDefaultButton) Numbers.GetConstant(34393), (MessageBoxOptions) Numbers.GetConstant(34397)) == (DialogResult) Numbers.GetConstant(34401))
                {
                    return;
                }
            }
            // The Enabled states of the buttons and option group are set here for the length of
            // the import. The finally block sets them again on every path.
            this.closeButton.Enabled = Numbers.GetConstant(34405) != 0;
            this.importButton.Enabled = Numbers.GetConstant(34409) != 0;
            this.optionsGroupBox.Enabled = Numbers.GetConstant(34413) != 0;
            // Each statement that empties or fills a table of the file tells whether it ran; the
            // import is reported done only when all of them did.
            bool written = true;
            try
            {
            if (this.studentsCheckBox.Checked)
            {
                // Shown modally. Its static SelectedValues is read further down to choose which
                // classes are written.
                using (ClassSelectionForm selectionForm = new ClassSelectionForm(Numbers.GetConstant(34417) != 0))
                {
                    selectionForm.ShowDialog();
                }
                // Inner joins drop students that have no StudentsInfo row or whose class has no
                // ClassInfo row. ToList runs the query in full before the Access writes begin.
                var students = (from cs in AppDatabase.Context.StudentsInfoExts
                                join si in AppDatabase.Context.StudentsInfos on cs.ID equals si.ID
                                join ci in AppDatabase.Context.ClassInfos on si.Class equals ci.ClassID
                                select new { ClassValue = ci.ClassValue, FirstNameAr = cs.FirstNameAr, FatherNameAr = cs.FatherNameAr, GrandfatherNameAr = cs.GrandfatherNameAr, LastNameAr = cs.LastNameAr, IdentificationNumber = cs.IdentificationNumber, Nationality = cs.Nationality, Class = si.Class, Room = si.Room }).ToList();
                // The compound &= on bool does not short-circuit, so each later statement still
                // runs after an earlier one fails.
                written &= ExecuteCommand(this.accessDatabase, StringTable.Resolve(80968));
                // Each width starts from a constant and grows to the longest value among all
                // joined students, not only those in selected classes. For example, a start of 30
                // and a longest first name of 42 characters gives 42.
                int firstNameLength = Numbers.GetConstant(34581);
                int fatherNameLength = Numbers.GetConstant(34585);
                int grandfatherNameLength = Numbers.GetConstant(34589);
                int lastNameLength = Numbers.GetConstant(34593);
                int identificationLength = Numbers.GetConstant(34597);
                foreach (var student in students)
                {
                    if (student.FirstNameAr.Length > firstNameLength)
                    {
                        firstNameLength = student.FirstNameAr.Length;
                    }
                    if (student.FatherNameAr.Length > fatherNameLength)
                    {
                        fatherNameLength = student.FatherNameAr.Length;
                    }
                    if (student.GrandfatherNameAr.Length > grandfatherNameLength)
                    {
                        grandfatherNameLength = student.GrandfatherNameAr.Length;
                    }
                    if (student.LastNameAr.Length > lastNameLength)
                    {
                        lastNameLength = student.LastNameAr.Length;
                    }
                    if (student.IdentificationNumber.Length > identificationLength)
                    {
                        identificationLength = student.IdentificationNumber.Length;
                    }
                }
                // These four statements pass the widths into the Access file. Their results are
                // not folded into written, so their outcome does not change the final message.
                ExecuteCommand(this.accessDatabase, StringTable.Resolve(81019) + firstNameLength + StringTable.Resolve(1198));
                ExecuteCommand(this.accessDatabase, StringTable.Resolve(81114) + fatherNameLength + StringTable.Resolve(1198));
                ExecuteCommand(this.accessDatabase, StringTable.Resolve(81209) + grandfatherNameLength + StringTable.Resolve(1198));
                ExecuteCommand(this.accessDatabase, StringTable.Resolve(81304) + lastNameLength + StringTable.Resolve(1198));
                foreach (var student in students)
                {
                    // Only students whose ClassValue is among the classes picked in the selection
                    // form are inserted.
                    if (ClassSelectionForm.SelectedValues.Contains(student.ClassValue))
                    {
                        // A nationality missing from the map falls back to one fixed code, which
                        // is then looked up in the Access file.
                        string nationalityCode = nationalityCodes.Keys.Contains(student.Nationality) ? nationalityCodes[student.Nationality] : StringTable.Resolve(81399);
                        this.accessDatabase.Cmd.CommandText = StringTable.Resolve(81408) + nationalityCode + StringTable.Resolve(26958);
                        // A null or DBNull lookup result falls back to a constant ID. Otherwise
                        // the scalar is converted to int.
                        int nationalityId = ((this.accessDatabase.Cmd.ExecuteScalar() != null) && (this.accessDatabase.Cmd.ExecuteScalar() != DBNull.Value)) ? Convert.ToInt32(this.accessDatabase.Cmd.ExecuteScalar()) : Numbers.GetConstant(34601);
                        // Values are added in the same order as the five ? marks in the insert,
                        // since unnamed parameters are matched by position.
                        this.accessDatabase.Cmd.Parameters.Clear();
                        this.accessDatabase.Cmd.Parameters.AddWithValue(null, student.IdentificationNumber);
                        this.accessDatabase.Cmd.Parameters.AddWithValue(null, student.FirstNameAr);
                        this.accessDatabase.Cmd.Parameters.AddWithValue(null, student.FatherNameAr);
                        this.accessDatabase.Cmd.Parameters.AddWithValue(null, student.GrandfatherNameAr);
                        this.accessDatabase.Cmd.Parameters.AddWithValue(null, student.LastNameAr);
                        // Builds the row from the principal, the five parameters, the nationality
                        // ID, class, room and the parsed classCode.
                        written &= ExecuteCommand(this.accessDatabase, StringTable.Resolve(81527) + AppDatabase.Startup.SchoolPrincipal + ", ?, ?, ?, ?, ?, " + nationalityId + StringTable.Resolve(24865) + student.Class + StringTable.Resolve(24865) + student.Room + StringTable.Resolve(81588) + this.classCode + StringTable.Resolve(81609));
                    }
                }
            }
            if (this.teachersCheckBox.Checked)
            {
                // Only employees whose EmployeeType equals this constant are written as teachers.
                int employeeType = Numbers.GetConstant(34693);
                var teachers = (from ac in AppDatabase.Context.Employees
                                where ac.EmployeeType == employeeType
                                select ac).ToList();
                written &= ExecuteCommand(this.accessDatabase, StringTable.Resolve(81624));
                foreach (Employee teacher in teachers)
                {
                    // The four name parts are joined with one separator into a single full-name
                    // parameter.
                    string fullName = string.Join(StringTable.Resolve(24223), new string[] { teacher.FirstNameAr, teacher.FatherNameAr, teacher.GrandfatherNameAr, teacher.LastNameAr });
                    this.accessDatabase.Cmd.Parameters.Clear();
                    this.accessDatabase.Cmd.Parameters.AddWithValue(null, teacher.IdentificationNumber);
                    this.accessDatabase.Cmd.Parameters.AddWithValue(null, fullName);
                    // Every teacher row carries the principal and the parsed classCode, followed
                    // by the ID and full-name parameters.
                    written &= ExecuteCommand(this.accessDatabase, StringTable.Resolve(81677) + AppDatabase.Startup.SchoolPrincipal + StringTable.Resolve(24865) + classCode + ", ?, ?)");
                }
                // The join yields one row per teaching record; employees without a matching
                // Teachings row are left out.
                var assignments = (from em in AppDatabase.Context.Employees
                                   join t in AppDatabase.Context.Teachings on em.IdentificationNumber equals t.TeacherId
                                   select new { ClassName = t.ClassName, Room = t.Room, ItemName = t.ItemName, TeacherId = t.TeacherId, FirstNameAr = em.FirstNameAr, FatherNameAr = em.FatherNameAr, GrandfatherNameAr = em.GrandfatherNameAr, LastNameAr = em.LastNameAr }).ToList();
                written &= ExecuteCommand(this.accessDatabase, StringTable.Resolve(81740));
                this.accessDatabase.Cmd.CommandText = StringTable.Resolve(81791);
                // Reads the item table of the Access file into itemIds. Where a key repeats, the
                // first row read wins.
                this.accessDatabase.Dr = this.accessDatabase.Cmd.ExecuteReader();
                Dictionary<string, int> itemIds = new Dictionary<string, int>();
                while ((this.accessDatabase.Dr != null) && this.accessDatabase.Dr.Read())
                {
                    if (!itemIds.Keys.Contains<string>(this.accessDatabase.Dr[StringTable.Resolve(82147)].ToString()))
                    {
                        itemIds.Add(this.accessDatabase.Dr[StringTable.Resolve(82147)].ToString(), Convert.ToInt32(this.accessDatabase.Dr[StringTable.Resolve(82166)]));
                    }
                }
                // The reader is closed before the inserts below reuse the same command.
                if (this.accessDatabase.Dr != null)
                {
                    this.accessDatabase.Dr.Close();
                }
                foreach (var assignment in assignments)
                {
                    // An assignment is written only when its item name is in itemCodes and the
                    // mapped code was found in the Access file.
                    if (this.itemCodes.Keys.Contains<string>(assignment.ItemName) && itemIds.Keys.Contains<string>(this.itemCodes[assignment.ItemName]))
                    {
                        // A class ID of 0 means the class name was not found, and the assignment
                        // is skipped.
                        int classId = AppDatabase.Startup.FindClassId(assignment.ClassName);
                        if (classId != 0)
                        {
                            string fullName = string.Join(StringTable.Resolve(24223), new string[] { assignment.FirstNameAr, assignment.FatherNameAr, assignment.GrandfatherNameAr, assignment.LastNameAr });
                            this.accessDatabase.Cmd.Parameters.Clear();
                            this.accessDatabase.Cmd.Parameters.AddWithValue(null, assignment.TeacherId);
                            this.accessDatabase.Cmd.Parameters.AddWithValue(null, fullName);
                            written &= ExecuteCommand(this.accessDatabase, StringTable.Resolve(82181) + AppDatabase.Startup.SchoolPrincipal + StringTable.Resolve(24865) + classCode + StringTable.Resolve(24865) + classId + StringTable.Resolve(24865) + assignment.Room + StringTable.Resolve(24865) + itemIds[this.itemCodes[assignment.ItemName]] + ", ?, ?)");
                        }
                    }
                }
            }
            // Reports success only when every statement folded into written went through.
            if (written)
            {
                AppDatabase.Startup.ShowSuccess();
            }
            else
            {
                AppDatabase.Startup.ShowError("تعذر كتابة بعض البيانات في ملف الوزارة.");
            }
            }
            finally
            {
                // The buttons and options come back also when the import stops on an error.
                this.closeButton.Enabled = Numbers.GetConstant(34949) != 0;
                this.importButton.Enabled = Numbers.GetConstant(34953) != 0;
                this.optionsGroupBox.Enabled = Numbers.GetConstant(34957) != 0;
            }
        }

        // # Closing form event
        private void MainForm6_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Errors while releasing the connection are swallowed so closing the form is never
            // blocked.
            if (this.accessDatabase != null)
            {
                try
                {
                    this.accessDatabase.Dispose();
                    this.accessDatabase = null;
                }
                catch
                {
                }
            }
            // The dialog is created with the form, so it is released here along with the
            // connection.
            this.openFileDialog.Dispose();
        }

        /// <summary>
        /// Each pair maps a local nationality value to its code in the Access file. Some entries
        /// map a value to itself.
        /// </summary>
        private void FillNationalityCodes()
        {
            this.nationalityCodes.Add(StringTable.Resolve(82242), StringTable.Resolve(82257));
            this.nationalityCodes.Add(StringTable.Resolve(82270), StringTable.Resolve(82285));
            this.nationalityCodes.Add(StringTable.Resolve(82298), StringTable.Resolve(82317));
            this.nationalityCodes.Add(StringTable.Resolve(82338), StringTable.Resolve(82353));
            this.nationalityCodes.Add(StringTable.Resolve(82366), StringTable.Resolve(82379));
            this.nationalityCodes.Add(StringTable.Resolve(82392), StringTable.Resolve(82411));
            this.nationalityCodes.Add(StringTable.Resolve(82428), StringTable.Resolve(82439));
            this.nationalityCodes.Add(StringTable.Resolve(82452), StringTable.Resolve(82465));
            this.nationalityCodes.Add(StringTable.Resolve(82476), StringTable.Resolve(82493));
            this.nationalityCodes.Add(StringTable.Resolve(82508), StringTable.Resolve(82523));
            this.nationalityCodes.Add(StringTable.Resolve(82536), StringTable.Resolve(82551));
            this.nationalityCodes.Add(StringTable.Resolve(82564), StringTable.Resolve(82585));
            this.nationalityCodes.Add(StringTable.Resolve(82602), StringTable.Resolve(82619));
            this.nationalityCodes.Add(StringTable.Resolve(82630), StringTable.Resolve(82645));
            this.nationalityCodes.Add(StringTable.Resolve(82658), StringTable.Resolve(82673));
            this.nationalityCodes.Add(StringTable.Resolve(82686), StringTable.Resolve(82701));
            this.nationalityCodes.Add(StringTable.Resolve(82714), StringTable.Resolve(82725));
            this.nationalityCodes.Add(StringTable.Resolve(82734), StringTable.Resolve(82747));
            this.nationalityCodes.Add(StringTable.Resolve(82758), StringTable.Resolve(82773));
            this.nationalityCodes.Add(StringTable.Resolve(82786), StringTable.Resolve(82799));
            this.nationalityCodes.Add(StringTable.Resolve(82810), StringTable.Resolve(82823));
            this.nationalityCodes.Add(StringTable.Resolve(82834), StringTable.Resolve(82845));
            this.nationalityCodes.Add(StringTable.Resolve(82854), StringTable.Resolve(82869));
            this.nationalityCodes.Add(StringTable.Resolve(82882), StringTable.Resolve(82893));
            this.nationalityCodes.Add(StringTable.Resolve(82902), StringTable.Resolve(82917));
            this.nationalityCodes.Add(StringTable.Resolve(82934), StringTable.Resolve(82947));
            this.nationalityCodes.Add(StringTable.Resolve(82958), StringTable.Resolve(82975));
            this.nationalityCodes.Add(StringTable.Resolve(82990), StringTable.Resolve(82990));
            this.nationalityCodes.Add(StringTable.Resolve(83001), StringTable.Resolve(83018));
            this.nationalityCodes.Add(StringTable.Resolve(83037), StringTable.Resolve(83048));
            this.nationalityCodes.Add(StringTable.Resolve(83059), StringTable.Resolve(83072));
            this.nationalityCodes.Add(StringTable.Resolve(83087), StringTable.Resolve(83102));
            this.nationalityCodes.Add(StringTable.Resolve(83119), StringTable.Resolve(83130));
            this.nationalityCodes.Add(StringTable.Resolve(83139), StringTable.Resolve(83148));
            this.nationalityCodes.Add(StringTable.Resolve(83159), StringTable.Resolve(83174));
            this.nationalityCodes.Add(StringTable.Resolve(83187), StringTable.Resolve(83196));
            this.nationalityCodes.Add(StringTable.Resolve(83207), StringTable.Resolve(83207));
            this.nationalityCodes.Add(StringTable.Resolve(83226), StringTable.Resolve(83226));
            this.nationalityCodes.Add(StringTable.Resolve(83239), StringTable.Resolve(83258));
            this.nationalityCodes.Add(StringTable.Resolve(83277), StringTable.Resolve(83286));
            this.nationalityCodes.Add(StringTable.Resolve(83297), StringTable.Resolve(83308));
            this.nationalityCodes.Add(StringTable.Resolve(83317), StringTable.Resolve(83328));
            this.nationalityCodes.Add(StringTable.Resolve(83339), StringTable.Resolve(83352));
            this.nationalityCodes.Add(StringTable.Resolve(83367), StringTable.Resolve(83380));
            this.nationalityCodes.Add(StringTable.Resolve(83395), StringTable.Resolve(83402));
            this.nationalityCodes.Add(StringTable.Resolve(83411), StringTable.Resolve(83420));
            this.nationalityCodes.Add(StringTable.Resolve(83429), StringTable.Resolve(83440));
            this.nationalityCodes.Add(StringTable.Resolve(83449), StringTable.Resolve(83460));
            this.nationalityCodes.Add(StringTable.Resolve(83473), StringTable.Resolve(83484));
            this.nationalityCodes.Add(StringTable.Resolve(83493), StringTable.Resolve(83493));
            this.nationalityCodes.Add(StringTable.Resolve(83502), StringTable.Resolve(83517));
            this.nationalityCodes.Add(StringTable.Resolve(83530), StringTable.Resolve(83537));
            this.nationalityCodes.Add(StringTable.Resolve(83546), StringTable.Resolve(83565));
            this.nationalityCodes.Add(StringTable.Resolve(83582), StringTable.Resolve(83597));
            this.nationalityCodes.Add(StringTable.Resolve(83610), StringTable.Resolve(83629));
        }

        /// <summary>
        /// Fills itemCodes with item-name pairs. Some entries map a name to itself.
        /// </summary>
        private void FillItemCodes()
        {
            this.itemCodes.Add(StringTable.Resolve(83646), StringTable.Resolve(83675));
            this.itemCodes.Add(StringTable.Resolve(83686), StringTable.Resolve(83713));
            this.itemCodes.Add(StringTable.Resolve(83722), StringTable.Resolve(83735));
            this.itemCodes.Add(StringTable.Resolve(83744), StringTable.Resolve(83775));
            this.itemCodes.Add(StringTable.Resolve(83788), StringTable.Resolve(83788));
            this.itemCodes.Add(StringTable.Resolve(83807), StringTable.Resolve(83807));
            this.itemCodes.Add(StringTable.Resolve(83822), StringTable.Resolve(83822));
        }

        /// <summary>
        /// Releases the designer container when disposing, then defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, puts the nine inner controls inside the option group, and wires
        /// the button, Load and FormClosing handlers. Layout stays suspended until all positions
        /// and sizes are set from constants.
        /// </summary>
        private void InitializeComponent()
        {
            this.importButton = new Button();
            this.closeButton = new Button();
            this.optionsGroupBox = new GroupBox();
            this.studentCountLabel = new Label();
            this.studentCountCaptionLabel = new Label();
            this.checkClassButton = new Button();
            this.classCodeTextBox = new TextBox();
            this.classCodeCaptionLabel = new Label();
            this.teachersCheckBox = new CheckBox();
            this.filePathLabel = new Label();
            this.studentsCheckBox = new CheckBox();
            this.openFileButton = new Button();
            this.optionsGroupBox.SuspendLayout();
            base.SuspendLayout();
            this.importButton.Location = new Point(Numbers.GetConstant(34961), Numbers.GetConstant(34965));
            this.importButton.Name = StringTable.Resolve(14502);
            this.importButton.Size = new Size(Numbers.GetConstant(34969), Numbers.GetConstant(34973));
            this.importButton.TabIndex = Numbers.GetConstant(34977);
            this.importButton.Text = StringTable.Resolve(56605);
            this.importButton.UseVisualStyleBackColor = Numbers.GetConstant(34981) != 0;
            this.importButton.Click += new EventHandler(this.ImportButton_Click);
            this.closeButton.Location = new Point(Numbers.GetConstant(34985), Numbers.GetConstant(34989));
            this.closeButton.Name = StringTable.Resolve(14534);
            this.closeButton.Size = new Size(Numbers.GetConstant(34993), Numbers.GetConstant(34997));
            this.closeButton.TabIndex = Numbers.GetConstant(35001);
            this.closeButton.Text = StringTable.Resolve(56590);
            this.closeButton.UseVisualStyleBackColor = Numbers.GetConstant(35005) != 0;
            this.closeButton.Click += new EventHandler(this.CloseButton_Click);
            this.optionsGroupBox.Controls.Add(this.studentCountLabel);
            this.optionsGroupBox.Controls.Add(this.studentCountCaptionLabel);
            this.optionsGroupBox.Controls.Add(this.checkClassButton);
            this.optionsGroupBox.Controls.Add(this.classCodeTextBox);
            this.optionsGroupBox.Controls.Add(this.classCodeCaptionLabel);
            this.optionsGroupBox.Controls.Add(this.teachersCheckBox);
            this.optionsGroupBox.Controls.Add(this.filePathLabel);
            this.optionsGroupBox.Controls.Add(this.studentsCheckBox);
            this.optionsGroupBox.Controls.Add(this.openFileButton);
            this.optionsGroupBox.Location = new Point(Numbers.GetConstant(35009), Numbers.GetConstant(35013));
            this.optionsGroupBox.Name = StringTable.Resolve(14351);
            this.optionsGroupBox.Size = new Size(Numbers.GetConstant(35017), Numbers.GetConstant(35021));
            this.optionsGroupBox.TabIndex = Numbers.GetConstant(35025);
            this.optionsGroupBox.TabStop = Numbers.GetConstant(35029) != 0;
            this.optionsGroupBox.Text = StringTable.Resolve(83849);
            this.studentCountLabel.BackColor = Color.White;
            this.studentCountLabel.ForeColor = Color.DarkBlue;
            this.studentCountLabel.Location = new Point(Numbers.GetConstant(35033), Numbers.GetConstant(35037));
            this.studentCountLabel.Name = StringTable.Resolve(32496);
            this.studentCountLabel.Size = new Size(Numbers.GetConstant(35041), Numbers.GetConstant(35045));
            this.studentCountLabel.TabIndex = Numbers.GetConstant(35049);
            this.studentCountLabel.TextAlign = (ContentAlignment) Numbers.GetConstant(35053);
            this.studentCountCaptionLabel.BackColor = Color.Transparent;
            this.studentCountCaptionLabel.Location = new Point(Numbers.GetConstant(35057), Numbers.GetConstant(35061));
            this.studentCountCaptionLabel.Name = StringTable.Resolve(14665);
            this.studentCountCaptionLabel.Size = new Size(Numbers.GetConstant(35065), Numbers.GetConstant(35069));
            this.studentCountCaptionLabel.TabIndex = Numbers.GetConstant(35073);
            this.studentCountCaptionLabel.Text = StringTable.Resolve(79680);
            this.studentCountCaptionLabel.TextAlign = (ContentAlignment) Numbers.GetConstant(35077);
            this.checkClassButton.Location = new Point(Numbers.GetConstant(35081), Numbers.GetConstant(35085));
            this.checkClassButton.Name = StringTable.Resolve(35413);
            this.checkClassButton.Size = new Size(Numbers.GetConstant(35089), Numbers.GetConstant(35093));
            this.checkClassButton.TabIndex = Numbers.GetConstant(35097);
            this.checkClassButton.Text = StringTable.Resolve(83974);
            this.checkClassButton.UseVisualStyleBackColor = Numbers.GetConstant(35101) != 0;
            this.checkClassButton.Click += new EventHandler(this.CheckClassButton_Click);
            this.classCodeTextBox.Location = new Point(Numbers.GetConstant(35105), Numbers.GetConstant(35109));
            this.classCodeTextBox.Name = StringTable.Resolve(14764);
            this.classCodeTextBox.Size = new Size(Numbers.GetConstant(35113), Numbers.GetConstant(35117));
            this.classCodeTextBox.TabIndex = Numbers.GetConstant(35121);
            this.classCodeTextBox.TextAlign = (HorizontalAlignment) Numbers.GetConstant(35125);
            this.classCodeCaptionLabel.BackColor = Color.Transparent;
            this.classCodeCaptionLabel.Location = new Point(Numbers.GetConstant(35129), Numbers.GetConstant(35133));
            this.classCodeCaptionLabel.Name = StringTable.Resolve(14705);
            this.classCodeCaptionLabel.Size = new Size(Numbers.GetConstant(35137), Numbers.GetConstant(35141));
            this.classCodeCaptionLabel.TabIndex = Numbers.GetConstant(35145);
            this.classCodeCaptionLabel.Text = StringTable.Resolve(83987);
            this.classCodeCaptionLabel.TextAlign = (ContentAlignment) Numbers.GetConstant(35149);
            this.teachersCheckBox.Location = new Point(Numbers.GetConstant(35153), Numbers.GetConstant(35157));
            this.teachersCheckBox.Name = StringTable.Resolve(14813);
            this.teachersCheckBox.Size = new Size(Numbers.GetConstant(35161), Numbers.GetConstant(35165));
            this.teachersCheckBox.TabIndex = Numbers.GetConstant(35169);
            this.teachersCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(35173) != 0;
            this.filePathLabel.BackColor = Color.White;
            this.filePathLabel.Location = new Point(Numbers.GetConstant(35177), Numbers.GetConstant(35181));
            this.filePathLabel.Name = StringTable.Resolve(14574);
            this.filePathLabel.Size = new Size(Numbers.GetConstant(35185), Numbers.GetConstant(35189));
            this.filePathLabel.TabIndex = Numbers.GetConstant(35193);
            this.filePathLabel.TextAlign = (ContentAlignment) Numbers.GetConstant(35197);
            this.studentsCheckBox.Location = new Point(Numbers.GetConstant(35201), Numbers.GetConstant(35205));
            this.studentsCheckBox.Name = StringTable.Resolve(14587);
            this.studentsCheckBox.Size = new Size(Numbers.GetConstant(35209), Numbers.GetConstant(35213));
            this.studentsCheckBox.TabIndex = Numbers.GetConstant(35217);
            this.studentsCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(35221) != 0;
            this.openFileButton.Location = new Point(Numbers.GetConstant(35225), Numbers.GetConstant(35229));
            this.openFileButton.Name = StringTable.Resolve(14781);
            this.openFileButton.Size = new Size(Numbers.GetConstant(35233), Numbers.GetConstant(35237));
            this.openFileButton.TabIndex = Numbers.GetConstant(35241);
            this.openFileButton.Text = StringTable.Resolve(56380);
            this.openFileButton.UseVisualStyleBackColor = Numbers.GetConstant(35245) != 0;
            this.openFileButton.Click += new EventHandler(this.OpenFileButton_Click);
            this.AutoScaleMode = (AutoScaleMode) Numbers.GetConstant(35249);
            this.ClientSize = new Size(Numbers.GetConstant(35253), Numbers.GetConstant(35257));
            base.Controls.Add(this.importButton);
            base.Controls.Add(this.closeButton);
            base.Controls.Add(this.optionsGroupBox);
            this.Font = new Font(StringTable.Resolve(38162), Numbers.GetFloat(35261), (FontStyle) Numbers.GetConstant(35265), (GraphicsUnit) Numbers.GetConstant(35269), (byte) Numbers.GetConstant(35273));
            base.FormBorderStyle = (FormBorderStyle) Numbers.GetConstant(35277);
            base.MaximizeBox = Numbers.GetConstant(35281) != 0;
            base.MinimizeBox = Numbers.GetConstant(35285) != 0;
            base.Name = StringTable.Resolve(84030);
            this.RightToLeft = (RightToLeft) Numbers.GetConstant(35289);
            base.StartPosition = (FormStartPosition) Numbers.GetConstant(35293);
            this.Text = StringTable.Resolve(84043);
            base.FormClosing += new FormClosingEventHandler(this.MainForm6_FormClosing);
            base.Load += new EventHandler(this.MainForm6_Load);
            this.optionsGroupBox.ResumeLayout(Numbers.GetConstant(35297) != 0);
            this.optionsGroupBox.PerformLayout();
            base.ResumeLayout(Numbers.GetConstant(35301) != 0);
        }
    }
}
