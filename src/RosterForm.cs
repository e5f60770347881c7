/*
 * Builds printable student rosters for one class, one page group per room, and shows them in a
 * print preview. The class, room and student combos fill each other in turn and store the chosen
 * class and room in _classId and _roomId. The preview button reads those ids, queries the database
 * and fills _pages with one StudentPage per room before opening the preview. The preview then
 * calls PrintDocument_PrintPage once per sheet, and _pageIndex, _rowIndex and _columnsPrinted
 * carry the position from one sheet to the next. The fonts and string formats built in the
 * constructor are shared by every sheet and are disposed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using MainContext;

namespace StudentRecords
{
    public sealed partial class RosterForm : Form
    {
        /// <summary>
        /// Period suffixes printed after each student's name, indexed by RosterLine.PeriodIndex.
        /// </summary>
        private readonly string[] _periodNames;
        /// <summary>
        /// Shared format whose Alignment and LineAlignment are reassigned before most draws in
        /// PrintDocument_PrintPage, so each draw uses whatever was set last, including values left
        /// over from the previous sheet.
        /// </summary>
        private readonly StringFormat _format;
        private readonly Font _smallFont;
        private readonly Font _normalFont;
        private readonly Font _boldFont;
        /// <summary>
        /// Second format, used instead of _format for notes that PrintForm.TextPattern matches,
        /// both when measuring and when drawing them.
        /// </summary>
        private readonly StringFormat _persianFormat;
        private readonly Font _headerFont;
        /// <summary>
        /// Index into _pages of the room being printed; it advances when a room's rows run out and
        /// is reset after the last room.
        /// </summary>
        private int _pageIndex;
        /// <summary>
        /// Index of the next RosterLine to print within the current page, so a room's rows can
        /// continue on the following sheet.
        /// </summary>
        private int _rowIndex;
        /// <summary>
        /// Chooses which branch PrintDocument_PrintPage takes: the subject-count table or the
        /// student rows.
        /// </summary>
        private bool _columnsPrinted;
        /// <summary>
        /// Single reusable rectangle that every DrawString call reads, so it must be set with
        /// SetLayout just before each draw.
        /// </summary>
        private RectangleF _layout;
        private string _title;
        /// <summary>
        /// Class id from the class combo; PreviewButton_Click filters students and subjects by it.
        /// </summary>
        private int _classId;
        /// <summary>
        /// Room id from the room combo; 0 means every room of the class in both student queries.
        /// </summary>
        private int _roomId;
        private string _studentName;
        private string _periodText;
        private readonly string _signatureText;
        private List<int> _rowHeights;
        /// <summary>
        /// Origin for the unwrapped measurement of the date line, so MeasureString returns its full
        /// single-line width.
        /// </summary>
        private readonly PointF _measureOrigin;
        /// <summary>
        /// Label lines joined with line breaks and printed as one block near the bottom of every
        /// sheet.
        /// </summary>
        private readonly string _footerText;
        /// <summary>
        /// One entry per room, rebuilt on each preview and read by PrintDocument_PrintPage.
        /// </summary>
        private readonly List<StudentPage> _pages;
        /// <summary>
        /// Loop counter of the page-building loop, which also drives progressBar.Value.
        /// </summary>
        private int _currentCount;
        private int _totalCount;
        private IContainer components;
        private GroupBox grpReport;
        private ComboBox cmbStudent;
        private Button btnClose;
        private Button btnPreview;
        private ComboBox cmbClass;
        private ComboBox cmbRoom;
        private ComboBox cmbPeriod;
        private ProgressBar progressBar;
        private PrintPreviewDialog printPreviewDialog;
        private PrintDocument printDocument;
        private CheckBox chkNotMastered;
        private PrintDialog printDialog;
        private ErrorProvider errorProvider;
        private Label lblClass;
        private Label lblRoom;
        private Label lblStudent;
        private Label lblPeriod;

        /// <summary>
        /// Separator placed between the footer labels, so each label prints on its own line.
        /// </summary>
        private static readonly string LineBreak = Environment.NewLine;

        /// <summary>
        /// Builds the period names, the fonts and the footer text before InitializeComponent runs,
        /// so the combos and the print handler find them ready.
        /// </summary>
        public RosterForm()
        {
            // The period name array is indexed directly by RosterLine.PeriodIndex during printing.
            string[] periodNames = new string[Numbers.GetConstant(25161)];
            // The first period entry is empty; PreviewButton_Click passes the combo index straight
            // through, so the first period choice prints no suffix text.
            periodNames[Numbers.GetConstant(25165)] = string.Empty;
            periodNames[Numbers.GetConstant(25169)] = StringTable.Resolve(20629);
            periodNames[Numbers.GetConstant(25173)] = StringTable.Resolve(20656);
            periodNames[Numbers.GetConstant(25177)] = StringTable.Resolve(20685);
            periodNames[Numbers.GetConstant(25181)] = StringTable.Resolve(20714);
            _periodNames = periodNames;
            _format = new StringFormat((StringFormatFlags)Numbers.GetConstant(25185));
            // All four fonts share one family name and differ only in size and style; each is
            // disposed in RosterForm_FormClosing.
            _smallFont = new Font(StringTable.Resolve(38162), Numbers.GetFloatConstant(25189));
            _normalFont = new Font(StringTable.Resolve(38162), Numbers.GetFloatConstant(25193), (FontStyle)Numbers.GetConstant(25197));
            _boldFont = new Font(StringTable.Resolve(38162), Numbers.GetFloatConstant(25201), (FontStyle)Numbers.GetConstant(25205));
            _persianFormat = new StringFormat();
            _headerFont = new Font(StringTable.Resolve(38162), Numbers.GetFloatConstant(25209), (FontStyle)Numbers.GetConstant(25213));
            // Label drawn above the bottom line of every sheet; the same lookup key also heads the
            // third column of the subject table.
            _signatureText = Functions.MainFunctions.Labels[StringTable.Resolve(59604)];
            _rowHeights = new List<int>();
            _measureOrigin = new PointF
            {
                X = Numbers.GetFloatConstant(25217),
                Y = Numbers.GetFloatConstant(25221)
            };
            // Label entries sit at alternate indexes with LineBreak between them, so the
            // concatenated text has one label per line and no break after the last one.
            string[] footer = new string[Numbers.GetConstant(25225)];
            footer[Numbers.GetConstant(25229)] = Functions.MainFunctions.Labels[StringTable.Resolve(59887)];
            footer[Numbers.GetConstant(25233)] = LineBreak;
            footer[Numbers.GetConstant(25237)] = Functions.MainFunctions.Labels[StringTable.Resolve(60061)];
            footer[Numbers.GetConstant(25241)] = LineBreak;
            footer[Numbers.GetConstant(25245)] = Functions.MainFunctions.Labels[StringTable.Resolve(60293)];
            footer[Numbers.GetConstant(25249)] = LineBreak;
            footer[Numbers.GetConstant(25253)] = Functions.MainFunctions.Labels[StringTable.Resolve(60507)];
            _footerText = string.Concat(footer);
            _pages = new List<StudentPage>();
            InitializeComponent();
        }

        /// <summary>
        /// Copies the integer arguments into _layout; the next DrawString uses this rectangle, so
        /// calling it is a required step before each draw.
        /// </summary>
        private void SetLayout(int x, int y, int width, int height)
        {
            _layout.X = x;
            _layout.Y = y;
            _layout.Width = width;
            _layout.Height = height;
        }

        private void RosterForm_Load(object sender, EventArgs e)
        {
            // Counts every stored message; only an empty table triggers the purge below.
            int messageCount = (from m in AppDatabase.Context.Messages
                                select m).Count();
            if (messageCount == 0)
            {
                AppDatabase.Startup.PurgeOrphanedRecords();
            }

            // Fills the class combo with a leading entry taken from the string table, followed by
            // the classes.
            AppDatabase.Startup.FillClassCombo(cmbClass, StringTable.Resolve(32755));
            cmbPeriod.SelectedIndex = Numbers.GetConstant(22413);
            // These LineAlignment values hold only until PrintDocument_PrintPage reassigns them on
            // the first sheet.
            _format.LineAlignment = (StringAlignment)Numbers.GetConstant(22417);
            _persianFormat.LineAlignment = (StringAlignment)Numbers.GetConstant(22421);
        }

        /// <summary>
        /// Reloads the room combo for the chosen class and stores its id in _classId.
        /// </summary>
        private void ClassCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting the first entry leaves _classId and the room list as they were.
            if (cmbClass.SelectedIndex == 0)
            {
                return;
            }

            _classId = AppDatabase.Startup.FindClassId(cmbClass.SelectedItem.ToString());
            AppDatabase.Startup.FillRoomCombo(cmbRoom, _classId, StringTable.Resolve(15442));
        }

        /// <summary>
        /// Stores the chosen room and refills the student combo with that room's students, or with
        /// the whole class.
        /// </summary>
        private void RoomCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbRoom.SelectedIndex < Numbers.GetConstant(22425))
            {
                return;
            }

            // The first entry maps to a constant room id, and every other entry is converted from
            // its text, so room items must hold numbers that fit in a byte or Convert.ToByte
            // throws.
            _roomId = (byte)(cmbRoom.SelectedIndex == 0 ? Numbers.GetConstant(22429) : Convert.ToByte(cmbRoom.SelectedItem));
            cmbStudent.Items.Clear();
            // The student list starts with a leading entry, so index 0 in PreviewButton_Click
            // means no single student is chosen.
            cmbStudent.Items.Add(StringTable.Resolve(15442));
            IQueryable<string> names;
            // A room id of 0 drops the room filter; both queries sort by name and run when the
            // foreach enumerates them.
            if (_roomId != 0)
            {
                names = from s in AppDatabase.Context.StudentsInfos
                        where s.Class == _classId &&
                              s.Room == _roomId
                        orderby s.StudentName
                        select s.StudentName;
            }
            else
            {
                names = from s in AppDatabase.Context.StudentsInfos
                        where s.Class == _classId
                        orderby s.StudentName
                        select s.StudentName;
            }

            foreach (string name in names)
            {
                cmbStudent.Items.Add(name);
            }

            // Selecting an entry here may raise the student combo's own events.
            cmbStudent.SelectedIndex = Numbers.GetConstant(22481);
        }

        /// <summary>
        /// Releases the shared fonts and string formats when the form closes; the later Dispose
        /// override only releases components.
        /// </summary>
        private void RosterForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_boldFont != null)
            {
                _boldFont.Dispose();
            }

            if (_smallFont != null)
            {
                _smallFont.Dispose();
            }

            if (_normalFont != null)
            {
                _normalFont.Dispose();
            }

            if (_headerFont != null)
            {
                _headerFont.Dispose();
            }

            if (_format != null)
            {
                _format.Dispose();
            }

            if (_persianFormat != null)
            {
                _persianFormat.Dispose();
            }

            // Errors while disposing the print components are swallowed, so closing the form goes
            // on.
            try
            {
                printDocument.Dispose();
                printDialog.Dispose();
                printPreviewDialog.Dispose();
            }
            catch
            {
                // ignored
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Prints one sheet per call: header block, bottom footer block, then either the
        /// subject-count table or a run of student rows, then the signature lines. The branch and
        /// the starting row come from _columnsPrinted, _pageIndex and _rowIndex, and HasMorePages
        /// tells the preview whether to call again.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            int width, left, top, height, half, pos, gap;
            string text;
            int size, rowY, reserve, pageAtStart;
            Graphics g = e.Graphics;
            width = e.MarginBounds.Width;
            left = e.MarginBounds.Left;
            top = e.MarginBounds.Top;
            height = e.MarginBounds.Height;
            // Half of the printable width; most elements are placed on either side of this center
            // line.
            half = width / Numbers.GetConstant(23773);
            pos = Numbers.GetConstant(23777);
            // Vertical spacing unit derived from the printable height and used for the gaps
            // between blocks.
            gap = height / Numbers.GetConstant(23781);
            // After this translation every coordinate below is relative to the top-left corner of
            // the margin bounds.
            g.TranslateTransform(left, top);
            g.TextRenderingHint = (TextRenderingHint)Numbers.GetConstant(23785);
            // ShowHeader only changes the leading text before the school logo and name.
            if (AppDatabase.Startup.ShowHeader)
            {
                text = string.Concat(StringTable.Resolve(59131), AppDatabase.Startup.SchoolLogo, StringTable.Resolve(59291), AppDatabase.Startup.SchoolName);
            }
            else
            {
                text = string.Concat(StringTable.Resolve(59296), AppDatabase.Startup.SchoolLogo, StringTable.Resolve(59291), AppDatabase.Startup.SchoolName);
            }

            // Measures the header wrapped to just under half the width, so its height can size the
            // layout rectangle.
            SizeF headerSize = g.MeasureString(text, _smallFont, half - Numbers.GetConstant(23789), _format);
            size = (int)headerSize.Height;
            SetLayout(half + Numbers.GetConstant(23793), Numbers.GetConstant(23797), half - Numbers.GetConstant(23801), size);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23805);
            _format.LineAlignment = (StringAlignment)Numbers.GetConstant(23809);
            g.DrawString(text, _smallFont, Brushes.Black, _layout, _format);
            // The logo file is loaded and disposed on every sheet, just left of the center line.
            using (Image logo = Image.FromFile(StringTable.Resolve(3232)))
                g.DrawImage(logo, half - Numbers.GetConstant(23813), Numbers.GetConstant(23817), Numbers.GetConstant(23821), Numbers.GetConstant(23825));
            pos += Numbers.GetConstant(23829);
            // Measures the title without wrapping, so the rectangle below fits it and is offset
            // from the center line by a fraction of its width.
            size = (int)MeasureTextWidth(_title, _headerFont, e);
            pos += Numbers.GetConstant(23833);
            SetLayout(half - size / Numbers.GetConstant(23837), pos, size, _headerFont.Height * Numbers.GetConstant(23841));
            g.DrawString(_title, _headerFont, Brushes.Black, _layout, _format);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23845);
            pos += _headerFont.Height * Numbers.GetConstant(23849) + Numbers.GetConstant(23853);
            // The label column width is a fraction of half the width; labels sit at the outer edge
            // of each half and their values fill the rest of that half.
            size = half / Numbers.GetConstant(23857);
            SetLayout(half + (half - size), pos, size, _normalFont.Height);
            g.DrawString(Functions.MainFunctions.Labels[StringTable.Resolve(59458)], _normalFont, Brushes.Black, _layout, _format);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23861);
            SetLayout(half, pos, half - size, _normalFont.Height);
            // Reads the room to print; _pageIndex must be within _pages here, which
            // PreviewButton_Click keeps true by not opening the preview when _pages is empty.
            StudentPage page = _pages[_pageIndex];
            g.DrawString(page.ClassName, _smallFont, Brushes.Black, _layout, _format);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23865);
            SetLayout(half - size, pos, size, _normalFont.Height);
            g.DrawString(StringTable.Resolve(59485), _normalFont, Brushes.Black, _layout, _format);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23869);
            SetLayout(Numbers.GetConstant(23873), pos, half - size, _smallFont.Height);
            g.DrawString(page.RoomName, _smallFont, Brushes.Black, _layout, _format);
            pos += _smallFont.Height + Numbers.GetConstant(23877);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23881);
            SetLayout(half + (half - size), pos, size, _normalFont.Height);
            g.DrawString(StringTable.Resolve(59504), _normalFont, Brushes.Black, _layout, _format);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23885);
            SetLayout(half, pos, half - size, _smallFont.Height);
            g.DrawString(page.TeacherName, _smallFont, Brushes.Black, _layout, _format);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23889);
            SetLayout(half - size, pos, size, _normalFont.Height);
            g.DrawString(StringTable.Resolve(59519), _normalFont, Brushes.Black, _layout, _format);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23893);
            SetLayout(Numbers.GetConstant(23897), pos, half - size, _smallFont.Height);
            g.DrawString(page.SchoolYear, _smallFont, Brushes.Black, _layout, _format);
            pos += _smallFont.Height + Numbers.GetConstant(23901);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23905);
            SetLayout(half + (half - size), pos, size, _normalFont.Height);
            g.DrawString(StringTable.Resolve(59542), _normalFont, Brushes.Black, _layout, _format);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23909);
            SetLayout(half, pos, half - size, _smallFont.Height);
            g.DrawString(page.StudentCount.ToString(CultureInfo.InvariantCulture), _smallFont, Brushes.Black, _layout, _format);
            // The table starts below the last header row.
            rowY = pos + _normalFont.Height + Numbers.GetConstant(23913);
            // The date line is placed at the very bottom of the printable area.
            text = string.Concat(StringTable.Resolve(59559), ReportForm.GetHijriDateText());

            // Measuring from a point instead of a width gives the single-line width, with a small
            // padding added before the rectangle is set.
            SizeF dateSize = g.MeasureString(text, _smallFont, _measureOrigin, _format);
            size = (int)dateSize.Width;
            size += Numbers.GetConstant(23917);
            SetLayout(Numbers.GetConstant(23921), height - _smallFont.Height, size, _smallFont.Height);
            g.DrawString(text, _smallFont, Brushes.Black, _layout, _format);

            // The footer is measured wrapped to the full width and stacked directly above the date
            // line.
            SizeF footerSize = g.MeasureString(_footerText, _smallFont, width);
            size = (int)footerSize.Height;
            SetLayout(Numbers.GetConstant(23925), height - (size + _smallFont.Height), width, size);
            g.DrawString(_footerText, _smallFont, Brushes.Black, _layout, _format);
            // size accumulates the heights stacked above the date line (footer, then signature
            // label, then a gap), and the rule is drawn at the top of that stack.
            size += _boldFont.Height;
            SetLayout(Numbers.GetConstant(23929), height - (size + _smallFont.Height), width, _boldFont.Height);
            g.DrawString(_signatureText, _boldFont, Brushes.Black, _layout, _format);
            size += gap;
            g.DrawLine(Pens.Black, Numbers.GetConstant(23933), height - (size + _smallFont.Height), width, height - (size + _smallFont.Height));
            // height is reduced by the whole bottom block plus extra gaps, so the tables below
            // must end above it.
            pos = size + _smallFont.Height + gap * Numbers.GetConstant(23937);
            height -= pos;
            // Room kept free below the tables for the prepared-by and signature lines drawn at the
            // end of this method.
            reserve = Numbers.GetConstant(23941) * gap + Numbers.GetConstant(23945) * _smallFont.Height;
            _format.Alignment = (StringAlignment)Numbers.GetConstant(23949);
            // Saved before _pageIndex can advance, so the closing signature lines show the room
            // whose rows are on this sheet.
            pageAtStart = _pageIndex;
            // First sheet of a room: draws two side-by-side subject tables, each with three headed
            // columns, right group at the page edge and left group before the center line.
            if (!_columnsPrinted)
            {
                rowY += gap * Numbers.GetConstant(23953);
                SetLayout(width - Numbers.GetConstant(23957), rowY, Numbers.GetConstant(23961), Numbers.GetConstant(23965));
                g.FillRectangle(Brushes.PowderBlue, width - Numbers.GetConstant(23969), rowY, Numbers.GetConstant(23973), Numbers.GetConstant(23977));
                g.DrawString(StringTable.Resolve(37489), _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, width - Numbers.GetConstant(23981), rowY, Numbers.GetConstant(23985), Numbers.GetConstant(23989));
                SetLayout(half - Numbers.GetConstant(23993), rowY, Numbers.GetConstant(23997), Numbers.GetConstant(24001));
                g.FillRectangle(Brushes.PowderBlue, half - Numbers.GetConstant(24005), rowY, Numbers.GetConstant(24009), Numbers.GetConstant(24013));
                g.DrawString(StringTable.Resolve(37489), _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, half - Numbers.GetConstant(24017), rowY, Numbers.GetConstant(24021), Numbers.GetConstant(24025));
                SetLayout(width - Numbers.GetConstant(24029), rowY, Numbers.GetConstant(24033), Numbers.GetConstant(24037));
                g.FillRectangle(Brushes.PowderBlue, width - Numbers.GetConstant(24041), rowY, Numbers.GetConstant(24045), Numbers.GetConstant(24049));
                g.DrawString(StringTable.Resolve(22497), _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, width - Numbers.GetConstant(24053), rowY, Numbers.GetConstant(24057), Numbers.GetConstant(24061));
                SetLayout(half - Numbers.GetConstant(24065), rowY, Numbers.GetConstant(24069), Numbers.GetConstant(24073));
                g.FillRectangle(Brushes.PowderBlue, half - Numbers.GetConstant(24077), rowY, Numbers.GetConstant(24081), Numbers.GetConstant(24085));
                g.DrawString(StringTable.Resolve(22497), _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, half - Numbers.GetConstant(24089), rowY, Numbers.GetConstant(24093), Numbers.GetConstant(24097));
                SetLayout(width - Numbers.GetConstant(24101), rowY, Numbers.GetConstant(24105), Numbers.GetConstant(24109));
                g.FillRectangle(Brushes.PowderBlue, width - Numbers.GetConstant(24113), rowY, Numbers.GetConstant(24117), Numbers.GetConstant(24121));
                g.DrawString(Functions.MainFunctions.Labels[StringTable.Resolve(59604)], _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, width - Numbers.GetConstant(24125), rowY, Numbers.GetConstant(24129), Numbers.GetConstant(24133));
                SetLayout(half - Numbers.GetConstant(24137), rowY, Numbers.GetConstant(24141), Numbers.GetConstant(24145));
                g.FillRectangle(Brushes.PowderBlue, half - Numbers.GetConstant(24149), rowY, Numbers.GetConstant(24153), Numbers.GetConstant(24157));
                g.DrawString(Functions.MainFunctions.Labels[StringTable.Resolve(59604)], _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, half - Numbers.GetConstant(24161), rowY, Numbers.GetConstant(24165), Numbers.GetConstant(24169));
                rowY += Numbers.GetConstant(24173);
                size = Numbers.GetConstant(24177);
                // Each row holds two subjects, the first in the right group and the next in the
                // left group; the loop stops when the next row would reach the reserved bottom
                // space or when the subjects run out.
                while (rowY + reserve + Numbers.GetConstant(24349) < height)
                {
                    SetLayout(width - Numbers.GetConstant(24181), rowY, Numbers.GetConstant(24185), Numbers.GetConstant(24189));
                    g.DrawString((size + Numbers.GetConstant(24193)).ToString(CultureInfo.InvariantCulture), _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, width - Numbers.GetConstant(24197), rowY, Numbers.GetConstant(24201), Numbers.GetConstant(24205));
                    SetLayout(width - Numbers.GetConstant(24209), rowY, Numbers.GetConstant(24213), Numbers.GetConstant(24217));
                    g.DrawString(page.Columns[size].Name, _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, width - Numbers.GetConstant(24221), rowY, Numbers.GetConstant(24225), Numbers.GetConstant(24229));
                    SetLayout(width - Numbers.GetConstant(24233), rowY, Numbers.GetConstant(24237), Numbers.GetConstant(24241));
                    g.DrawString(page.Columns[size].Count.ToString(CultureInfo.InvariantCulture), _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, width - Numbers.GetConstant(24245), rowY, Numbers.GetConstant(24249), Numbers.GetConstant(24253));
                    size += Numbers.GetConstant(24257);
                    // With an odd count the last subject fills only the right group, so the row
                    // height is added here because the increment at the end of the loop is
                    // skipped.
                    if (size == page.Columns.Count)
                    {
                        rowY += Numbers.GetConstant(24261);
                        break;
                    }

                    SetLayout(half - Numbers.GetConstant(24265), rowY, Numbers.GetConstant(24269), Numbers.GetConstant(24273));
                    g.DrawString((size + Numbers.GetConstant(24277)).ToString(CultureInfo.InvariantCulture), _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, half - Numbers.GetConstant(24281), rowY, Numbers.GetConstant(24285), Numbers.GetConstant(24289));
                    SetLayout(half - Numbers.GetConstant(24293), rowY, Numbers.GetConstant(24297), Numbers.GetConstant(24301));
                    g.DrawString(page.Columns[size].Name, _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, half - Numbers.GetConstant(24305), rowY, Numbers.GetConstant(24309), Numbers.GetConstant(24313));
                    SetLayout(half - Numbers.GetConstant(24317), rowY, Numbers.GetConstant(24321), Numbers.GetConstant(24325));
                    g.DrawString(page.Columns[size].Count.ToString(CultureInfo.InvariantCulture), _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, half - Numbers.GetConstant(24329), rowY, Numbers.GetConstant(24333), Numbers.GetConstant(24337));
                    size += Numbers.GetConstant(24341);
                    rowY += Numbers.GetConstant(24345);
                    if (size == page.Columns.Count)
                    {
                        break;
                    }
                }

                // The values set here decide whether the next call prints the rows of this same
                // room or moves to the next room.
                if (page.Lines.Count > Numbers.GetConstant(24353))
                {
                    e.HasMorePages = Numbers.GetConstant(24357) != 0;
                    _rowIndex = Numbers.GetConstant(24361);
                    _columnsPrinted = Numbers.GetConstant(24365) != 0;
                }
                else
                {
                    _pageIndex += Numbers.GetConstant(24369);
                    _columnsPrinted = Numbers.GetConstant(24373) != 0;
                    // Another room is left, so the preview asks for another sheet.
                    if (_pageIndex < _pages.Count)
                    {
                        e.HasMorePages = Numbers.GetConstant(24377) != 0;
                    }
                    else
                    {
                        // After the last room the indices are reset, so printing again from the
                        // preview starts from the first room.
                        _pageIndex = Numbers.GetConstant(24381);
                        _rowIndex = Numbers.GetConstant(24385);
                        e.HasMorePages = Numbers.GetConstant(24389) != 0;
                    }
                }
            }
            else
            {
                // Later sheets of a room: a header row of five columns built leftward from the
                // page edge, each column starting where the previous one ends.
                rowY += gap * Numbers.GetConstant(24393);
                size = Numbers.GetConstant(24397);
                SetLayout(width - size, rowY, size, Numbers.GetConstant(24401));
                g.FillRectangle(Brushes.PowderBlue, width - size, rowY, size, Numbers.GetConstant(24405));
                g.DrawString(StringTable.Resolve(37489), _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, width - size, rowY, size, Numbers.GetConstant(24409));
                size += Numbers.GetConstant(24413);
                SetLayout(width - size, rowY, Numbers.GetConstant(24417), Numbers.GetConstant(24421));
                g.FillRectangle(Brushes.PowderBlue, width - size, rowY, Numbers.GetConstant(24425), Numbers.GetConstant(24429));
                g.DrawString(StringTable.Resolve(22497), _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, width - size, rowY, Numbers.GetConstant(24433), Numbers.GetConstant(24437));
                size += Numbers.GetConstant(24441);
                SetLayout(width - size, rowY, Numbers.GetConstant(24445), Numbers.GetConstant(24449));
                g.FillRectangle(Brushes.PowderBlue, width - size, rowY, Numbers.GetConstant(24453), Numbers.GetConstant(24457));
                g.DrawString(StringTable.Resolve(59629), _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, width - size, rowY, Numbers.GetConstant(24461), Numbers.GetConstant(24465));
                size += Numbers.GetConstant(24469);
                SetLayout(width - size, rowY, Numbers.GetConstant(24473), Numbers.GetConstant(24477));
                g.FillRectangle(Brushes.PowderBlue, width - size, rowY, Numbers.GetConstant(24481), Numbers.GetConstant(24485));
                g.DrawString(StringTable.Resolve(59652), _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, width - size, rowY, Numbers.GetConstant(24489), Numbers.GetConstant(24493));
                size += Numbers.GetConstant(24497);
                SetLayout(width - size, rowY, Numbers.GetConstant(24501), Numbers.GetConstant(24505));
                g.FillRectangle(Brushes.PowderBlue, width - size, rowY, Numbers.GetConstant(24509), Numbers.GetConstant(24513));
                g.DrawString(StringTable.Resolve(59667), _headerFont, Brushes.DarkOrange, _layout, _format);
                g.DrawRectangle(Pens.Black, width - size, rowY, Numbers.GetConstant(24517), Numbers.GetConstant(24521));
                rowY += Numbers.GetConstant(24525);
                int firstHeight;
                // The first row's height is measured before the loop so the loop test can check
                // that this row fits.
                if (PrintForm.TextPattern.IsMatch(page.Lines[_rowIndex].Note))
                {
                    SizeF noteSize = g.MeasureString(page.Lines[_rowIndex].Note, _smallFont, Numbers.GetConstant(24529), _persianFormat);
                    firstHeight = (int)noteSize.Height;
                }
                else
                {
                    firstHeight = (int)g.MeasureString(page.Lines[_rowIndex].Note, _smallFont, Numbers.GetConstant(24533), _format).Height;
                }

                pos = firstHeight;
                pos += gap;
                // Prints rows while the current row plus the reserved bottom space fits above the
                // shortened height.
                while (rowY + reserve + pos < height)
                {
                    RosterLine line = page.Lines[_rowIndex];
                    size = Numbers.GetConstant(24537);
                    // Rows shorter than a minimum are raised to it, so short notes still get a
                    // full-height row.
                    if (pos < Numbers.GetConstant(24541))
                    {
                        pos = Numbers.GetConstant(24545);
                    }

                    SetLayout(width - size, rowY, size, pos);
                    g.DrawString((_rowIndex + Numbers.GetConstant(24549)).ToString(CultureInfo.InvariantCulture), _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, width - size, rowY, size, pos);
                    size += Numbers.GetConstant(24553);
                    SetLayout(width - size, rowY, Numbers.GetConstant(24557), pos);
                    // PeriodIndex is used directly as an index into _periodNames, so it must stay
                    // within that array. The entry at the first index is empty, which leaves just
                    // the name and separator for that period.
                    text = _periodNames[line.PeriodIndex];
                    g.DrawString(string.Concat(line.Name, StringTable.Resolve(37370), text), _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, width - size, rowY, Numbers.GetConstant(24561), pos);
                    size += Numbers.GetConstant(24565);
                    SetLayout(width - size, rowY, Numbers.GetConstant(24569), pos);
                    g.DrawString(line.Age.ToString(), _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, width - size, rowY, Numbers.GetConstant(24573), pos);
                    size += Numbers.GetConstant(24577);
                    SetLayout(width - size, rowY, Numbers.GetConstant(24581), pos);
                    // IsMale picks between two gender texts.
                    g.DrawString(line.IsMale ? StringTable.Resolve(59711) : StringTable.Resolve(59706), _smallFont, Brushes.Black, _layout, _format);
                    g.DrawRectangle(Pens.Black, width - size, rowY, Numbers.GetConstant(24585), pos);
                    size += Numbers.GetConstant(24589);
                    SetLayout(width - size, rowY, Numbers.GetConstant(24593), pos);
                    // Notes that do not match are drawn with a temporary alignment on the shared
                    // _format, which is set back right after so the remaining cells keep theirs.
                    if (!PrintForm.TextPattern.IsMatch(line.Note))
                    {
                        _format.Alignment = (StringAlignment)Numbers.GetConstant(24597);
                        g.DrawString(line.Note, _smallFont, Brushes.Black, _layout, _format);
                        _format.Alignment = (StringAlignment)Numbers.GetConstant(24601);
                    }
                    else
                    {
                        _persianFormat.Alignment = (StringAlignment)Numbers.GetConstant(24605);
                        g.DrawString(line.Note, _smallFont, Brushes.Black, _layout, _persianFormat);
                    }

                    g.DrawRectangle(Pens.Black, width - size, rowY, Numbers.GetConstant(24609), pos);
                    rowY += pos;
                    // Moves to the next row; when none is left the loop ends without measuring
                    // further.
                    _rowIndex += Numbers.GetConstant(24613);
                    if (_rowIndex >= page.Lines.Count)
                    {
                        break;
                    }

                    // The next row is measured now so the loop test can decide whether it fits; if
                    // not, _rowIndex stays on it and the next sheet starts with that row.
                    int nextHeight;
                    if (PrintForm.TextPattern.IsMatch(page.Lines[_rowIndex].Note))
                    {
                        SizeF noteSize = g.MeasureString(page.Lines[_rowIndex].Note, _smallFont, Numbers.GetConstant(24617), _persianFormat);
                        nextHeight = (int)noteSize.Height;
                    }
                    else
                    {
                        nextHeight = (int)g.MeasureString(page.Lines[_rowIndex].Note, _smallFont, Numbers.GetConstant(24621), _format).Height;
                    }

                    pos = nextHeight;
                    pos += gap;
                }

                // All of this room's rows are printed: move to the next room, or reset the indices
                // after the last one.
                if (_rowIndex >= page.Lines.Count)
                {
                    _pageIndex += Numbers.GetConstant(24625);
                    _columnsPrinted = Numbers.GetConstant(24629) != 0;
                    if (_pageIndex < _pages.Count)
                    {
                        e.HasMorePages = Numbers.GetConstant(24633) != 0;
                    }
                    else
                    {
                        _pageIndex = Numbers.GetConstant(24637);
                        _rowIndex = Numbers.GetConstant(24641);
                        e.HasMorePages = Numbers.GetConstant(24645) != 0;
                    }
                }
                else
                {
                    // Rows remain, so the next sheet continues this room from _rowIndex.
                    e.HasMorePages = Numbers.GetConstant(24649) != 0;
                }
            }

            // The closing lines are drawn on every sheet, whichever branch ran, just below the
            // last table row.
            rowY += gap * Numbers.GetConstant(24653);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(24657);
            // Uses pageAtStart because _pageIndex may already point to the next room or have been
            // reset.
            text = string.Concat(Functions.MainFunctions.Labels[StringTable.Resolve(59718)], _pages[pageAtStart].PreparedBy);
            SetLayout(half, rowY, half, _smallFont.Height);
            g.DrawString(text, _smallFont, Brushes.Black, _layout, _format);
            text = string.Concat(StringTable.Resolve(59761), _pages[pageAtStart].CheckedBy);
            SetLayout(Numbers.GetConstant(24661), rowY, half, _smallFont.Height);
            g.DrawString(text, _smallFont, Brushes.Black, _layout, _format);
            rowY += gap * Numbers.GetConstant(24665) + _smallFont.Height;
            // Splits the width into signature columns of equal width, placed at the right edge, at
            // one column width from the left, and at a fixed left position.
            size = width / Numbers.GetConstant(24669);
            _format.Alignment = (StringAlignment)Numbers.GetConstant(24673);
            _format.LineAlignment = (StringAlignment)Numbers.GetConstant(24677);
            text = string.Concat(Functions.MainFunctions.Labels[StringTable.Resolve(59790)], StringTable.Resolve(59811), _pages[pageAtStart].TeacherSignature);
            SetLayout(width - size, rowY, size, _smallFont.Height * Numbers.GetConstant(24681));
            g.DrawString(text, _smallFont, Brushes.Black, _layout, _format);
            text = string.Concat(Functions.MainFunctions.Labels[StringTable.Resolve(59820)], StringTable.Resolve(59811), AppDatabase.Startup.SchoolCity);
            SetLayout(size, rowY, size, _smallFont.Height * Numbers.GetConstant(24685));
            g.DrawString(text, _smallFont, Brushes.Black, _layout, _format);
            text = string.Concat(Functions.MainFunctions.Labels[StringTable.Resolve(59845)], StringTable.Resolve(59811), _pages[pageAtStart].PrincipalSignature);
            SetLayout(Numbers.GetConstant(24689), rowY, size, _smallFont.Height * Numbers.GetConstant(24693));
            g.DrawString(text, _smallFont, Brushes.Black, _layout, _format);
        }

        /// <summary>
        /// Disposes the designer container, which holds errorProvider, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls inside one group box and wires the combo, button, closing, load and
        /// PrintPage handlers. The period combo's selected index is used directly as
        /// RosterLine.PeriodIndex, so its items must not outnumber the entries of _periodNames.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RosterForm));
            grpReport = new GroupBox();
            lblClass = new Label();
            lblRoom = new Label();
            lblStudent = new Label();
            lblPeriod = new Label();
            chkNotMastered = new CheckBox();
            progressBar = new ProgressBar();
            cmbStudent = new ComboBox();
            btnClose = new Button();
            btnPreview = new Button();
            cmbClass = new ComboBox();
            cmbRoom = new ComboBox();
            cmbPeriod = new ComboBox();
            printPreviewDialog = new PrintPreviewDialog();
            printDocument = new PrintDocument();
            printDialog = new PrintDialog();
            errorProvider = new ErrorProvider(components);
            grpReport.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();

            grpReport.Controls.Add(lblClass);
            grpReport.Controls.Add(lblRoom);
            grpReport.Controls.Add(lblStudent);
            grpReport.Controls.Add(lblPeriod);
            grpReport.Controls.Add(chkNotMastered);
            grpReport.Controls.Add(progressBar);
            grpReport.Controls.Add(cmbStudent);
            grpReport.Controls.Add(btnClose);
            grpReport.Controls.Add(btnPreview);
            grpReport.Controls.Add(cmbClass);
            grpReport.Controls.Add(cmbRoom);
            grpReport.Controls.Add(cmbPeriod);
            grpReport.Location = new Point(Numbers.GetConstant(24717), Numbers.GetConstant(24721));
            grpReport.Name = StringTable.Resolve(14351);
            grpReport.Size = new Size(Numbers.GetConstant(24725), Numbers.GetConstant(24729));
            grpReport.TabIndex = Numbers.GetConstant(24733);
            grpReport.TabStop = Numbers.GetConstant(24737) != 0;
            grpReport.Text = StringTable.Resolve(37492);

            lblClass.BackColor = Color.Transparent;
            lblClass.Location = new Point(Numbers.GetConstant(24741), Numbers.GetConstant(24745));
            lblClass.Name = StringTable.Resolve(14665);
            lblClass.Size = new Size(Numbers.GetConstant(24749), Numbers.GetConstant(24753));
            lblClass.TabIndex = Numbers.GetConstant(24757);
            lblClass.Text = StringTable.Resolve(37555);
            lblClass.TextAlign = (ContentAlignment)Numbers.GetConstant(24761);

            lblRoom.BackColor = Color.Transparent;
            lblRoom.Location = new Point(Numbers.GetConstant(24765), Numbers.GetConstant(24769));
            lblRoom.Name = StringTable.Resolve(14705);
            lblRoom.Size = new Size(Numbers.GetConstant(24773), Numbers.GetConstant(24777));
            lblRoom.TabIndex = Numbers.GetConstant(24781);
            lblRoom.Text = StringTable.Resolve(37580);
            lblRoom.TextAlign = (ContentAlignment)Numbers.GetConstant(24785);

            lblStudent.BackColor = Color.Transparent;
            lblStudent.Location = new Point(Numbers.GetConstant(24789), Numbers.GetConstant(24793));
            lblStudent.Name = StringTable.Resolve(15353);
            lblStudent.Size = new Size(Numbers.GetConstant(24797), Numbers.GetConstant(24801));
            lblStudent.TabIndex = Numbers.GetConstant(24805);
            lblStudent.Text = StringTable.Resolve(37630);
            lblStudent.TextAlign = (ContentAlignment)Numbers.GetConstant(24809);

            lblPeriod.BackColor = Color.Transparent;
            lblPeriod.Location = new Point(Numbers.GetConstant(24813), Numbers.GetConstant(24817));
            lblPeriod.Name = StringTable.Resolve(14574);
            lblPeriod.Size = new Size(Numbers.GetConstant(24821), Numbers.GetConstant(24825));
            lblPeriod.TabIndex = Numbers.GetConstant(24829);
            lblPeriod.Text = StringTable.Resolve(37653);
            lblPeriod.TextAlign = (ContentAlignment)Numbers.GetConstant(24833);

            chkNotMastered.Location = new Point(Numbers.GetConstant(24837), Numbers.GetConstant(24841));
            chkNotMastered.Name = StringTable.Resolve(14587);
            chkNotMastered.Size = new Size(Numbers.GetConstant(24845), Numbers.GetConstant(24849));
            chkNotMastered.TabIndex = Numbers.GetConstant(24853);
            chkNotMastered.Text = StringTable.Resolve(37693);
            chkNotMastered.UseVisualStyleBackColor = Numbers.GetConstant(24857) != 0;

            progressBar.Location = new Point(Numbers.GetConstant(24861), Numbers.GetConstant(24865));
            progressBar.Name = StringTable.Resolve(43180);
            progressBar.Size = new Size(Numbers.GetConstant(24869), Numbers.GetConstant(24873));
            progressBar.TabIndex = Numbers.GetConstant(24877);

            cmbStudent.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(24881);
            cmbStudent.FormattingEnabled = Numbers.GetConstant(24885) != 0;
            cmbStudent.Location = new Point(Numbers.GetConstant(24889), Numbers.GetConstant(24893));
            cmbStudent.Name = StringTable.Resolve(20800);
            cmbStudent.Size = new Size(Numbers.GetConstant(24897), Numbers.GetConstant(24901));
            cmbStudent.TabIndex = Numbers.GetConstant(24905);

            btnClose.Location = new Point(Numbers.GetConstant(24909), Numbers.GetConstant(24913));
            btnClose.Name = StringTable.Resolve(14534);
            btnClose.Size = new Size(Numbers.GetConstant(24917), Numbers.GetConstant(24921));
            btnClose.TabIndex = Numbers.GetConstant(24925);
            btnClose.Text = StringTable.Resolve(37992);
            btnClose.UseVisualStyleBackColor = Numbers.GetConstant(24929) != 0;
            btnClose.Click += new EventHandler(CloseButton_Click);

            btnPreview.Location = new Point(Numbers.GetConstant(24933), Numbers.GetConstant(24937));
            btnPreview.Name = StringTable.Resolve(14781);
            btnPreview.Size = new Size(Numbers.GetConstant(24941), Numbers.GetConstant(24945));
            btnPreview.TabIndex = Numbers.GetConstant(24949);
            btnPreview.Text = StringTable.Resolve(38021);
            btnPreview.UseVisualStyleBackColor = Numbers.GetConstant(24953) != 0;
            btnPreview.Click += new EventHandler(PreviewButton_Click);

            cmbClass.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(24957);
            cmbClass.FormattingEnabled = Numbers.GetConstant(24961) != 0;
            cmbClass.Location = new Point(Numbers.GetConstant(24965), Numbers.GetConstant(24969));
            cmbClass.Name = StringTable.Resolve(20610);
            cmbClass.Size = new Size(Numbers.GetConstant(24973), Numbers.GetConstant(24977));
            cmbClass.TabIndex = Numbers.GetConstant(24981);
            cmbClass.SelectedIndexChanged += new EventHandler(ClassCombo_SelectedIndexChanged);

            cmbRoom.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(24985);
            cmbRoom.FormattingEnabled = Numbers.GetConstant(24989) != 0;
            cmbRoom.Location = new Point(Numbers.GetConstant(24993), Numbers.GetConstant(24997));
            cmbRoom.Name = StringTable.Resolve(20743);
            cmbRoom.Size = new Size(Numbers.GetConstant(25001), Numbers.GetConstant(25005));
            cmbRoom.TabIndex = Numbers.GetConstant(25009);
            cmbRoom.SelectedIndexChanged += new EventHandler(RoomCombo_SelectedIndexChanged);

            cmbPeriod.DropDownStyle = (ComboBoxStyle)Numbers.GetConstant(25013);
            cmbPeriod.FormattingEnabled = Numbers.GetConstant(25017) != 0;
            object[] periodItems = new object[Numbers.GetConstant(25021)];
            periodItems[Numbers.GetConstant(25025)] = StringTable.Resolve(38048);
            periodItems[Numbers.GetConstant(25029)] = StringTable.Resolve(22350);
            periodItems[Numbers.GetConstant(25033)] = StringTable.Resolve(22363);
            periodItems[Numbers.GetConstant(25037)] = StringTable.Resolve(22378);
            periodItems[Numbers.GetConstant(25041)] = StringTable.Resolve(22393);
            cmbPeriod.Items.AddRange(periodItems);
            cmbPeriod.Location = new Point(Numbers.GetConstant(25045), Numbers.GetConstant(25049));
            cmbPeriod.Name = StringTable.Resolve(20781);
            cmbPeriod.Size = new Size(Numbers.GetConstant(25053), Numbers.GetConstant(25057));
            cmbPeriod.TabIndex = Numbers.GetConstant(25061);

            printPreviewDialog.AutoScrollMargin = new Size(Numbers.GetConstant(25065), Numbers.GetConstant(25069));
            printPreviewDialog.AutoScrollMinSize = new Size(Numbers.GetConstant(25073), Numbers.GetConstant(25077));
            printPreviewDialog.ClientSize = new Size(Numbers.GetConstant(25081), Numbers.GetConstant(25085));
            printPreviewDialog.Enabled = Numbers.GetConstant(25089) != 0;
            printPreviewDialog.Icon = (Icon)resources.GetObject(StringTable.Resolve(38061));
            printPreviewDialog.Name = StringTable.Resolve(38110);
            printPreviewDialog.Visible = Numbers.GetConstant(25093) != 0;

            printDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);

            printDialog.UseEXDialog = Numbers.GetConstant(25097) != 0;

            errorProvider.ContainerControl = this;

            AutoScaleMode = (AutoScaleMode)Numbers.GetConstant(25101);
            ClientSize = new Size(Numbers.GetConstant(25105), Numbers.GetConstant(25109));
            Controls.Add(grpReport);
            Font = new Font(StringTable.Resolve(9686), Numbers.GetFloatConstant(25113), (FontStyle)Numbers.GetConstant(25117), (GraphicsUnit)Numbers.GetConstant(25121), (byte)Numbers.GetConstant(25125));
            FormBorderStyle = (FormBorderStyle)Numbers.GetConstant(25129);
            MaximizeBox = Numbers.GetConstant(25133) != 0;
            MinimizeBox = Numbers.GetConstant(25137) != 0;
            Name = StringTable.Resolve(59874);
            RightToLeft = (RightToLeft)Numbers.GetConstant(25141);
            StartPosition = (FormStartPosition)Numbers.GetConstant(25145);
            FormClosing += new FormClosingEventHandler(RosterForm_FormClosing);
            Load += new EventHandler(RosterForm_Load);
            grpReport.ResumeLayout(Numbers.GetConstant(25149) != 0);
            ((ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(Numbers.GetConstant(25153) != 0);
        }

        /// <summary>
        /// One printed student row; PeriodIndex must be a valid index into _periodNames.
        /// </summary>
        private sealed class RosterLine
        {
            public int PeriodIndex;
            /// <summary>
            /// Null when the stored birth date is missing or does not parse, and then prints as
            /// empty text.
            /// </summary>
            public int? Age;
            public string Name;
            public bool IsMale;
            /// <summary>
            /// Never null when built by PreviewButton_Click, which substitutes an empty string,
            /// because it is measured and matched against PrintForm.TextPattern.
            /// </summary>
            public string Note;
        }

        /// <summary>
        /// One subject cell in the first-sheet table: a subject name and how many of the room's
        /// students have an unmastered result in it.
        /// </summary>
        private sealed class ColumnEntry
        {
            public string Name;
            public int Count;
        }

        /// <summary>
        /// All data for one room's sheets: header values, the subject table and the student rows.
        /// </summary>
        private sealed class StudentPage
        {
            public string ClassName;
            public string TeacherName;
            public int StudentCount;
            public string RoomName;
            public string SchoolYear;
            public string PreparedBy;
            public string CheckedBy;
            public string PrincipalSignature;
            public string TeacherSignature;
            /// <summary>
            /// Read two entries per table row on the first sheet of a room.
            /// </summary>
            public List<ColumnEntry> Columns;
            /// <summary>
            /// Printed from _rowIndex onward on the room's later sheets.
            /// </summary>
            public List<RosterLine> Lines;
        }

        /// <summary>
        /// Makes a roster for each room of the chosen class (or the chosen room or student): the
        /// room's students with their age, gender and note, and per subject the number of them with
        /// a skill not mastered in the chosen period (all periods at index 0); chkNotMastered keeps only
        /// those students. Then shows the rosters in the print preview.
        /// </summary>
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            errorProvider.Clear();
            // Index 0 of the class combo is its leading entry, so at least one real class must be
            // chosen.
            if (cmbClass.SelectedIndex < 1)
            {
                errorProvider.SetError(cmbClass, "يرجى اختيار الصف.");
                return;
            }
            int period = cmbPeriod.SelectedIndex;
            string className = cmbClass.SelectedItem.ToString();
            // Index 0 of the student combo is its leading entry and becomes null, which disables
            // the name filter below.
            _studentName = cmbStudent.SelectedIndex > 0 ? cmbStudent.SelectedItem.ToString() : null;
            _periodText = cmbPeriod.SelectedItem.ToString();
            _title = "كشف متابعة الطلاب - " + _periodText;
            // Every zero result in the chosen period (or in any period when the first period entry
            // is chosen), paired with its subject name, is loaded into memory once and reused by
            // the filters and counts below.
            var notMastered = (from result in AppDatabase.Context.SkillsResults
                               join skill in AppDatabase.Context.Skills on result.SkillID equals skill.ID
                               join item in AppDatabase.Context.ItemsInfos on skill.ItemID equals item.ID
                               where result.Result == 0 && (period == 0 || result.Period == period)
                               select new { result.StudentID, item.ItemName }).ToList();
            // The class, room and name filters run in the database; the not-mastered filter runs
            // after ToList because it uses the in-memory list.
            List<StudentsInfo> students = AppDatabase.Context.StudentsInfos
                .Where(s => s.Class == _classId && (_roomId == 0 || s.Room == _roomId) && (_studentName == null || s.StudentName == _studentName))
                .ToList().Where(s => !chkNotMastered.Checked || notMastered.Any(n => n.StudentID == s.ID)).OrderBy(s => s.StudentName).ToList();
            List<string> subjects = AppDatabase.Context.ItemsInfos.Where(i => i.Class == _classId).OrderBy(i => i.Orders).Select(i => i.ItemName).ToList();
            // Each distinct room among the remaining students becomes one page group, in ascending
            // room order.
            List<int> rooms = students.Select(s => s.Room).Distinct().OrderBy(room => room).ToList();
            _pages.Clear();
            _totalCount = rooms.Count;
            progressBar.Maximum = _totalCount;
            // The progress bar advances after each room is added.
            for (_currentCount = 0; _currentCount < _totalCount; progressBar.Value = ++_currentCount)
            {
                int room = rooms[_currentCount];
                List<StudentsInfo> roomStudents = students.Where(s => s.Room == room).ToList();
                // Teacher names for this class and room, without duplicates, joined into one text
                // with a separator.
                string teacher = string.Join("، ", (from teaching in AppDatabase.Context.Teachings
                                                    join employee in AppDatabase.Context.Employees on teaching.TeacherId equals employee.IdentificationNumber
                                                    where teaching.ClassName == className && teaching.Room == room
                                                    select employee.FirstNameAr + " " + employee.LastNameAr).Distinct());
                _pages.Add(new StudentPage
                {
                    ClassName = className,
                    RoomName = room.ToString(CultureInfo.InvariantCulture),
                    TeacherName = teacher,
                    StudentCount = roomStudents.Count,
                    SchoolYear = new UmAlQuraCalendar().GetYear(DateTime.Now).ToString(CultureInfo.InvariantCulture) + " هـ",
                    PreparedBy = teacher,
                    CheckedBy = AppDatabase.Startup.SchoolCountry,
                    TeacherSignature = "....................",
                    PrincipalSignature = "....................",
                    Columns = subjects.Select(subject => new ColumnEntry { Name = subject, Count = roomStudents.Count(s => notMastered.Any(n => n.StudentID == s.ID && n.ItemName == subject)) }).ToList(),
                    Lines = roomStudents.Select(s => new RosterLine
                    {
                        PeriodIndex = period,
                        Age = AgeOf(AppDatabase.Context.StudentsInfoExts.Where(x => x.ID == s.ID).Select(x => x.BirthDateEn).FirstOrDefault()),
                        Name = s.StudentName,
                        IsMale = !AppDatabase.Startup.ShowLabels,
                        Note = AppDatabase.Context.Messages.Where(m => m.StudentId == s.ID).Select(m => m.Text).FirstOrDefault() ?? string.Empty
                    }).ToList()
                });
            }
            // No matching students gives no rooms, so the preview is not opened and an error shows
            // next to the button.
            if (_pages.Count == 0)
            {
                errorProvider.SetError(btnPreview, "لا يوجد طلاب لهذه الاختيارات.");
                return;
            }
            // The preview then calls PrintDocument_PrintPage, starting from whatever _pageIndex
            // and _rowIndex hold, which is the start after a completed earlier print.
            printPreviewDialog.Document = printDocument;
            printPreviewDialog.ShowDialog();
        }

        /// <summary>Whole years since a birth date written day/month/year, none when there is no such date.</summary>
        private static int? AgeOf(string birthDate)
        {
            DateTime birth;
            // Null, empty or differently formatted text fails TryParseExact and yields null.
            if (!DateTime.TryParseExact(birthDate, "d/M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birth)) return null;
            int age = DateTime.Today.Year - birth.Year;
            // Subtracts one when this year's birthday has not come yet: born 15/8/2010 and today
            // 1/3/2024 gives 14, then 15/8/2024 is after today, so 13.
            return birth.AddYears(age) > DateTime.Today ? age - 1 : age;
        }

        /// <summary>
        /// Width of the text on one line with no layout limit or format, used to size the title
        /// rectangle.
        /// </summary>
        private float MeasureTextWidth(string text, Font font, PrintPageEventArgs e)
        {
            return e.Graphics.MeasureString(text, font).Width;
        }
    }
}
