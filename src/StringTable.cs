using System.Collections.Generic;

/// <summary>
/// The program's texts by id: captions and messages, file names, and the SQL the settings and
/// school databases (Data/*.sql) answer. An unknown id is a fault of the caller.
/// </summary>
public static class StringTable
{
    private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
    {
        // Files and folders, all beside the program.
        { 1, "Backup/Backups.idx" },
        { 24, "Backup" },
        { 37, "*.s3db" },
        { 48, "yyyy-MM-dd_HH-mm-ss" },
        { 77, "en-US" },
        { 82, "Backup/" },
        { 97, ".s3db" },
        { 106, "Settings.db" },
        { 203, "Data" },
        { 210, "SchoolTemplate.db" },
        { 247, "Labels.db" },
        { 276, "*.tmp" },
        { 1813, "*.sdb" },
        { 3232, "Resources/ReportLogo.png" },
        { 7580, "Resources/Logo.png" },
        // Messages and captions.
        { 146, "خطأ" },
        { 153, "تمت العملية بنجاح" },
        { 188, "رسالة" },
        { 504, "بعض ملفات البرنامج مفقودة، يرجى إعادة تثبيت البرنامج." },
        { 557, "إصدار قاعدة بيانات الإعدادات لا يطابق إصدار البرنامج." },
        { 678, "قد يكون الملف تالفاً أو من إصدار آخر." },
        { 705, "يرجى استعادة نسخة احتياطية أو إعادة تثبيت البرنامج." },
        { 843, "تعذر تحميل نصوص البرنامج الافتراضية." },
        { 958, "تعذر فتح قاعدة بيانات المدرسة." },
        { 1019, "043" },
        { 7486, "{0} - {1}" },
        // Settings database (Data/Settings.sql).
        { 287, "DbVersion" },
        { 302, "Version" },
        { 333, "select Version from DbVersion" },
        { 1366, "select UserName, ServerPassword, LoginState from Preferences" },
        { 1433, "UserName" },
        { 1349, "ServerPassword" },
        { 1450, "LoginState" },
        { 1461, "select EndBackup = 0 as MustBackup, CountBackup from Config where Id = 1" },
        { 1546, "MustBackup" },
        { 1559, "CountBackup" },
        { 1588, "select CheckPassword, ServerAddress from Options" },
        { 1659, "CheckPassword" },
        { 1690, "ServerAddress" },
        { 1705, "select SchoolLogin as SchoolName, Navigate, DataBaseName from TcSchoolLogin order by rowid" },
        { 1750, "SchoolName" },
        { 1771, "Navigate" },
        { 1788, "DataBaseName" },
        { 1926, "select SchoolName, City, Country, Principal, Logo, Footer, ShowHeader, GirlsSchool as Code from SchoolInfo" },
        { 1977, "City" },
        { 2000, "Country" },
        { 2025, "Principal" },
        { 2050, "Logo" },
        { 2067, "Footer" },
        { 2090, "ShowHeader" },
        { 2107, "0" },
        { 2110, "select UserName, Password, Signature from Account" },
        { 2175, "Password" },
        { 2192, "Signature" },
        { 2211, "update Account set UserName = :UserName, Password = :Password, Signature = :Signature" },
        { 2367, "UserName" },
        { 2378, "Password" },
        { 2395, "Signature" },
        { 3881, "s4lt-v4lue-0017" },
        { 3910, "k3y-phr4se-0017" },
        // Default-labels database (Data/Labels.sql).
        { 422, "Labels" },
        { 437, "select Code, Boys from Labels" },
        { 482, "Code" },
        { 491, "Boys" },
        // School database (Data/School.sql): T + table code.
        { 1198, ")" },
        { 1335, ";" },
        { 1825, "begin" },
        { 1838, "insert into T108 (StudentId) values (" },
        { 1917, "commit" },
        { 2414, "vacuum" },
        { 2429, "delete from T" },
        { 2454, "select ifnull(max(rowid), 0) from T" },
        { 2495, "select count(*) from T" },
        // Report data (AppDatabase.Startup.ReportData).
        { 3048, "Rows" },
        { 3063, "Column1" },
        { 3072, "Column2" },
        { 3081, "Column3" },
        { 3090, "Column4" },
        { 3099, "Column5" },
        { 3108, "Column6" },
        { 3117, "Column7" },
        { 3126, "Column8" },
        { 3135, "Column9" },
        { 3144, "Column10" },
        { 3155, "Column11" },
        { 3166, "Header" },
        { 3179, "Logo" },
        { 3188, "Title1" },
        { 3199, "Title2" },
        { 3210, "Title3" },
        { 3221, "Title4" },
        // LoginForm2: the start-up login.
        { 1338, "LoginForm2" },
        { 9686, "Tahoma" },
        { 14351, "loginGroupBox" },
        { 14534, "cancelButton" },
        { 14574, "label2" },
        { 14587, "rememberCheckBox" },
        { 14678, "اسم المستخدم:" },
        { 14718, "كلمة المرور:" },
        { 14747, "passwordTextBox" },
        { 14764, "userNameTextBox" },
        { 14781, "loginButton" },
        { 15161, "اسم المستخدم أو كلمة المرور غير صحيحة." },
        { 15230, "تسجيل الدخول" },
        { 15353, "label1" },
        { 15387, "دخول" },
        { 96834, "يرجى إدخال اسم المستخدم." },
        { 96911, "يرجى إدخال كلمة المرور." },
        { 97219, "تذكرني ولا تسألني عند بدء التشغيل" },
        { 97451, "إلغاء" },
        { 97472, "الدخول إلى البرنامج" },
        // Issue 3: text ids.
        // (end of issue 3)
        // Issue 4: text ids.
        // School logins in the settings database (TcSchoolLogin): SchoolLoginForm2 adds one,
        // SchoolLoginForm re-binds one to the school's current session on the school system.
        { 13915, "insert into TcSchoolLogin (Navigate, SchoolLogin, DataBaseName) values (:Navigate, '" },
        { 13972, "', '" },
        { 13997, "')" },
        { 14004, "Navigate" },
        { 14019, "School" },
        { 14028, ".sdb" },
        { 43249, "update TcSchoolLogin set SchoolLogin = '" },
        { 43312, "', Navigate = :Navigate where DataBaseName = '" },
        { 38521, "'" },
        { 14074, "لا توجد مدارس في حسابك على نظام الوزارة." },
        { 14151, "تعذر الحصول على مدارس حسابك من نظام الوزارة." },
        { 57811, "كل مدارس حسابك مسجلة في البرنامج." },
        // MainForm2: school logins, add or delete.
        { 57696, "إضافة مدارس" },
        { 57719, "حذف مدرسة" },
        { 57738, "موافق" },
        { 57757, "MainForm2" },
        { 57770, "حسابات المدارس" },
        { 20610, "comboBox1" },
        // SchoolLoginForm.
        { 20743, "comboBox2" },
        { 43393, "حفظ" },
        { 43404, "ربط المدرسة بحسابها" },
        { 43481, "مدارس" },
        { 43540, "النظام" },
        { 43595, "SchoolLoginForm" },
        { 43608, "ربط المدرسة بنظام الوزارة" },
        // SchoolLoginForm2.
        { 14291, "المسجلة في البرنامج" },
        { 14502, "actionButton" },
        { 14517, "existingListBox" },
        { 14549, "جلب المدارس" },
        { 20866, "→" },
        { 57898, "إضافة" },
        { 57915, "availableListBox" },
        { 57932, "SchoolLoginForm2" },
        // ClassSectionForm: the class table (T004) rewritten with the section chosen for each class.
        { 7668, "004" },
        { 32350, "insert into T004 (ClassID, ClassValue, ClassName, SectionName, SectionValue) values (" },
        { 24848, ",'" },
        { 24853, "','" },
        { 32305, "تعذر الحصول على الصفوف وفصولها من نظام الوزارة." },
        { 32409, "الصفوف وفصولها" },
        { 32522, "اختر فصل كل صف ثم اضغط حفظ." },
        { 20819, "حفظ" },
        { 14665, "label5" },
        { 14705, "label4" },
        { 20762, "comboBox3" },
        { 20781, "comboBox4" },
        { 20800, "comboBox5" },
        { 32464, "comboBox6" },
        { 32483, "label7" },
        { 32496, "label6" },
        { 32509, "infoLabel" },
        { 32742, "ClassSectionForm" },
        // AppDatabase.FindClassId: grade names (hamza-free) for a class not in the class table.
        { 3261, "أ" },
        { 3264, "ا" },
        { 3267, "إ" },
        { 3270, "الصف الاول" },
        { 3301, "الاول" },
        { 3308, "الصف الثاني" },
        { 3341, "الثاني" },
        { 3350, "الصف الثالث" },
        { 3383, "الثالث" },
        { 3392, "الصف الرابع" },
        { 3425, "الرابع" },
        { 3434, "الصف الخامس" },
        { 3467, "الخامس" },
        { 3476, "الصف السادس" },
        { 3509, "السادس" },
        // MainForm: Import Students (re-binding a school) ends in a restart.
        { 8113, "تم ربط المدرسة بحسابها في نظام الوزارة، وسيعاد تشغيل البرنامج الآن." },
        // (end of issue 4)
        // Issue 5: text ids.
        // (end of issue 5)
        // Issue 6: text ids.
        // (end of issue 6)
        // Issue 7: text ids.
        // (end of issue 7)
        // Issue 8: text ids.
        // (end of issue 8)
        // Issue 9: text ids.
        // (end of issue 9)
    };

    public static string Resolve(int id)
    {
        string text;
        if (Texts.TryGetValue(id, out text)) return text;
        throw new KeyNotFoundException("StringTable has no text " + id);
    }
}
