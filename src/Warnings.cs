/*
 * Holds four fixed message texts, each a get-only property with its value set once at
 * initialization.
 */
namespace AutomateSystem
{
    /// <summary>The messages of the results file screen (MainForm8).</summary>
    public static class Warnings
    {
        public static string LongResult { get; } = "عدد نتائج هذه الفترة أكبر من أن يحفظ في ملف واحد.";

        public static string NoResult { get; } = "لا توجد نتائج مرصودة لهذه الفترة.";

        public static string ReplaceFileYesNo { get; } = "ملف نتائج هذه الفترة موجود. هل تريد استبداله؟";

        public static string DefectFile { get; } = "تعذر حفظ ملف النتائج.";
    }
}
