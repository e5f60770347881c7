/*
 * Holds one record nested in the form: a column, row and degree code with a title and a
 * floating-point position and size. The constructor sets every field once, and all of them stay
 * public and writable.
 */
using Functions;

namespace StudentRecords
{
    public sealed partial class DatabaseSyncForm
    {
        private sealed class EmployeeRecord
        {
            public int Column;
            public int Row;
            public int DegreeCode;

            public string Title;
            public float X;
            public float Y;
            public float Width;
            public float Height;

            public EmployeeRecord(int column,
                int row, int degreeCode,
                string title, float x,
                float y, float width,
                float height)
            {
                Column = column;
                Row = row;
                DegreeCode = degreeCode;
                X = x;
                Y = y;
                Title = title;
                Width = width;
                Height = height;
            }
        }
    }
}
