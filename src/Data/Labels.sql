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
-- RecordEditorForm's gendered captions (keyed by their girls' wording, StringTable 79165 and 79132).
INSERT INTO Labels VALUES ('مديرة المدرسة', 'مدير المدرسة', 'مديرة المدرسة');
INSERT INTO Labels VALUES ('وكيلة المدرسة', 'وكيل المدرسة', 'وكيلة المدرسة');
-- (end of issue 3)
-- Issue 4.
-- (end of issue 4)
-- Issue 5.
-- MainForm: Results Export and Existance.
INSERT INTO Labels VALUES ('074', 'سبق تصدير النتائج. هل تريد تصديرها مرة أخرى؟', 'سبق تصدير النتائج. هل تريد تصديرها مرة أخرى؟');
INSERT INTO Labels VALUES ('076', 'صدّر النتائج أولاً: يصدَّر حضور الطلاب الذين صدّرت نتائجهم.', 'صدّر النتائج أولاً: يصدَّر حضور الطالبات اللاتي صدّرت نتائجهن.');
-- DataSyncForm's gendered captions and ResultsForm's message (keyed by their girls' wording).
INSERT INTO Labels VALUES ('طالبات الصفوف الحالية', 'طلاب الصفوف الحالية', 'طالبات الصفوف الحالية');
INSERT INTO Labels VALUES ('بيانات الطالبات الإضافية', 'بيانات الطلاب الإضافية', 'بيانات الطالبات الإضافية');
INSERT INTO Labels VALUES ('من ملف الطالبات', 'من ملف الطلاب', 'من ملف الطالبات');
INSERT INTO Labels VALUES ('عدد الطالبات غير المطابقات: ', 'عدد الطلاب غير المطابقين: ', 'عدد الطالبات غير المطابقات: ');
INSERT INTO Labels VALUES ('تعذر حفظ نتائج الطالبات في نظام الوزارة.', 'تعذر حفظ نتائج الطلاب في نظام الوزارة.', 'تعذر حفظ نتائج الطالبات في نظام الوزارة.');
-- MainForm5: the students' names in English (Set INDEXID In Excel File).
INSERT INTO Labels VALUES ('fol_stu_text', 'تعيين أسماء الطلاب بالإنجليزية', 'تعيين أسماء الطالبات بالإنجليزية');
INSERT INTO Labels VALUES ('fol_stu_tran', 'ترجمة كل الأسماء', 'ترجمة كل الأسماء');
INSERT INTO Labels VALUES ('err_class_list', 'لا يوجد طلاب في المدرسة، استورد البيانات من نظام الوزارة أولاً.', 'لا توجد طالبات في المدرسة، استورد البيانات من نظام الوزارة أولاً.');
INSERT INTO Labels VALUES ('sel_all', 'كل الصفوف', 'كل الصفوف');
INSERT INTO Labels VALUES ('fol_stu_rep', 'لم تكتمل العملية السابقة. هل تريد متابعتها؟', 'لم تكتمل العملية السابقة. هل تريد متابعتها؟');
INSERT INTO Labels VALUES ('sync_info', 'متابعة', 'متابعة');
INSERT INTO Labels VALUES ('folstu_errsus_text', 'تم تعيين أسماء الطلاب بالإنجليزية في نظام الوزارة.', 'تم تعيين أسماء الطالبات بالإنجليزية في نظام الوزارة.');
INSERT INTO Labels VALUES ('folstu_errun_text', 'لم يكتمل التعيين: بعض الأسماء ليست في قاموس الأسماء، أو رفض نظام الوزارة الدخول.', 'لم يكتمل التعيين: بعض الأسماء ليست في قاموس الأسماء، أو رفض نظام الوزارة الدخول.');
INSERT INTO Labels VALUES ('folstu_errcan_text', 'ألغيت العملية.', 'ألغيت العملية.');
INSERT INTO Labels VALUES ('folstu_errtim_text', 'تعذر الاتصال بنظام الوزارة.', 'تعذر الاتصال بنظام الوزارة.');
INSERT INTO Labels VALUES ('folstu_errerr_text', 'حدث خطأ، تعاد المحاولة...', 'حدث خطأ، تعاد المحاولة...');
-- (end of issue 5)
-- Issue 6.
-- (end of issue 6)
-- Issue 7.
-- (end of issue 7)
-- Issue 8.
-- (end of issue 8)
-- Issue 9.
-- (end of issue 9)
