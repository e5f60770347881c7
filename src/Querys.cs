namespace Functions.Querys
{
    // Rows of the queries run through DataContext.ExecuteQuery<T>; each property takes the
    // result column of the same name.

    /// <summary>Unpaid bookings of a student's item in a month (ItemListForm3).</summary>
    public class ArrearCountRow
    {
        public int Class { get; set; }
        public int Room { get; set; }
        public string ItemName { get; set; }
        public int Cont { get; set; }
    }

    /// <summary>A skill in the order SkillOrderForm lists it.</summary>
    public class SkillOrderRow
    {
        public int Orders { get; set; }
        public string ScopeName { get; set; }
        public string SkillName { get; set; }
        public int SkillType { get; set; }
    }

    /// <summary>A student's place, identification number and phones (StudentReportForm).</summary>
    public class StudentContactRow
    {
        public string StudentName { get; set; }
        public string IdentificationNumber { get; set; }
        public int Class { get; set; }
        public int Room { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Mobile { get; set; }
    }

    /// <summary>A student's name and place (StudentReportForm).</summary>
    public class StudentNameRow
    {
        public string StudentName { get; set; }
        public int Class { get; set; }
        public int Room { get; set; }
    }

    /// <summary>A class with its highest room number (MainForm3's export).</summary>
    public class ClassRoomCountRow
    {
        public int Class { get; set; }
        public string ClassName { get; set; }
        public int Mx { get; set; }
    }

    /// <summary>A student's result in a skill of a period, by the student's identification number (MainForm3's export).</summary>
    public class StudentSkillResultRow
    {
        public int Class { get; set; }
        public string SkillName { get; set; }
        public string ItemValue { get; set; }
        public int SkillNumber { get; set; }
        public int Result { get; set; }
        public string IdentificationNumber { get; set; }
        public string SkillNote { get; set; }
    }

    /// <summary>A result with the names and values of its class, subject, student and skill (ResultsForm, MainForm8).</summary>
    public class ResultDetailRow
    {
        public string ClassName { get; set; }
        public string ClassValue { get; set; }
        public string ItemName { get; set; }
        public string ItemValue { get; set; }
        public string StudentName { get; set; }
        public string StudentValue { get; set; }
        public string SkillName { get; set; }
        public string SkillValue { get; set; }
        public string SkillNote { get; set; }
        public int Result { get; set; }
    }

    /// <summary>A result by the values of its student and skill, with its period (DataSyncForm).</summary>
    public class SkillResultValueRow
    {
        public string StudentValue { get; set; }
        public string SkillNote { get; set; }
        public string SkillValue { get; set; }
        public int Result { get; set; }
        public int Period { get; set; }
    }
}
