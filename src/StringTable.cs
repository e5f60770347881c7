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
        { 203, "Data/Result Follow Up Student Skills" },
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
        // MainForm: wipe the school's data (File › Exit).
        { 7779, "سيتم حذف جميع بيانات المدرسة الحالية (الطلاب والفصول والمواد والمهارات والنتائج والموظفين) وجميع النسخ الاحتياطية، ولا يمكن التراجع عن ذلك. هل تريد المتابعة؟" },
        { 7902, "تأكيد" },
        // MainForm: factory reset (File › Clear All Connection): the settings tables emptied, the rows
        // they start with again, the shipped admin, and ShutDown.exe's argument (the quoted folder).
        { 8526, "سيتم حذف جميع المدارس وقواعد بياناتها والنسخ الاحتياطية وإعدادات البرنامج، وإعادة حساب المدير إلى حالته الأولى، ثم يعاد تشغيل البرنامج. هل تريد المتابعة؟" },
        { 8724, "Config" },
        { 8763, "insert into Config (Id, EndBackup, CountBackup) values (1, 0, 3)" },
        { 8854, "Options" },
        { 8879, "insert into Options (CheckPassword, ServerAddress) values (0, 'http://127.0.0.1:8765/')" },
        { 1082, "Preferences" },
        { 9033, "TcSchoolLogin" },
        { 9054, "SchoolInfo" },
        { 9069, "admin" },
        { 9072, "أعيد البرنامج إلى إعداداته الأولى، وسيعاد تشغيله الآن." },
        { 9608, "\"" },
        { 9643, "\"" },
        // BackupForm2: backup settings (File › Password).
        { 20819, "حفظ" },
        { 20834, "إلغاء" },
        { 14433, "groupBox1" },
        { 35845, "النسخ الاحتياطي" },
        { 14502, "button1" },
        { 35910, "إنشاء نسخة احتياطية الآن في ملف..." },
        { 14813, "checkBox1" },
        { 35931, "إنشاء نسخة احتياطية تلقائياً عند الخروج" },
        { 36006, "tbCountBackup" },
        { 32509, "label6" },
        { 36023, "عدد النسخ المحفوظة:" },
        { 36064, "BackupForm2" },
        { 36075, "إعدادات النسخ الاحتياطي" },
        // RecordEditorForm: the school's details (File › Backup), written to SchoolInfo. The two
        // gendered captions are also keys of the Labels table (girls' wording = key).
        { 79132, "وكيلة المدرسة" },
        { 79165, "مديرة المدرسة" },
        { 79194, "وكيل المدرسة" },
        { 79227, "مدير المدرسة" },
        { 79258, "يرجى تعبئة جميع الحقول." },
        { 79301, "insert into SchoolInfo (SchoolName, City, Country, Principal, Logo, Footer, ShowHeader, GirlsSchool) values ('" },
        { 24853, "', '" },
        { 24860, "', " },
        { 24865, ", " },
        { 79364, "update SchoolInfo set SchoolName = '" },
        { 79433, "', City = '" },
        { 79464, "', Country = '" },
        { 79497, "', Principal = '" },
        { 79530, "', Logo = '" },
        { 79555, "', Footer = '" },
        { 79586, "', ShowHeader = " },
        { 79609, ", GirlsSchool = " },
        { 56590, "إغلاق" },
        { 79622, "حفظ" },
        { 79635, "إدارة التعليم بمحافظة" },
        { 79650, "الإدارة العامة للتعليم بمنطقة" },
        { 20610, "comboBox1" },
        { 79663, "principalTextBox" },
        { 79680, "اسم المدرسة:" },
        { 14665, "label3" },
        { 79707, "الرقم الوزاري للمدرسة:" },
        { 14452, "radioButton1" },
        { 79738, "مدرسة بنين" },
        { 14477, "radioButton2" },
        { 79747, "مدرسة بنات" },
        { 32496, "label5" },
        { 79756, "cityTextBox" },
        { 14705, "label4" },
        { 38802, "countryTextBox" },
        { 79773, "نص التذييل:" },
        { 61172, "footerTextBox" },
        { 79798, "RecordEditorForm" },
        { 79809, "بيانات المدرسة" },
        // LoginForm4: the admin account (File › Upgrade).
        { 96656, "يرجى إدخال اسم المستخدم الحالي." },
        { 96745, "يرجى إدخال كلمة المرور الحالية." },
        { 96986, "اسم المستخدم أو كلمة المرور الحالية غير صحيحة." },
        // (end of issue 3)
        // Issue 4: text ids.
        // (end of issue 4)
        // Issue 5: text ids.
        // (end of issue 5)
        // Issue 6: text ids.
        // (end of issue 6)
        // Issue 7: text ids.
        // MainForm: the class screens need the school's students, classes, subjects and skills.
        { 7687, "لا يمكن إدارة الفصول قبل استيراد الطلاب والصفوف والمواد والمهارات." },
        // MainForm8: the results file of a period.
        { 64402, "ملف نتائج متابعة المهارات" },
        { 64389, "MainForm8" },
        { 64331, "إنشاء الملف" },
        { 64352, "الفترات التي لها ملف نتائج:" },
        { 22329, "-- اختر --" },
        { 20629, "الفترة الأولى" },
        { 20656, "الفترة الثانية" },
        { 20685, "الفترة الثالثة" },
        { 20714, "الفترة الرابعة" },
        { 43180, "progressBar1" },
        { 14517, "listBox1" },
        // LinkNoticeForm (AboutUs.cs), ItemListForm, ItemPickerForm.
        { 42144, "سيفتح الرابط ويغلق البرنامج. هل تريد المتابعة؟" },
        { 42265, "متابعة" },
        { 42284, "إغلاق" },
        { 42303, "noticeTextBox" },
        { 42328, "LinkNoticeForm" },
        { 42341, "تنبيه" },
        { 38162, "Tahoma" },
        { 73664, "الصف المختار" },
        { 73715, "كل الصفوف" },
        { 73764, "موافق" },
        { 73781, "ItemPickerForm" },
        { 73794, "اختيار الصفوف" },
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
