namespace StudentRecords
{
    /// <summary>
    /// Texts and SQL fragments used by SkillOrderForm. Placeholder until issue 8: the values are not
    /// written yet (each is null).
    /// </summary>
    public static class Txt
    {
        public static readonly string txt_AllTexts;
        public static readonly string txt_options0;
        public static readonly string txt_sentence1;
        public static readonly string txt_sentence2;
        public static readonly string txt_sentence3;
        public static readonly string txt_Query;
        public static readonly string txt_where;
        public static readonly string txt_ScopeName;
        public static readonly string txt_SkillName;
        public static readonly string txt_SkillType;
        public static readonly string txt_and;
    }
}
