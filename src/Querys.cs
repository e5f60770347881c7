namespace Functions.Querys
{
    // Rows of the queries run through DataContext.ExecuteQuery<T>; each property takes the
    // result column of the same name.

    public class Result1
    {
        public int Class { get; set; }
        public int Room { get; set; }
        public string ItemName { get; set; }
        public int Cont { get; set; }
    }

    public class Result4
    {
        public int Orders { get; set; }
        public string ScopeName { get; set; }
        public string SkillName { get; set; }
        public int SkillType { get; set; }
    }

    public class Result5
    {
        public string StudentName { get; set; }
        public string IdentificationNumber { get; set; }
        public int Class { get; set; }
        public int Room { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Mobile { get; set; }
    }

    public class Result6
    {
        public string StudentName { get; set; }
        public int Class { get; set; }
        public int Room { get; set; }
    }

    public class Result7
    {
        public int Class { get; set; }
        public string ClassName { get; set; }
        public int Mx { get; set; }
    }

    public class Result8
    {
        public int Class { get; set; }
        public string SkillName { get; set; }
        public string ItemValue { get; set; }
        public int SkillNumber { get; set; }
        public int Result { get; set; }
        public string IdentificationNumber { get; set; }
        public string SkillNote { get; set; }
    }

    public class Result9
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

    public class Result11 : Result9
    {
    }

    public class Result15
    {
        public string StudentValue { get; set; }
        public string SkillNote { get; set; }
        public string SkillValue { get; set; }
        public int Result { get; set; }
        public int Period { get; set; }
    }
}
