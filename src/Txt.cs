namespace StudentRecords
{
    /// <summary>
    /// Texts and SQL pieces of SkillOrderForm: the combo placeholder, the message when a choice is
    /// missing, the report title's pieces, and the query of a subject's skills for a class and a
    /// period (T010 skills of a T008 subject of a T004 class, with their T204 scope).
    /// </summary>
    public static class Txt
    {
        public static readonly string txt_AllTexts = "-- اختر --";
        public static readonly string txt_options0 = "يرجى اختيار الصف والمادة والفترة.";
        public static readonly string txt_sentence1 = "ترتيب مهارات مادة ";
        public static readonly string txt_sentence2 = " - ";
        public static readonly string txt_sentence3 = " - ";
        public static readonly string txt_Query = "select K.SkillNumber as Orders, ifnull(P.ScopeName, '') as ScopeName, K.SkillName, K.SkillType"
            + " from T010 K join T008 I on I.ID = K.ItemID join T004 C on C.ClassID = I.Class left join T204 P on P.ID = K.SkillScope";
        public static readonly string txt_where = " where ";
        public static readonly string txt_ClassName = "C.ClassName = '";
        public static readonly string txt_SubjectName = "I.ItemName = '";
        public static readonly string txt_Period = "K.NPeriod = ";
        public static readonly string txt_and = "' and ";
    }
}
