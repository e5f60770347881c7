-- The program's texts by key, in the wording for a boys' and for a girls' school.
-- Built alone into the default-labels database, and into every school's database.
CREATE TABLE Labels (Code TEXT PRIMARY KEY, Boys TEXT, Girls TEXT);
INSERT INTO Labels VALUES ('043', 'برنامج متابعة مهارات الطلاب - الإصدار ', 'برنامج متابعة مهارات الطالبات - الإصدار ');
INSERT INTO Labels VALUES ('Set INDEXID In Excel File', 'تعيين رقم الهوية في ملف إكسل', 'تعيين رقم الهوية في ملف إكسل');
INSERT INTO Labels VALUES ('Export', 'تصدير', 'تصدير');
INSERT INTO Labels VALUES ('Results Export', 'تصدير النتائج', 'تصدير النتائج');
INSERT INTO Labels VALUES ('Existance', 'تصدير الحضور', 'تصدير الحضور');
INSERT INTO Labels VALUES ('Change Student Class', 'نقل طالب إلى فصل آخر', 'نقل طالبة إلى فصل آخر');
INSERT INTO Labels VALUES ('Username And Password', 'اسم المستخدم وكلمة المرور', 'اسم المستخدم وكلمة المرور');
INSERT INTO Labels VALUES ('Event Log', 'سجل الأحداث', 'سجل الأحداث');
INSERT INTO Labels VALUES ('About', 'حول البرنامج', 'حول البرنامج');
INSERT INTO Labels VALUES ('Codes', 'الرموز', 'الرموز');
INSERT INTO Labels VALUES ('Employees Info', 'بيانات الموظفين', 'بيانات الموظفات');
-- Issue 3.
-- (end of issue 3)
-- Issue 4.
-- (end of issue 4)
-- Issue 5.
-- (end of issue 5)
-- Issue 6.
INSERT INTO Labels VALUES ('بيانات الطلاب', 'بيانات الطلاب', 'بيانات الطالبات');
INSERT INTO Labels VALUES ('الطالبات', 'الطلاب', 'الطالبات');
INSERT INTO Labels VALUES ('المعلمات', 'المعلمين', 'المعلمات');
INSERT INTO Labels VALUES ('سيتم نسخ البيانات المختارة إلى قاعدتي بيانات الوزارة، هل تريد المتابعة؟', 'سيتم نسخ بيانات الطلاب والمعلمين المختارة إلى قاعدتي بيانات الوزارة، هل تريد المتابعة؟', 'سيتم نسخ بيانات الطالبات والمعلمات المختارة إلى قاعدتي بيانات الوزارة، هل تريد المتابعة؟');
-- (end of issue 6)
-- Issue 7.
-- (end of issue 7)
-- Issue 8.
-- (end of issue 8)
-- Issue 9.
-- (end of issue 9)
