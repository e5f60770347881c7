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
-- RecordEditorForm's gendered captions (keyed by their girls' wording, StringTable 79165 and 79132).
INSERT INTO Labels VALUES ('مديرة المدرسة', 'مدير المدرسة', 'مديرة المدرسة');
INSERT INTO Labels VALUES ('وكيلة المدرسة', 'وكيل المدرسة', 'وكيلة المدرسة');
-- MainForm: Results Export and Existance.
INSERT INTO Labels VALUES ('074', 'سبق تصدير النتائج. هل تريد تصديرها مرة أخرى؟', 'سبق تصدير النتائج. هل تريد تصديرها مرة أخرى؟');
INSERT INTO Labels VALUES ('076', 'صدّر النتائج أولاً: يصدَّر حضور الطلاب الذين صدّرت نتائجهم.', 'صدّر النتائج أولاً: يصدَّر حضور الطالبات اللاتي صدّرت نتائجهن.');
-- DataSyncForm's gendered captions and ResultsForm's message (keyed by their girls' wording).
INSERT INTO Labels VALUES ('طالبات الصفوف الحالية', 'طلاب الصفوف الحالية', 'طالبات الصفوف الحالية');
INSERT INTO Labels VALUES ('بيانات الطالبات الإضافية', 'بيانات الطلاب الإضافية', 'بيانات الطالبات الإضافية');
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
INSERT INTO Labels VALUES ('بيانات الطلاب', 'بيانات الطلاب', 'بيانات الطالبات');
INSERT INTO Labels VALUES ('الطالبات', 'الطلاب', 'الطالبات');
INSERT INTO Labels VALUES ('المعلمات', 'المعلمين', 'المعلمات');
INSERT INTO Labels VALUES ('سيتم نسخ البيانات المختارة إلى قاعدتي بيانات الوزارة، هل تريد المتابعة؟', 'سيتم نسخ بيانات الطلاب والمعلمين المختارة إلى قاعدتي بيانات الوزارة، هل تريد المتابعة؟', 'سيتم نسخ بيانات الطالبات والمعلمات المختارة إلى قاعدتي بيانات الوزارة، هل تريد المتابعة؟');
-- Report captions and titles.
INSERT INTO Labels VALUES ('اسم الطالبة', 'اسم الطالب', 'اسم الطالبة');
INSERT INTO Labels VALUES ('رقم الهوية', 'رقم هوية الطالب', 'رقم هوية الطالبة');
INSERT INTO Labels VALUES ('اسم الموظف', 'اسم الموظف', 'اسم الموظفة');
INSERT INTO Labels VALUES ('بيانات التواصل لجميع الطلاب', 'بيانات التواصل لجميع الطلاب', 'بيانات التواصل لجميع الطالبات');
INSERT INTO Labels VALUES ('بيانات التواصل لطلاب ', 'بيانات التواصل لطلاب ', 'بيانات التواصل لطالبات ');
INSERT INTO Labels VALUES ('بيانات التواصل لطلاب الفصل ', 'بيانات التواصل لطلاب الفصل ', 'بيانات التواصل لطالبات الفصل ');
INSERT INTO Labels VALUES ('كشف بأسماء جميع الطلاب', 'كشف بأسماء جميع الطلاب', 'كشف بأسماء جميع الطالبات');
INSERT INTO Labels VALUES ('كشف بأسماء طلاب ', 'كشف بأسماء طلاب ', 'كشف بأسماء طالبات ');
INSERT INTO Labels VALUES ('كشف بأسماء طلاب الفصل ', 'كشف بأسماء طلاب الفصل ', 'كشف بأسماء طالبات الفصل ');
INSERT INTO Labels VALUES ('صفحة مستقلة لكل طالب', 'صفحة مستقلة لكل طالب', 'صفحة مستقلة لكل طالبة');
INSERT INTO Labels VALUES ('جميع طلاب المدرسة', 'جميع طلاب المدرسة', 'جميع طالبات المدرسة');
INSERT INTO Labels VALUES ('طباعة تقارير متابعة الطلاب', 'طباعة تقارير متابعة الطلاب', 'طباعة تقارير متابعة الطالبات');
INSERT INTO Labels VALUES ('تقرير متابعة مهارات الطالب: ', 'تقرير متابعة مهارات الطالب: ', 'تقرير متابعة مهارات الطالبة: ');
INSERT INTO Labels VALUES ('عدد الطلاب غير المتقنين', 'عدد الطلاب غير المتقنين', 'عدد الطالبات غير المتقنات');
INSERT INTO Labels VALUES ('يتابع الطلاب غير المتقنين بخطة علاجية خلال الفترة.', 'يتابع الطلاب غير المتقنين بخطة علاجية خلال الفترة.', 'تتابع الطالبات غير المتقنات بخطة علاجية خلال الفترة.');
INSERT INTO Labels VALUES ('يبلغ ولي أمر الطالب بنتيجة المتابعة.', 'يبلغ ولي أمر الطالب بنتيجة المتابعة.', 'يبلغ ولي أمر الطالبة بنتيجة المتابعة.');
INSERT INTO Labels VALUES ('تحفظ نسخة من الكشف في ملف الطالب.', 'تحفظ نسخة من الكشف في ملف الطالب.', 'تحفظ نسخة من الكشف في ملف الطالبة.');
INSERT INTO Labels VALUES ('يعاد تقييم المهارات غير المتقنة في نهاية الفترة.', 'يعاد تقييم المهارات غير المتقنة في نهاية الفترة.', 'يعاد تقييم المهارات غير المتقنة في نهاية الفترة.');
INSERT INTO Labels VALUES ('الصف:', 'الصف:', 'الصف:');
INSERT INTO Labels VALUES ('أعده المعلم: ', 'أعده المعلم: ', 'أعدته المعلمة: ');
INSERT INTO Labels VALUES ('توقيع المعلم', 'توقيع المعلم', 'توقيع المعلمة');
INSERT INTO Labels VALUES ('التوقيع', 'التوقيع', 'التوقيع');
-- Help › Username And Password opens one student's skills report (SkillReportForm2): its caption says so.
UPDATE Labels SET Boys = 'تقرير مهارات طالب', Girls = 'تقرير مهارات طالبة' WHERE Code = 'Username And Password';
-- Titles of the Help menu's reports.
INSERT INTO Labels VALUES ('البيانات الشخصية للطلاب', 'البيانات الشخصية للطلاب', 'البيانات الشخصية للطالبات');
INSERT INTO Labels VALUES ('بطاقة بيانات الطالب', 'بطاقة بيانات الطالب', 'بطاقة بيانات الطالبة');
INSERT INTO Labels VALUES ('جميع الموظفين', 'جميع الموظفين', 'جميع الموظفات');
INSERT INTO Labels VALUES ('معلمو ', 'معلمو ', 'معلمات ');
