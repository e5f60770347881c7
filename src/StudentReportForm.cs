/*
 * Lets the user pick a class and, optionally, a room, then produces one of three student listings
 * depending on AppDatabase.Startup.ScreenMode. Load fills the class combo and a class change
 * refills the room combo. These handlers set the selectedClass and selectedRoom fields that
 * printButton_Click reads. Apart from the export case, each path queries students, writes a
 * heading cell and appends numbered rows to a table in the shared AppDatabase.Startup.ReportData
 * set, then shows ReportForm modally with ScreenMode switched. When the export box is checked, the
 * matching students are written to a Word document with the Open XML SDK, which is then opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MainContext;
using System.Collections;
using System.Resources;
using System.Globalization;

using Functions;
using Functions.Querys;

using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace StudentRecords
{
    /// <summary>
    /// The form has no state of its own beyond the two selection fields. The report data, screen
    /// mode and database context all live on AppDatabase, so this form and ReportForm share them.
    /// </summary>
    public sealed class StudentReportForm : Form
    {
        /// <summary>
        /// Class id looked up from the class combo's text. Zero is treated as "all classes" by
        /// every print path except the room-list path, which rejects it.
        /// </summary>
        private int selectedClass;

        /// <summary>
        /// Room number parsed from the room combo. It is written only by the room handler and the
        /// print paths, and the class handler never resets it. The export path therefore uses
        /// whatever value was last stored.
        /// </summary>
        private int selectedRoom;

        private IContainer components;

        private System.Windows.Forms.GroupBox optionsGroupBox;

        private System.Windows.Forms.Button printButton;

        private System.Windows.Forms.ComboBox roomComboBox;

        private System.Windows.Forms.ComboBox classComboBox;

        private System.Windows.Forms.CheckBox exportCheckBox;

        public StudentReportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The option string passed to FillClassCombo depends on whether ScreenMode matches a
        /// constant. In one screen mode, export checkbox visibility is reapplied from a constant,
        /// overriding the value set in InitializeComponent.
        /// </summary>
        private void StudentReportForm_Load(object sender, EventArgs e)
        {
            if (AppDatabase.Startup.ScreenMode == Numbers.GetConstant(15520))
            {
                exportCheckBox.Visible = Numbers.GetConstant(15524) != 0;
            }

            AppDatabase.Startup.FillClassCombo(classComboBox, AppDatabase.Startup.ScreenMode != Numbers.GetConstant(15528) ? global::StringTable.Resolve(15442) : global::StringTable.Resolve(34495));
        }

        /// <summary>
        /// Rooms are cleared before the class lookup, so after an unknown class the room combo
        /// stays empty. FindClassId uses the combo's display text, so the text must match what the
        /// lookup expects.
        /// </summary>
        private void classComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            roomComboBox.Items.Clear();

            selectedClass = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());

            if (selectedClass == 0)
            {
                return;
            }

            // The room combo is only filled for a non-zero class id. The first item it receives is
            // the option string chosen here, which the print paths detect by SelectedIndex == 0.
            AppDatabase.Startup.FillRoomCombo(roomComboBox, selectedClass, AppDatabase.Startup.ScreenMode != Numbers.GetConstant(15532) ? global::StringTable.Resolve(15442) : global::StringTable.Resolve(34512));
        }

        /// <summary>
        /// Branches on ScreenMode. The first and second comparisons select the contact list and the
        /// name list or Word export; any other mode builds the mobile list for one room.
        /// </summary>
        private void printButton_Click(object sender, EventArgs e)
        {
            if (AppDatabase.Startup.ScreenMode == Numbers.GetConstant(15536))
            {
                IEnumerable<StudentContactRow> students;

                // Three scopes share the same shape: all students, one class with room index 0, or
                // one class and one room. Each pairs a query with a heading written into a fixed
                // cell of the report data.
                if (selectedClass == 0)
                {
                    students = AppDatabase.Context.ExecuteQuery<StudentContactRow>(global::StringTable.Resolve(39057), new Object[] { });
                    // The heading goes into an existing cell addressed by table, row and column
                    // constants, so that row must already be present in ReportData before
                    // printing.
                    AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15544)].Rows[Numbers.GetConstant(15548)][Numbers.GetConstant(15552)] = Functions.MainFunctions.Labels[global::StringTable.Resolve(39845)];
                }
                else if (roomComboBox.SelectedIndex == 0)
                {
                    // The SQL text is built by concatenating stored string fragments around the
                    // numeric class id and, below, the room number.
                    students = AppDatabase.Context.ExecuteQuery<StudentContactRow>(global::StringTable.Resolve(39906) + selectedClass + global::StringTable.Resolve(40576), new Object[] { });
                    AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15560)].Rows[Numbers.GetConstant(15564)][Numbers.GetConstant(15568)] = Functions.MainFunctions.Labels[global::StringTable.Resolve(40748)] + classComboBox.SelectedItem;
                }
                else
                {
                    // Convert.ToInt32 parses the selected item, so room items must be numeric. For
                    // example, an item "3" gives 3. A non-numeric item throws, and nothing here
                    // catches it.
                    selectedRoom = Convert.ToInt32(roomComboBox.SelectedItem);

                    students = AppDatabase.Context.ExecuteQuery<StudentContactRow>(global::StringTable.Resolve(39906) + selectedClass + global::StringTable.Resolve(17823) + selectedRoom + global::StringTable.Resolve(40576), new Object[] { });

                    AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15600)].Rows[Numbers.GetConstant(15604)][Numbers.GetConstant(15608)] = Functions.MainFunctions.Labels[global::StringTable.Resolve(40805)] + selectedClass + global::StringTable.Resolve(22274) + selectedRoom;
                }

                // The row counter starts at one constant and grows by another per student. The
                // query's order therefore decides which student gets which number.
                int rowNumber = Numbers.GetConstant(15632);

                foreach (StudentContactRow student in students)
                {
                    // Each student becomes a new row appended to the report table. This method
                    // adds rows and never removes earlier ones.
                    DataRow row = AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15636)].NewRow();

                    row[Numbers.GetConstant(15640)] = rowNumber;
                    rowNumber += Numbers.GetConstant(15644);
                    row[Numbers.GetConstant(15648)] = student.StudentName;
                    row[Numbers.GetConstant(15652)] = student.IdentificationNumber;
                    // Class and room are joined with a shared separator string, the same one used
                    // in headings and in the Word export.
                    row[Numbers.GetConstant(15656)] = student.Class + global::StringTable.Resolve(22274) + student.Room;
                    row[Numbers.GetConstant(15660)] = student.Phone1;
                    row[Numbers.GetConstant(15664)] = student.Phone2;
                    row[Numbers.GetConstant(15668)] = student.Mobile;
                    AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15672)].Rows.Add(row);
                }

                // ScreenMode is switched for the duration of the modal ReportForm. Afterwards it
                // is set to a fixed constant rather than restored from a saved earlier value.
                AppDatabase.Startup.ScreenMode = Numbers.GetConstant(15676);
                ReportForm report = new ReportForm();
                report.ShowDialog();
                report.Dispose();
                AppDatabase.Startup.ScreenMode = Numbers.GetConstant(15680);
                return;
            }

            if (AppDatabase.Startup.ScreenMode == Numbers.GetConstant(15684))
            {
                // Unchecked, this path mirrors the contact list but loads StudentNameRow and fills
                // only the number, name and class/room columns. Checked, it exports to Word
                // instead.
                if (!exportCheckBox.Checked)
                {
                    IEnumerable<StudentNameRow> students;

                    if (selectedClass == 0)
                    {
                        students = AppDatabase.Context.ExecuteQuery<StudentNameRow>(global::StringTable.Resolve(40864), new Object[] { });
                        AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15692)].Rows[Numbers.GetConstant(15696)][Numbers.GetConstant(15700)] = Functions.MainFunctions.Labels[global::StringTable.Resolve(41212)];
                    }
                    else if (roomComboBox.SelectedIndex == 0)
                    {
                        students = AppDatabase.Context.ExecuteQuery<StudentNameRow>(global::StringTable.Resolve(41259) + selectedClass + global::StringTable.Resolve(40576), new Object[] { });
                        AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15708)].Rows[Numbers.GetConstant(15712)][Numbers.GetConstant(15716)] = Functions.MainFunctions.Labels[global::StringTable.Resolve(41541)] + classComboBox.SelectedItem;
                    }
                    else
                    {
                        selectedRoom = Convert.ToInt32(roomComboBox.SelectedItem);

                        students = AppDatabase.Context.ExecuteQuery<StudentNameRow>(global::StringTable.Resolve(41259) + selectedClass + global::StringTable.Resolve(17823) + selectedRoom + global::StringTable.Resolve(40576), new Object[] { });
                        AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15748)].Rows[Numbers.GetConstant(15752)][Numbers.GetConstant(15756)] = Functions.MainFunctions.Labels[global::StringTable.Resolve(41584)] + selectedClass + global::StringTable.Resolve(22274) + selectedRoom;
                    }

                    int rowNumber = Numbers.GetConstant(15780);

                    foreach (StudentNameRow student in students)
                    {
                        DataRow row = AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15784)].NewRow();

                        row[Numbers.GetConstant(15788)] = rowNumber;
                        rowNumber += Numbers.GetConstant(15792);
                        row[Numbers.GetConstant(15796)] = student.StudentName;
                        row[Numbers.GetConstant(15800)] = student.Class + global::StringTable.Resolve(22274) + student.Room;
                        AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(15804)].Rows.Add(row);
                    }

                    AppDatabase.Startup.ScreenMode = Numbers.GetConstant(15808);
                    ReportForm report = new ReportForm();
                    report.ShowDialog();
                    report.Dispose();
                    AppDatabase.Startup.ScreenMode = Numbers.GetConstant(15812);
                    return;
                }
                else
                {
                    String fileName;

                    using (SaveFileDialog saveDialog = new SaveFileDialog())
                    {
                        // The dialog's result is ignored. A cancelled dialog leaves FileName
                        // empty, which the blank check below turns into an early return.
                        saveDialog.ShowDialog();
                        fileName = saveDialog.FileName;
                    }

                    if (string.IsNullOrWhiteSpace(fileName))
                    {
                        return;
                    }

                    // Appends the stored extension only when the name lacks it. A name already
                    // ending with it is left unchanged.
                    if (!fileName.EndsWith(global::StringTable.Resolve(41629)))
                    {
                        fileName += global::StringTable.Resolve(41629);
                    }

                    WordprocessingDocument document = null;
                    try
                    {
                        // The export uses LINQ over StudentsInfos instead of SQL text. All three
                        // scopes order by class, room and name, and the query runs when the
                        // foreach below enumerates it.
                        IOrderedQueryable<StudentsInfo> students;

                        if (selectedClass == 0)
                        {
                            students = AppDatabase.Context.StudentsInfos.OrderBy(s => s.Class).ThenBy(s => s.Room).ThenBy(s => s.StudentName);
                        }
                        else if (selectedRoom == 0)
                        {
                            // This scope is chosen by selectedRoom being zero, not by the room
                            // combo's index as in the other paths.
                            students = AppDatabase.Context.StudentsInfos.Where(s => s.Class == selectedClass).OrderBy(s => s.Class).ThenBy(s => s.Room).ThenBy(s => s.StudentName);
                        }
                        else
                        {
                            students = AppDatabase.Context.StudentsInfos.Where(s => s.Class == selectedClass && s.Room == selectedRoom).OrderBy(s => s.Class).ThenBy(s => s.Room).ThenBy(s => s.StudentName);
                        }

                        // Create writes a new package at fileName. Anything in the rest of the try
                        // block that throws is reported by the outer catch, which closes the package.
                        document = WordprocessingDocument.Create(fileName, (WordprocessingDocumentType)Numbers.GetConstant(15904));

                        MainDocumentPart mainPart = document.AddMainDocumentPart();
                        mainPart.Document = new Document();
                        mainPart.Document.Body = new Body();

                        // The title is a single run of three text lines separated by Break
                        // elements. The middle line's prefix depends on ShowHeader and is followed
                        // by SchoolLogo; the last line shows SchoolName.
                        Run titleRun = new Run(new Text(global::StringTable.Resolve(41640)));
                        titleRun.Append(new Break());
                        titleRun.Append(new Text(AppDatabase.Startup.ShowHeader ? global::StringTable.Resolve(41752) + AppDatabase.Startup.SchoolLogo : global::StringTable.Resolve(41689) + AppDatabase.Startup.SchoolLogo));
                        titleRun.Append(new Break());
                        titleRun.Append(new Text(global::StringTable.Resolve(41813) + AppDatabase.Startup.SchoolName));

                        Paragraph titleParagraph = new Paragraph(titleRun);

                        String subtitle;

                        // The subtitle follows the same three scopes as the query above. The
                        // single-class case shows the class name from FindClassName, while the
                        // room case shows the raw numbers.
                        if (selectedClass == 0)
                        {
                            subtitle = global::StringTable.Resolve(41212);
                        }
                        else if (selectedRoom == 0)
                        {
                            subtitle = global::StringTable.Resolve(41826) + AppDatabase.Startup.FindClassName(selectedClass);
                        }
                        else
                        {
                            subtitle = global::StringTable.Resolve(41584) + selectedClass + global::StringTable.Resolve(22274) + selectedRoom;
                        }

                        Text subtitleText = new Text(subtitle);
                        Run subtitleRun = new Run();

                        RunProperties subtitleRunProperties = new RunProperties();
                        // The subtitle run carries an explicit right-to-left flag, its on/off
                        // value taken from a constant.
                        subtitleRunProperties.RightToLeftText = new RightToLeftText() { Val = new OnOffValue(Numbers.GetConstant(15976) != 0) };

                        subtitleRun.Append(subtitleRunProperties);
                        subtitleRun.Append(subtitleText);

                        Paragraph subtitleParagraph = new Paragraph();

                        // The paragraph style id is the form's hash code as invariant text. Each
                        // styled paragraph in the document reuses this same id.
                        subtitleParagraph.Append(new ParagraphProperties(new Justification() { Val = (JustificationValues)Numbers.GetConstant(16004) }) { ParagraphStyleId = new ParagraphStyleId() { Val = this.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture) } });
                        subtitleParagraph.Append(subtitleRun);

                        document.MainDocumentPart.Document.Body.Append(titleParagraph);
                        document.MainDocumentPart.Document.Body.Append(subtitleParagraph);

                        // One size value is shared by all six table borders, so one constant
                        // controls every border line.
                        UInt32Value borderSize = (uint)Numbers.GetConstant(16040);

                        Table table = new Table();

                        TableProperties tableProperties = new TableProperties(new TableBorders(
                            new TopBorder() { Val = new EnumValue<BorderValues>((BorderValues)Numbers.GetConstant(16060)), Size = borderSize },
                            new BottomBorder() { Val = new EnumValue<BorderValues>((BorderValues)Numbers.GetConstant(16068)), Size = borderSize },
                            new LeftBorder() { Val = new EnumValue<BorderValues>((BorderValues)Numbers.GetConstant(16076)), Size = borderSize },
                            new RightBorder() { Val = new EnumValue<BorderValues>((BorderValues)Numbers.GetConstant(16084)), Size = borderSize },
                            new InsideHorizontalBorder() { Val = new EnumValue<BorderValues>((BorderValues)Numbers.GetConstant(16092)), Size = borderSize },
                            new InsideVerticalBorder() { Val = new EnumValue<BorderValues>((BorderValues)Numbers.GetConstant(16100)), Size = borderSize }));

                        // Table alignment comes from a constant cast to TableRowAlignmentValues.
                        // The header and data rows below each get a fixed height from their own
                        // constants.
                        tableProperties.Append(new TableJustification() { Val = (TableRowAlignmentValues)Numbers.GetConstant(16104) });
                        table.Append(tableProperties);

                        TableRow headerRow = new TableRow();
                        headerRow.Append(new TableRowProperties(new TableRowHeight() { Val = (uint)Numbers.GetConstant(16124) }));

                        TableCell firstHeaderCell = new TableCell();
                        // Each header cell's width string is reused by the data cell in the same
                        // column. Changing one without the other would misalign the columns.
                        firstHeaderCell.Append(new TableCellProperties(new TableCellWidth() { Width = global::StringTable.Resolve(41873) }, new TableCellVerticalAlignment() { Val = (TableVerticalAlignmentValues)Numbers.GetConstant(16152) }));

                        firstHeaderCell.Append(new Paragraph(new ParagraphProperties(new Justification() { Val = (JustificationValues)Numbers.GetConstant(16188) }) { ParagraphStyleId = new ParagraphStyleId() { Val = this.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture) } }, new Run(new Text(global::StringTable.Resolve(41882)))));

                        TableCell secondHeaderCell = new TableCell();
                        secondHeaderCell.Append(new TableCellProperties(new TableCellWidth() { Width = global::StringTable.Resolve(41897) }, new TableCellVerticalAlignment() { Val = (TableVerticalAlignmentValues)Numbers.GetConstant(16232) }));

                        secondHeaderCell.Append(new Paragraph(new ParagraphProperties(new Justification() { Val = (JustificationValues)Numbers.GetConstant(16268) }) { ParagraphStyleId = new ParagraphStyleId() { Val = this.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture) } }, new Run(new Text(global::StringTable.Resolve(22471)))));

                        TableCell thirdHeaderCell = new TableCell();
                        thirdHeaderCell.Append(new TableCellProperties(new TableCellWidth() { Width = global::StringTable.Resolve(41906) }, new TableCellVerticalAlignment() { Val = (TableVerticalAlignmentValues)Numbers.GetConstant(16312) }));

                        // The third header text depends on ShowLabels. This column holds the
                        // student name in the data rows.
                        thirdHeaderCell.Append(new Paragraph(new ParagraphProperties(new Justification() { Val = (JustificationValues)Numbers.GetConstant(16348) }) { ParagraphStyleId = new ParagraphStyleId() { Val = this.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture) } }, new Run(new Text(AppDatabase.Startup.ShowLabels ? global::StringTable.Resolve(41938) : global::StringTable.Resolve(41915)))));

                        TableCell fourthHeaderCell = new TableCell();
                        fourthHeaderCell.Append(new TableCellProperties(new TableCellWidth() { Width = global::StringTable.Resolve(41959) }, new TableCellVerticalAlignment() { Val = (TableVerticalAlignmentValues)Numbers.GetConstant(16392) }));

                        fourthHeaderCell.Append(new Paragraph(new ParagraphProperties(new Justification() { Val = (JustificationValues)Numbers.GetConstant(16428) }) { ParagraphStyleId = new ParagraphStyleId() { Val = this.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture) } }, new Run(new Text(global::StringTable.Resolve(22445)))));

                        headerRow.Append(firstHeaderCell, secondHeaderCell, thirdHeaderCell, fourthHeaderCell);
                        table.Append(headerRow);

                        // The per-row number starts at a constant and is read into currentNumber
                        // before incrementing, so the first student gets the starting value
                        // itself.
                        Int32 studentNumber = Numbers.GetConstant(16472);

                        foreach (StudentsInfo student in students)
                        {
                            TableRow row = new TableRow();
                            row.Append(new TableRowProperties(new TableRowHeight() { Val = (uint)Numbers.GetConstant(16476) }));

                            // The first column of every data row is an empty paragraph, matching
                            // the width of the first header cell.
                            TableCell emptyCell = new TableCell();
                            emptyCell.Append(new TableCellProperties(new TableCellWidth() { Width = global::StringTable.Resolve(41873) }, new TableCellVerticalAlignment() { Val = (TableVerticalAlignmentValues)Numbers.GetConstant(16504) }));

                            emptyCell.Append(new Paragraph(new ParagraphProperties(new Justification() { Val = (JustificationValues)Numbers.GetConstant(16540) }) { ParagraphStyleId = new ParagraphStyleId() { Val = this.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture) } }, new Run(new Text(String.Empty))));

                            TableCell classCell = new TableCell();
                            classCell.Append(new TableCellProperties(new TableCellWidth() { Width = global::StringTable.Resolve(41897) }, new TableCellVerticalAlignment() { Val = (TableVerticalAlignmentValues)Numbers.GetConstant(16584) }));

                            // The class/room text is flagged right-to-left from a constant, like
                            // the subtitle, and uses the same separator as the printed reports.
                            classCell.Append(new Paragraph(new ParagraphProperties(new Justification() { Val = (JustificationValues)Numbers.GetConstant(16632) }) { ParagraphStyleId = new ParagraphStyleId() { Val = this.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture) } }, new Run(new RunProperties() { RightToLeftText = new RightToLeftText() { Val = new OnOffValue(Numbers.GetConstant(16604) != 0) } }, new Text(student.Class + global::StringTable.Resolve(22274) + student.Room))));

                            TableCell nameCell = new TableCell();
                            nameCell.Append(new TableCellProperties(new TableCellWidth() { Width = global::StringTable.Resolve(41906) }, new TableCellVerticalAlignment() { Val = (TableVerticalAlignmentValues)Numbers.GetConstant(16676) }));

                            // Unlike the other cells, the name paragraph has no properties, so it
                            // takes the document's default justification and style.
                            nameCell.Append(new Paragraph(new Run(new Text(student.StudentName))));

                            TableCell numberCell = new TableCell();
                            numberCell.Append(new TableCellProperties(new TableCellWidth() { Width = global::StringTable.Resolve(41959) }, new TableCellVerticalAlignment() { Val = (TableVerticalAlignmentValues)Numbers.GetConstant(16736) }));

                            Int32 currentNumber = studentNumber;
                            studentNumber = currentNumber + Numbers.GetConstant(16756);

                            numberCell.Append(new Paragraph(new ParagraphProperties(new Justification() { Val = (JustificationValues)Numbers.GetConstant(16776) }) { ParagraphStyleId = new ParagraphStyleId() { Val = this.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture) } }, new Run(new Text(currentNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)))));

                            row.Append(emptyCell, classCell, nameCell, numberCell);
                            table.Append(row);
                        }

                        // Save writes the document part and Dispose closes the package.
                        // Process.Start below then opens the file, so it must run after the file
                        // is closed.
                        document.MainDocumentPart.Document.Body.Append(table);
                        document.MainDocumentPart.Document.Save();
                        document.Dispose();

                        // A failure to open the file is reported on its own, so the export still
                        // counts as done and ShowSuccess still runs.
                        try
                        {
                            System.Diagnostics.Process.Start(fileName);
                        }
                        catch (Exception openException)
                        {
                            AppDatabase.Startup.ShowError(openException.Message);
                        }

                        AppDatabase.Startup.ShowSuccess();
                    }
                    catch (Exception exportException)
                    {
                        // The package is disposed here only when the failure happened before or
                        // during the dispose above.
                        if (document != null) document.Dispose();
                        AppDatabase.Startup.ShowError(exportException.Message);
                    }
                }
            }
            else
            {
                // The room mobile list needs a specific class and room. Both "all classes" and the
                // room combo's first item are rejected with a message.
                if (selectedClass == 0 || roomComboBox.SelectedIndex == 0)
                {
                    AppDatabase.Startup.ShowError(global::StringTable.Resolve(41968));
                    return;
                }

                selectedRoom = Convert.ToInt32(roomComboBox.SelectedItem);

                // Joins each student with its extension record by ID, keeping only matches. Rows
                // are filtered to the chosen class and room, ordered by name, and reduced to name
                // and mobile.
                var contacts = AppDatabase.Context.StudentsInfos.Join(AppDatabase.Context.StudentsInfoExts, s => s.ID, x => x.ID, (s, x) => new { student = s, studentsInfoExt = x }).Where(p => p.student.Class == selectedClass && p.student.Room == selectedRoom).OrderBy(p => p.student.StudentName).Select(p => new { p.student.StudentName, p.studentsInfoExt.Mobile });

                // The heading cell is built from a stored prefix, the class id, the separator and
                // the room number.
                AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(16928)].Rows[Numbers.GetConstant(16932)][Numbers.GetConstant(16936)] = global::StringTable.Resolve(42061) + selectedClass + global::StringTable.Resolve(22274) + selectedRoom;

                int rowNumber = Numbers.GetConstant(16960);

                foreach (var contact in contacts)
                {
                    DataRow row = AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(16964)].NewRow();

                    row[Numbers.GetConstant(16968)] = rowNumber;
                    rowNumber += Numbers.GetConstant(16972);
                    row[Numbers.GetConstant(16976)] = contact.StudentName;
                    row[Numbers.GetConstant(16980)] = contact.Mobile;
                    AppDatabase.Startup.ReportData.Tables[Numbers.GetConstant(16984)].Rows.Add(row);
                }

                // As in the other paths, ScreenMode is switched for the report dialog and then set
                // back to a constant.
                AppDatabase.Startup.ScreenMode = Numbers.GetConstant(16988);
                ReportForm report = new ReportForm();
                report.ShowDialog();
                report.Dispose();
                AppDatabase.Startup.ScreenMode = Numbers.GetConstant(16992);
            }
        }

        private void roomComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selections with an index below the threshold constant return early and leave
            // selectedRoom unchanged.
            if (roomComboBox.SelectedIndex < Numbers.GetConstant(16996))
            {
                return;
            }

            // Index 0 is the option entry, mapped to a constant. Any other index parses the item
            // text as a room number, which throws if the text is not numeric.
            selectedRoom = roomComboBox.SelectedIndex == 0 ? Numbers.GetConstant(17000) : Convert.ToInt32(roomComboBox.SelectedItem);
        }

        /// <summary>
        /// Disposes the designer container when the form is disposed explicitly, then lets the base
        /// Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)

                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the group box, combos, checkbox and button, and wires the Load,
        /// SelectedIndexChanged and Click handlers. Every size, position and flag comes from
        /// Numbers, and every name and caption comes from StringTable. Layout is suspended while
        /// controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            optionsGroupBox = new System.Windows.Forms.GroupBox();
            exportCheckBox = new System.Windows.Forms.CheckBox();
            roomComboBox = new System.Windows.Forms.ComboBox();
            classComboBox = new System.Windows.Forms.ComboBox();
            printButton = new System.Windows.Forms.Button();
            optionsGroupBox.SuspendLayout();
            SuspendLayout();
            optionsGroupBox.Controls.Add(exportCheckBox);
            optionsGroupBox.Controls.Add(roomComboBox);
            optionsGroupBox.Controls.Add(classComboBox);
            optionsGroupBox.Location = new System.Drawing.Point(Numbers.GetConstant(17004), Numbers.GetConstant(17008));
            optionsGroupBox.Name = global::StringTable.Resolve(14351);
            optionsGroupBox.Size = new System.Drawing.Size(Numbers.GetConstant(17012), Numbers.GetConstant(17016));
            optionsGroupBox.TabIndex = Numbers.GetConstant(17020);
            optionsGroupBox.TabStop = Numbers.GetConstant(17024) != 0;
            optionsGroupBox.Text = global::StringTable.Resolve(33701);
            exportCheckBox.Location = new System.Drawing.Point(Numbers.GetConstant(17028), Numbers.GetConstant(17032));
            exportCheckBox.Name = global::StringTable.Resolve(14587);
            exportCheckBox.Size = new System.Drawing.Size(Numbers.GetConstant(17036), Numbers.GetConstant(17040));
            exportCheckBox.TabIndex = Numbers.GetConstant(17044);
            exportCheckBox.Text = global::StringTable.Resolve(42098);
            exportCheckBox.UseVisualStyleBackColor = Numbers.GetConstant(17048) != 0;
            exportCheckBox.Visible = Numbers.GetConstant(17052) != 0;
            roomComboBox.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(17056);
            roomComboBox.FormattingEnabled = Numbers.GetConstant(17060) != 0;
            roomComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(17064), Numbers.GetConstant(17068));
            roomComboBox.Name = global::StringTable.Resolve(20743);
            roomComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(17072), Numbers.GetConstant(17076));
            roomComboBox.TabIndex = Numbers.GetConstant(17080);
            roomComboBox.SelectedIndexChanged += roomComboBox_SelectedIndexChanged;
            classComboBox.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(17084);
            classComboBox.FormattingEnabled = Numbers.GetConstant(17088) != 0;
            classComboBox.Location = new System.Drawing.Point(Numbers.GetConstant(17092), Numbers.GetConstant(17096));
            classComboBox.Name = global::StringTable.Resolve(20610);
            classComboBox.Size = new System.Drawing.Size(Numbers.GetConstant(17100), Numbers.GetConstant(17104));
            classComboBox.TabIndex = Numbers.GetConstant(17108);
            classComboBox.SelectedIndexChanged += classComboBox_SelectedIndexChanged;
            printButton.Location = new System.Drawing.Point(Numbers.GetConstant(17112), Numbers.GetConstant(17116));
            printButton.Name = global::StringTable.Resolve(14781);
            printButton.Size = new System.Drawing.Size(Numbers.GetConstant(17120), Numbers.GetConstant(17124));
            printButton.TabIndex = Numbers.GetConstant(17128);
            printButton.Text = global::StringTable.Resolve(33752);
            printButton.UseVisualStyleBackColor = Numbers.GetConstant(17132) != 0;
            printButton.Click += printButton_Click;
            AutoScaleMode = (System.Windows.Forms.AutoScaleMode)Numbers.GetConstant(17136);
            ClientSize = new System.Drawing.Size(Numbers.GetConstant(17140), Numbers.GetConstant(17144));
            Controls.Add(printButton);
            Controls.Add(optionsGroupBox);
            Font = new System.Drawing.Font(global::StringTable.Resolve(9686), Numbers.GetFloat(17148), (System.Drawing.FontStyle)Numbers.GetConstant(17152), (System.Drawing.GraphicsUnit)Numbers.GetConstant(17156), (byte)Numbers.GetConstant(17160));
            FormBorderStyle = (System.Windows.Forms.FormBorderStyle)Numbers.GetConstant(17164);
            MaximizeBox = Numbers.GetConstant(17168) != 0;
            MinimizeBox = Numbers.GetConstant(17172) != 0;
            Name = global::StringTable.Resolve(42131);
            RightToLeft = (System.Windows.Forms.RightToLeft)Numbers.GetConstant(17176);
            StartPosition = (System.Windows.Forms.FormStartPosition)Numbers.GetConstant(17180);
            Text = global::StringTable.Resolve(33778);
            Load += StudentReportForm_Load;
            optionsGroupBox.ResumeLayout(Numbers.GetConstant(17184) != 0);
            ResumeLayout(Numbers.GetConstant(17188) != 0);
        }
    }
}
