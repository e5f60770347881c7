/*
 * Builds a printable skills report from the result tables and paginates it through a
 * PrintDocument. Choosing a class fills the room and subject lists, and choosing a room fills the
 * student list; these choices feed selectedClass, selectedRoom and the selected item texts that
 * the predicate methods compare against. The print button loads every joined result, keeps those
 * that one chosen predicate accepts, and hands the list to the preview or the printer.
 * PrintDocument1PrintPage then draws one page per call, and keeps its place between calls in
 * recordIndex, rowNumber, groupSize and headerPrinted, which it resets after the last record.
 * DrawGroupHeader opens each student's block of rows, and FormClosing disposes the drawing
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Functions;
namespace StudentRecords
{
    public sealed partial class PrintForm : Form
    {
        private readonly string[] markerTexts = { StringTable.Resolve(38173), StringTable.Resolve(38184), StringTable.Resolve(38197), StringTable.Resolve(38210), StringTable.Resolve(38223), StringTable.Resolve(38236) };

        /// <summary>
        /// Indexed by a record's SuffixIndex, which the query fills from the result's period. The
        /// first entry is empty, so index 0 appends only the separator; for example, SuffixIndex 2
        /// appends the third entry.
        /// </summary>
        private readonly string[] suffixTexts = { String.Empty, StringTable.Resolve(20629), StringTable.Resolve(20656), StringTable.Resolve(20685), StringTable.Resolve(20714) };
        /// <summary>
        /// When a record's DisplayText matches this pattern, PrintPage draws that text with
        /// patternFormat instead of textFormat.
        /// </summary>
        public static readonly Regex TextPattern = new Regex(StringTable.Resolve(38339));
        /// <summary>
        /// Shared by every cell. Its Alignment carries over from one draw to the next, so each
        /// drawing step sets the alignment it needs before drawing.
        /// </summary>
        private readonly StringFormat textFormat = new StringFormat((StringFormatFlags)Numbers.GetConstant(14796));
        /// <summary>
        /// Only its LineAlignment is set, in the title block; its horizontal alignment stays at the
        /// StringFormat default.
        /// </summary>
        private readonly StringFormat patternFormat = new StringFormat();
        /// <summary>
        /// The fonts, the brush and the pen are created once per form and disposed in
        /// PrintFormFormClosing.
        /// </summary>
        private readonly Font bodyFont = new Font(StringTable.Resolve(38162), Numbers.GetSingle(14800), (FontStyle)Numbers.GetConstant(14804));
        private readonly Brush highlightBrush = new SolidBrush(Color.FromArgb(Numbers.GetConstant(14808), Numbers.GetConstant(14812), Numbers.GetConstant(14816)));
        private readonly Font headerFont = new Font(StringTable.Resolve(38249), Numbers.GetSingle(14872), (FontStyle)Numbers.GetConstant(14876));
        private readonly Pen borderPen = new Pen(Brushes.Black);
        /// <summary>
        /// Refilled from the database on each print click, so every report reflects the current
        /// data.
        /// </summary>
        private readonly List<StudentRecord> allRecords = new List<StudentRecord>();
        /// <summary>
        /// Set from the class list and read by every predicate and by the room handler's student
        /// query.
        /// </summary>
        private int selectedClass;
        /// <summary>
        /// Number of records in printRecords that belong to the current student (same name, class
        /// and room). A value of 0 makes the next row recount it.
        /// </summary>
        private int groupSize;
        /// <summary>
        /// The filtered list that PrintPage walks through, one record per row.
        /// </summary>
        private List<StudentRecord> printRecords;
        /// <summary>
        /// While false, the next page starts with the title block.
        /// </summary>
        private bool headerPrinted;
        /// <summary>
        /// Index of the next record to draw. It persists between PrintPage calls, and this is how
        /// each page continues where the last one stopped.
        /// </summary>
        private int recordIndex;
        /// <summary>
        /// The period selection taken at click time. Index 0 keeps every period in the query, and
        /// DrawGroupHeader shows the list entry at this index.
        /// </summary>
        private byte periodIndex;
        /// <summary>
        /// Reused rectangle that SetCellBounds fills and the following DrawString reads.
        /// </summary>
        private RectangleF cellBounds;
        private StudentRecord currentRecord;
        /// <summary>
        /// Convert.ToByte in the room handler throws if the selected room text is not a number from
        /// 0 to 255.
        /// </summary>
        private byte selectedRoom;
        /// <summary>
        /// Position inside the current student's group. The printed row number is derived from it,
        /// and a value of 0 marks the first row of a group.
        /// </summary>
        private int rowNumber;
        private String reportTitle;
        /// <summary>
        /// InitializeComponent must run first, because the controls whose texts are replaced here
        /// are created there. The lookups then overwrite the texts that the designer set.
        /// </summary>
        public PrintForm()
        {
            InitializeComponent();
            perStudentCheckBox.Text = MainFunctions.Labels[StringTable.Resolve(37876)];
            allStudentsCheckBox.Text = MainFunctions.Labels[StringTable.Resolve(37935)];
            Text = MainFunctions.Labels[StringTable.Resolve(38286)];
        }

        /// <summary>
        /// Only forwards to the base property, so assigning Text sets the window caption as on any
        /// Form.
        /// </summary>
        public sealed override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        private void PrintFormLoad(Object sender, EventArgs e)
        {
            // Fills the class list, whose entry at index 0 the print and class handlers treat as
            // "no class chosen".
            AppDatabase.Startup.FillClassCombo(classComboBox, StringTable.Resolve(32755));
            // Gives periodComboBox a selection before the first print, because Btn_printClick
            // reads its SelectedIndex and SelectedItem.
            periodComboBox.SelectedIndex = Numbers.GetConstant(12720);
        }

        /// <summary>
        /// Called once per page. It draws the title block if needed, then adds rows until the page
        /// is full or the records run out, and sets HasMorePages from what is left.
        /// </summary>
        private void PrintDocument1PrintPage(Object sender, PrintPageEventArgs e)
        {
            int pageWidth = e.MarginBounds.Width;
            int left = e.MarginBounds.Left;
            int top = e.MarginBounds.Top;
            int pageHeight = e.MarginBounds.Height;
            // Horizontal positions of the cells are fractions of the margin width, so the layout
            // scales with the paper size.
            int columnWidth = pageWidth / Numbers.GetConstant(13560);
            int currentY = Numbers.GetConstant(13564);
            // Moves the origin to the top-left corner of the margins, so all later coordinates are
            // relative to the margin box.
            e.Graphics.TranslateTransform(left, top);
            e.Graphics.TextRenderingHint = (TextRenderingHint)Numbers.GetConstant(13568);
            // The title block is drawn only while headerPrinted is false: once for the whole
            // report, or once per student when perStudentCheckBox is set.
            if (!headerPrinted)
            {
                textFormat.Alignment = (StringAlignment)Numbers.GetConstant(13572);
                textFormat.LineAlignment = (StringAlignment)Numbers.GetConstant(13576);
                patternFormat.LineAlignment = (StringAlignment)Numbers.GetConstant(13580);
                SetCellBounds(Numbers.GetConstant(13584), Numbers.GetConstant(13588), columnWidth - Numbers.GetConstant(13592), Numbers.GetConstant(13596));
                e.Graphics.DrawRectangle(borderPen, Numbers.GetConstant(13600), Numbers.GetConstant(13604), pageWidth, Numbers.GetConstant(13608));
                e.Graphics.DrawString(ReportForm.GetUmAlQuraDateText(), headerFont, Brushes.Black, cellBounds, textFormat);
                e.Graphics.DrawRectangle(Pens.Black, Numbers.GetConstant(13612), Numbers.GetConstant(13616), columnWidth - Numbers.GetConstant(13620), Numbers.GetConstant(13624));
                SetCellBounds(columnWidth + Numbers.GetConstant(13628), Numbers.GetConstant(13632), columnWidth - Numbers.GetConstant(13636), Numbers.GetConstant(13640));
                e.Graphics.DrawString(ReportForm.BuildReportTitle(), headerFont, Brushes.Black, cellBounds, textFormat);
                e.Graphics.DrawRectangle(Pens.Black, columnWidth + Numbers.GetConstant(13644), Numbers.GetConstant(13648), columnWidth - Numbers.GetConstant(13652), Numbers.GetConstant(13656));
                // Loaded from disk on every page that draws the title and disposed right after
                // drawing. A missing file throws while the page is being rendered.
                using (Image logo = Image.FromFile(StringTable.Resolve(3232)))
                    e.Graphics.DrawImage(logo, columnWidth - Numbers.GetConstant(13660), Numbers.GetConstant(13664), Numbers.GetConstant(13668), Numbers.GetConstant(13672));
                SetCellBounds(Numbers.GetConstant(13676), Numbers.GetConstant(13680), pageWidth, Numbers.GetConstant(13684));
                // In per-student mode the title names the student at recordIndex and the chosen
                // period, so each student's first page has its own title.
                if (!perStudentCheckBox.Checked) { e.Graphics.DrawString(reportTitle, headerFont, Brushes.Black, cellBounds, textFormat); }
                else { e.Graphics.DrawString(MainFunctions.Labels[StringTable.Resolve(37290)] + printRecords[recordIndex].StudentName + StringTable.Resolve(37339) + periodComboBox.SelectedItem, headerFont, Brushes.Black, cellBounds, textFormat); }
                e.Graphics.DrawRectangle(Pens.Black, Numbers.GetConstant(13708), Numbers.GetConstant(13712), pageWidth, Numbers.GetConstant(13716));
                currentY += Numbers.GetConstant(13720);
                headerPrinted = Numbers.GetConstant(13724) != 0;
            }
            // Both bounds matter: currentY stops at the page height, and recordIndex stops at the
            // end of the list.
            while (currentY < pageHeight && recordIndex < printRecords.Count)
            {
                RecordMatcher matcher = new RecordMatcher();
                textFormat.Alignment = (StringAlignment)Numbers.GetConstant(13728);
                matcher.targetRecord = printRecords[recordIndex];
                // A new group begins when the last group's rows are used up or after a reset. For
                // example, a student with 7 records gets groupSize 7, and after the seventh row
                // the next record triggers a recount.
                if (rowNumber == groupSize || groupSize == 0)
                {
                    rowNumber = Numbers.GetConstant(13732);
                    // Counts the matches across the whole list. Rows stay together only because
                    // the query sorts by class, room and name, which makes each student's records
                    // adjacent.
                    groupSize = printRecords.Where(matcher.Matches).Count();
                    // In per-student mode, reaching a new student ends the page and clears
                    // headerPrinted. recordIndex is not advanced, so the next page starts with a
                    // fresh title and this same record.
                    if (perStudentCheckBox.Checked && recordIndex != 0)
                    {
                        headerPrinted = Numbers.GetConstant(13736) != 0;
                        break;
                    }
                }
                String text;
                if (!showPeriodCheckBox.Checked)
                {
                    text = printRecords[recordIndex].DisplayText;
                }
                else
                {
                    // With showPeriodCheckBox set, a separator and the suffix from suffixTexts are
                    // appended; a SuffixIndex outside the array's range throws.
                    text = printRecords[recordIndex].DisplayText + StringTable.Resolve(37370) + suffixTexts[printRecords[recordIndex].SuffixIndex];
                }
                // Measures the wrapped height within the text column, so long skill names make
                // taller rows. rowHeight is the larger of this height and a fixed minimum.
                float textHeight = e.Graphics.MeasureString(text, bodyFont, pageWidth - columnWidth / Numbers.GetConstant(13740), textFormat).Height;
                int rowHeight = (int)(textHeight > Numbers.GetSingle(13744) ? textHeight : Numbers.GetSingle(13748));
                // When the group header plus the first row would pass the bottom edge, the page
                // ends here, so a header never sits alone at the foot of a page.
                if (rowNumber == 0 && currentY + Numbers.GetConstant(13752) + Numbers.GetConstant(13756) + rowHeight > pageHeight) break;
                // Draws the student's info and caption rows and advances currentY through the ref
                // parameter.
                if (rowNumber == 0) { DrawGroupHeader(e, ref currentY, Numbers.GetConstant(13760), pageWidth, columnWidth, Numbers.GetConstant(13764)); }
                // The row-number cell sits at the right edge, which suits right-to-left output.
                SetCellBounds(pageWidth - Numbers.GetConstant(13768), currentY, Numbers.GetConstant(13772), rowHeight);
                e.Graphics.DrawString(Convert.ToString(rowNumber + Numbers.GetConstant(13776)), bodyFont, Brushes.Black, cellBounds, textFormat);
                e.Graphics.DrawRectangle(Pens.Black, pageWidth - Numbers.GetConstant(13780), currentY, Numbers.GetConstant(13784), rowHeight);
                SetCellBounds(pageWidth - columnWidth / Numbers.GetConstant(13788), currentY, columnWidth / Numbers.GetConstant(13792) - Numbers.GetConstant(13796), rowHeight);
                e.Graphics.DrawString(printRecords[recordIndex].ClassName, bodyFont, Brushes.Black, cellBounds, textFormat);
                e.Graphics.DrawRectangle(Pens.Black, pageWidth - columnWidth / Numbers.GetConstant(13800), currentY, columnWidth / Numbers.GetConstant(13804) - Numbers.GetConstant(13808), rowHeight);
                textFormat.Alignment = (StringAlignment)Numbers.GetConstant(13812);
                SetCellBounds(Numbers.GetConstant(13816), currentY, pageWidth - columnWidth / Numbers.GetConstant(13820), rowHeight);
                // Records with one particular StatusCode get a highlighted background behind the
                // text cell.
                if (printRecords[recordIndex].StatusCode == Numbers.GetConstant(13824)) e.Graphics.FillRectangle(highlightBrush, Numbers.GetConstant(13828), currentY, pageWidth - columnWidth / Numbers.GetConstant(13832), rowHeight);
                e.Graphics.DrawString(text, bodyFont, Brushes.Black, cellBounds, TextPattern.IsMatch(printRecords[recordIndex].DisplayText) ? patternFormat : textFormat);
                e.Graphics.DrawRectangle(Pens.Black, Numbers.GetConstant(13836), currentY, pageWidth - columnWidth / Numbers.GetConstant(13840), rowHeight);
                currentY += rowHeight;
                rowNumber += Numbers.GetConstant(13844);
                recordIndex += Numbers.GetConstant(13848);
            }
            // When records remain, another PrintPage call follows. Otherwise the state is reset so
            // the same document can be rendered again from the start, as happens when printing
            // after a preview.
            if (recordIndex < printRecords.Count)
            {
                e.HasMorePages = Numbers.GetConstant(13852) != 0;
            }
            else
            {
                e.HasMorePages = Numbers.GetConstant(13856) != 0;
                headerPrinted = Numbers.GetConstant(13860) != 0;
                recordIndex = Numbers.GetConstant(13864);
                rowNumber = Numbers.GetConstant(13868);
                groupSize = Numbers.GetConstant(13872);
            }
        }

        /// <summary>
        /// Draws two rows for the student at recordIndex. The first holds the labels and values for
        /// the name, period and class/room; the second holds the column captions. currentY ends
        /// below both rows.
        /// </summary>
        private void DrawGroupHeader(PrintPageEventArgs e, ref int currentY, int rowHeight, int pageWidth, int columnWidth, int lastColumnWidth)
        {
            textFormat.Alignment = (StringAlignment)Numbers.GetConstant(13876);
            currentY = currentY + Numbers.GetConstant(13880);
            SetCellBounds(pageWidth - Numbers.GetConstant(13884), currentY, Numbers.GetConstant(13888), rowHeight);
            e.Graphics.FillRectangle(Brushes.DarkGray, pageWidth - Numbers.GetConstant(13892), currentY, Numbers.GetConstant(13896), rowHeight);
            e.Graphics.DrawRectangle(Pens.Black, pageWidth - Numbers.GetConstant(13900), currentY, Numbers.GetConstant(13904), rowHeight);
            e.Graphics.DrawString(StringTable.Resolve(37377), bodyFont, Brushes.Black, cellBounds, textFormat);
            textFormat.Alignment = (StringAlignment)Numbers.GetConstant(13908);
            SetCellBounds(columnWidth, currentY, columnWidth - Numbers.GetConstant(13912), rowHeight);
            e.Graphics.DrawString(printRecords[recordIndex].StudentName, bodyFont, Brushes.Black, cellBounds, textFormat);
            e.Graphics.DrawRectangle(Pens.Black, columnWidth, currentY, columnWidth - Numbers.GetConstant(13916), rowHeight);
            textFormat.Alignment = (StringAlignment)Numbers.GetConstant(13920);
            SetCellBounds(columnWidth / Numbers.GetConstant(13924) - Numbers.GetConstant(13928), currentY, Numbers.GetConstant(13932), rowHeight);
            e.Graphics.FillRectangle(Brushes.DarkGray, columnWidth / Numbers.GetConstant(13936) - Numbers.GetConstant(13940), currentY, Numbers.GetConstant(13944), rowHeight);
            e.Graphics.DrawRectangle(Pens.Black, columnWidth / Numbers.GetConstant(13948) - Numbers.GetConstant(13952), currentY, Numbers.GetConstant(13956), rowHeight);
            e.Graphics.DrawString(StringTable.Resolve(35151), bodyFont, Brushes.Black, cellBounds, textFormat);
            SetCellBounds(Numbers.GetConstant(13960), currentY, columnWidth / Numbers.GetConstant(13964) - Numbers.GetConstant(13968), rowHeight);
            // The period text is taken from periodComboBox at periodIndex, which is a field and not the
            // current selection of the list.
            e.Graphics.DrawString(periodComboBox.Items[periodIndex].ToString(), bodyFont, Brushes.Black, cellBounds, textFormat);
            e.Graphics.DrawRectangle(Pens.Black, Numbers.GetConstant(13972), currentY, columnWidth / Numbers.GetConstant(13976) - Numbers.GetConstant(13980), rowHeight);
            SetCellBounds(columnWidth - Numbers.GetConstant(13984), currentY, Numbers.GetConstant(13988), rowHeight);
            e.Graphics.FillRectangle(Brushes.DarkGray, columnWidth - Numbers.GetConstant(13992), currentY, Numbers.GetConstant(13996), rowHeight);
            e.Graphics.DrawString(StringTable.Resolve(35185), bodyFont, Brushes.Black, cellBounds, textFormat);
            e.Graphics.DrawRectangle(Pens.Black, columnWidth - Numbers.GetConstant(14000), currentY, Numbers.GetConstant(14004), rowHeight);
            SetCellBounds(columnWidth / Numbers.GetConstant(14008), currentY, columnWidth / Numbers.GetConstant(14012) - Numbers.GetConstant(14016), rowHeight);
            // Shows the numeric ClassId and RoomNumber joined by a separator, not the class name.
            e.Graphics.DrawString(printRecords[recordIndex].ClassId + StringTable.Resolve(22274) + printRecords[recordIndex].RoomNumber, bodyFont, Brushes.Black, cellBounds, textFormat);
            e.Graphics.DrawRectangle(Pens.Black, columnWidth / Numbers.GetConstant(14020), currentY, columnWidth / Numbers.GetConstant(14024) - Numbers.GetConstant(14028), rowHeight);
            currentY = currentY + (rowHeight + Numbers.GetConstant(14032));
            SetCellBounds(Numbers.GetConstant(14036), currentY, pageWidth - columnWidth / Numbers.GetConstant(14040), rowHeight);
            e.Graphics.DrawString(StringTable.Resolve(37392), bodyFont, Brushes.Black, cellBounds, textFormat);
            e.Graphics.DrawRectangle(Pens.Black, Numbers.GetConstant(14044), currentY, pageWidth - columnWidth / Numbers.GetConstant(14048), rowHeight);
            // lastColumnWidth is the width of the rightmost caption column; the middle column
            // takes what remains of the right-hand part.
            SetCellBounds(pageWidth - columnWidth / Numbers.GetConstant(14052), currentY, columnWidth / Numbers.GetConstant(14056) - lastColumnWidth, rowHeight);
            e.Graphics.DrawString(StringTable.Resolve(22497), bodyFont, Brushes.Black, cellBounds, textFormat);
            e.Graphics.DrawRectangle(Pens.Black, pageWidth - columnWidth / Numbers.GetConstant(14060), currentY, columnWidth / Numbers.GetConstant(14064) - lastColumnWidth, rowHeight);
            SetCellBounds(pageWidth - lastColumnWidth, currentY, lastColumnWidth, rowHeight);
            e.Graphics.DrawString(StringTable.Resolve(37489), bodyFont, Brushes.Black, cellBounds, textFormat);
            e.Graphics.DrawRectangle(Pens.Black, pageWidth - lastColumnWidth, currentY, lastColumnWidth, rowHeight);
            currentY = currentY + rowHeight;
        }

        /// <summary>
        /// Writes the field instead of returning a rectangle, so it must be called before each
        /// DrawString that is meant to use the new cell.
        /// </summary>
        private void SetCellBounds(int x, int y, int width, int height)
        {
            cellBounds.X = x;
            cellBounds.Y = y;
            cellBounds.Width = width;
            cellBounds.Height = height;
        }

        private void BtnCloseClick(Object sender, EventArgs e)
        {
            Close();
        }

        private void RoomComboBoxSelectedIndexChanged(Object sender, EventArgs e)
        {
            // Index 0 sets a fixed room value and returns early, so the subject and student lists
            // keep their previous items.
            if (roomComboBox.SelectedIndex == 0)
            {
                selectedRoom = (byte)Numbers.GetConstant(14068);
                return;
            }
            selectedRoom = Convert.ToByte(roomComboBox.SelectedItem);
            // The subject list is refreshed only for an authenticated connection; otherwise it
            // stays as the class handler filled it.
            if (AppDatabase.ConnectionConfig.Authenticated == true)
            {
                AppDatabase.Startup.FillSubjectCombo(subjectComboBox, selectedClass, (int)selectedRoom, StringTable.Resolve(15442));
            }
            // A deferred query that runs in the foreach below. It lists the names of one class and
            // room in alphabetical order.
            var students = from student in AppDatabase.Context.StudentsInfos
                           where student.Class == selectedClass && student.Room == selectedRoom
                           orderby student.StudentName
                           select new { student.StudentName };
            studentComboBox.Items.Clear();
            // The first entry is the same resolved label that the other lists begin with, and
            // index 0 is what Btn_printClick treats as "no student".
            studentComboBox.Items.Add(StringTable.Resolve(15442));
            foreach (var student in students)
            {
                studentComboBox.Items.Add(student.StudentName);
            }
            studentComboBox.SelectedIndex = Numbers.GetConstant(14120);
        }

        /// <summary>
        /// All four selection lists are enabled or disabled together, by comparing allStudentsCheckBox with
        /// a fixed flag each time.
        /// </summary>
        private void AllStudentsCheckBoxCheckedChanged(Object sender, EventArgs e)
        {
            classComboBox.Enabled = allStudentsCheckBox.Checked == (Numbers.GetConstant(14124) != 0);
            roomComboBox.Enabled = allStudentsCheckBox.Checked == (Numbers.GetConstant(14128) != 0);
            subjectComboBox.Enabled = allStudentsCheckBox.Checked == (Numbers.GetConstant(14132) != 0);
            studentComboBox.Enabled = allStudentsCheckBox.Checked == (Numbers.GetConstant(14136) != 0);
        }

        private void PrintFormFormClosing(Object sender, FormClosingEventArgs e)
        {
            // Any exception thrown while disposing is ignored, so closing always goes on. These
            // print components are not added to the components container, so the designer's
            // Dispose does not release them.
            try
            {
                printDocument1.Dispose();
                printDialog1.Dispose();
                printPreviewDialog1.Dispose();
                bodyFont.Dispose();
                highlightBrush.Dispose();
                headerFont.Dispose();
                borderPen.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Used only in "all students" mode together with notMasteredCheckBox.
        /// </summary>
        private static bool HasMarkedStatus(StudentRecord record)
        {
            return record.StatusCode == Numbers.GetConstant(14720);
        }

        private bool IsInSelectedClass(StudentRecord record)
        {
            return record.ClassId == selectedClass;
        }

        /// <summary>
        /// Each predicate below checks the class first. A record from another class gets a fixed
        /// flag, and only records of the selected class reach the later tests.
        /// </summary>
        private bool IsInClassWithStatus(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                return record.StatusCode == Numbers.GetConstant(14724);
            }
            return Numbers.GetConstant(14728) != 0;
        }

        /// <summary>
        /// Subject tests use ClassName, which the query fills from the item name, not from the
        /// class.
        /// </summary>
        private bool IsInClassAndSubject(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                // The subject is compared with the text of the item selected in subjectComboBox, so a
                // null selection matches only a record whose ClassName is null.
                return record.ClassName == (string)subjectComboBox.SelectedItem;
            }
            return Numbers.GetConstant(14732) != 0;
        }

        private bool IsInClassAndSubjectWithStatus(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                if (record.ClassName == (string)subjectComboBox.SelectedItem)
                {
                    return record.StatusCode == Numbers.GetConstant(14736);
                }
            }
            return Numbers.GetConstant(14740) != 0;
        }

        /// <summary>
        /// Room tests compare with selectedRoom, which the room handler sets from the list.
        /// </summary>
        private bool IsInClassAndRoom(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                return record.RoomNumber == selectedRoom;
            }
            return Numbers.GetConstant(14744) != 0;
        }

        private bool IsInClassAndRoomWithStatus(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                if (record.RoomNumber == selectedRoom)
                {
                    return record.StatusCode == Numbers.GetConstant(14748);
                }
            }
            return Numbers.GetConstant(14752) != 0;
        }

        private bool IsInClassSubjectAndRoom(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                if (record.ClassName == (string)subjectComboBox.SelectedItem)
                {
                    return record.RoomNumber == selectedRoom;
                }
            }
            return Numbers.GetConstant(14756) != 0;
        }

        private bool IsInClassSubjectAndRoomWithStatus(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                if (record.ClassName == (string)subjectComboBox.SelectedItem && record.RoomNumber == selectedRoom)
                {
                    return record.StatusCode == Numbers.GetConstant(14760);
                }
            }
            return Numbers.GetConstant(14764) != 0;
        }

        /// <summary>
        /// Matches on the student's name text, so two students with the same name in one class and
        /// room both match.
        /// </summary>
        private bool IsSelectedStudent(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                if (record.RoomNumber == selectedRoom)
                {
                    return record.StudentName == (string)studentComboBox.SelectedItem;
                }
            }
            return Numbers.GetConstant(14768) != 0;
        }

        private bool IsSelectedStudentWithStatus(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                if (record.RoomNumber == selectedRoom)
                {
                    if (record.StudentName == (string)studentComboBox.SelectedItem)
                    {
                        return record.StatusCode == Numbers.GetConstant(14772);
                    }
                }
            }
            return Numbers.GetConstant(14776) != 0;
        }

        private bool IsSelectedStudentInSubject(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                if (record.ClassName == (string)subjectComboBox.SelectedItem && record.RoomNumber == selectedRoom)
                {
                    return record.StudentName == (string)studentComboBox.SelectedItem;
                }
            }
            return Numbers.GetConstant(14780) != 0;
        }

        private bool IsSelectedStudentInSubjectWithStatus(StudentRecord record)
        {
            if (record.ClassId == selectedClass)
            {
                if (record.ClassName == (string)subjectComboBox.SelectedItem && record.RoomNumber == selectedRoom)
                {
                    if (record.StudentName == (string)studentComboBox.SelectedItem)
                    {
                        return record.StatusCode == Numbers.GetConstant(14784);
                    }
                }
            }
            return Numbers.GetConstant(14788) != 0;
        }

        /// <summary>
        /// Picks a printer paper size by comparing its PaperKind, as an int, with a fixed value.
        /// </summary>
        private static bool IsPaperKindMatch(PaperSize paperSize)
        {
            return (int)paperSize.Kind == Numbers.GetConstant(14792);
        }

        /// <summary>
        /// Its Matches method serves as a LINQ predicate for one target record. Records that share
        /// the name, class and room form one group across all subjects and periods.
        /// </summary>
        private sealed class RecordMatcher
        {
            public StudentRecord targetRecord;

            public Boolean Matches(StudentRecord record)
            {
                if (record.StudentName == this.targetRecord.StudentName)
                {
                    if (record.ClassId == this.targetRecord.ClassId)
                    {
                        return record.RoomNumber == this.targetRecord.RoomNumber;
                    }
                }
                return Numbers.GetConstant(42097) != 0;
            }
        }

        /// <summary>
        /// A mutable value type that the query fills. Copies taken from printRecords[i] are
        /// read-only snapshots.
        /// </summary>
        private struct StudentRecord
        {
            public int ClassId;
            public String ClassName;
            public int RoomNumber;
            public int SuffixIndex;
            public string DisplayText;
            public int StatusCode;
            public String StudentName;
        }

        /// <summary>
        /// Reads the skill results of the chosen period (all periods at index 0), keeps those the
        /// choices ask for (allStudentsCheckBox every student, notMasteredCheckBox only the skills not mastered) in the
        /// order of the sheets, and shows them in the print preview, or prints them (printDirectCheckBox).
        /// </summary>
        private void Btn_printClick(object sender, EventArgs e)
        {
            // Clears old error marks first, so the only error shown is one from this click.
            errorProvider1.Clear();
            // A class is needed unless every student is printed; both index 0 and no selection
            // (-1) are rejected.
            if (!allStudentsCheckBox.Checked && classComboBox.SelectedIndex < 1)
            {
                errorProvider1.SetError(classComboBox, "يرجى اختيار الصف.");
                return;
            }
            periodIndex = (byte)periodComboBox.SelectedIndex;
            allRecords.Clear();
            // The sort order by class, room and name puts each student's records next to each
            // other, which the row grouping in PrintPage depends on.
            allRecords.AddRange(from result in AppDatabase.Context.SkillsResults
                                join skill in AppDatabase.Context.Skills on result.SkillID equals skill.ID
                                join item in AppDatabase.Context.ItemsInfos on skill.ItemID equals item.ID
                                join student in AppDatabase.Context.StudentsInfos on result.StudentID equals student.ID
                                where periodIndex == 0 || result.Period == periodIndex
                                orderby student.Class, student.Room, student.StudentName, item.Orders, result.Period, skill.SkillNumber
                                select new StudentRecord { ClassId = student.Class, ClassName = item.ItemName, RoomNumber = student.Room, SuffixIndex = result.Period, DisplayText = skill.SkillName, StatusCode = result.Result, StudentName = student.StudentName });
            // A single student counts only when a room is also chosen, because the student list is
            // filled per room.
            bool status = notMasteredCheckBox.Checked, subject = subjectComboBox.SelectedIndex > 0, room = roomComboBox.SelectedIndex > 0, oneStudent = room && studentComboBox.SelectedIndex > 0;
            Func<StudentRecord, bool> filter;
            // Precedence is all students, then one student, then room, then class only; subject
            // and status refine each of these. For example, a room with no subject and
            // notMasteredCheckBox set selects IsInClassAndRoomWithStatus.
            if (allStudentsCheckBox.Checked)
                filter = status ? HasMarkedStatus : new Func<StudentRecord, bool>(record => true);
            else if (oneStudent)
                filter = subject ? (status ? IsSelectedStudentInSubjectWithStatus : new Func<StudentRecord, bool>(IsSelectedStudentInSubject))
                                 : (status ? IsSelectedStudentWithStatus : new Func<StudentRecord, bool>(IsSelectedStudent));
            else if (room)
                filter = subject ? (status ? IsInClassSubjectAndRoomWithStatus : new Func<StudentRecord, bool>(IsInClassSubjectAndRoom))
                                 : (status ? IsInClassAndRoomWithStatus : new Func<StudentRecord, bool>(IsInClassAndRoom));
            else
                filter = subject ? (status ? IsInClassAndSubjectWithStatus : new Func<StudentRecord, bool>(IsInClassAndSubject))
                                 : (status ? IsInClassWithStatus : new Func<StudentRecord, bool>(IsInSelectedClass));
            // ToList fixes the result, so later changes to the lists do not change what is
            // printed.
            printRecords = allRecords.Where(filter).ToList();
            if (printRecords.Count == 0)
            {
                errorProvider1.SetError(btn_print, "لا توجد نتائج مرصودة لهذه الاختيارات.");
                return;
            }
            reportTitle = "تقرير متابعة المهارات" + (allStudentsCheckBox.Checked ? string.Empty : " - " + classComboBox.SelectedItem) + " - " + periodComboBox.SelectedItem;
            // Both dialogs share one document, and with it the paging state kept in the form's
            // fields.
            printPreviewDialog1.Document = printDocument1;
            printDialog1.Document = printDocument1;
            if (!printDirectCheckBox.Checked)
            {
                printPreviewDialog1.ShowDialog();
            }
            else if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                // Takes the first paper size of the printer that matches; if there is none, the
                // printer's default stays.
                PaperSize paperSize = printDocument1.PrinterSettings.PaperSizes.Cast<PaperSize>().FirstOrDefault(IsPaperKindMatch);
                if (paperSize != null) printDocument1.DefaultPageSettings.PaperSize = paperSize;
                printDocument1.Print();
            }
        }

        /// <summary>A class fills its rooms and subjects; the student list starts again from its first entry.</summary>
        private void ClassComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 or no selection changes nothing, and the previous class stays in
            // selectedClass.
            if (classComboBox.SelectedIndex < 1) return;
            // The class ID is looked up by the selected item's text.
            selectedClass = AppDatabase.Startup.FindClassId(classComboBox.SelectedItem.ToString());
            AppDatabase.Startup.FillRoomCombo(roomComboBox, selectedClass, StringTable.Resolve(15442));
            AppDatabase.Startup.FillSubjectCombo(subjectComboBox, selectedClass, StringTable.Resolve(15442));
            // The student list depends on the room, so it goes back to just its first entry until
            // a room is chosen.
            studentComboBox.Items.Clear();
            studentComboBox.Items.Add(StringTable.Resolve(15442));
            studentComboBox.SelectedIndex = 0;
        }
    }
}
