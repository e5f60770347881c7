-- A school's database: the template the program copies for each new school login.
-- Tables are named by the codes the program counts and empties them by ("001" is T001).
CREATE TABLE T001 (ID INTEGER PRIMARY KEY, StudentName TEXT, StudentValue TEXT, Class INTEGER, Room INTEGER);
CREATE TABLE T004 (ClassID INTEGER PRIMARY KEY, ClassName TEXT, ClassValue TEXT, SectionName TEXT, SectionValue TEXT);
CREATE TABLE T008 (ID INTEGER PRIMARY KEY, ItemName TEXT, ItemValue TEXT, Class INTEGER, Orders INTEGER DEFAULT 0);
CREATE TABLE T010 (ID INTEGER PRIMARY KEY, ItemID INTEGER, SkillName TEXT, SkillValue TEXT, SkillNumber INTEGER,
  SkillScope INTEGER DEFAULT 0, SkillType INTEGER DEFAULT 0, NPeriod INTEGER DEFAULT 0, SkillNote TEXT);
-- T064: the sections of each class, with the teacher who leads the section (written into the ministry file).
CREATE TABLE T064 (ID INTEGER PRIMARY KEY, Class INTEGER, Room INTEGER, Leading TEXT);
CREATE TABLE T204 (ID INTEGER PRIMARY KEY, ScopeName TEXT, ScopeValue TEXT);
CREATE TABLE T070 (ID INTEGER PRIMARY KEY, StudentID INTEGER, SkillID INTEGER, Result INTEGER, Period INTEGER);
CREATE TABLE T081 (ID INTEGER PRIMARY KEY, IdentificationNumber TEXT, Nationality TEXT, PassPortNumber TEXT,
  IdentityDateAr TEXT, FirstNameAr TEXT, FatherNameAr TEXT, GrandfatherNameAr TEXT, LastNameAr TEXT,
  FirstNameEn TEXT, FatherNameEn TEXT, GrandfatherNameEn TEXT, LastNameEn TEXT, BirthDateAr TEXT, BirthDateEn TEXT,
  CityOfBirthAr TEXT, CityOfBirthEn TEXT, MainStreet TEXT, SubStreet TEXT, HouseNumber TEXT, NextTo TEXT,
  Phone1 TEXT, Phone2 TEXT, Mobile TEXT, ClassName TEXT, Room TEXT, JoiningDateAr TEXT, CaseOfConstraint TEXT,
  NoSitting TEXT);
CREATE TABLE T096 (ID INTEGER PRIMARY KEY, IdentificationNumber TEXT, EmployeeType INTEGER, Nationality TEXT,
  FirstNameAr TEXT, FatherNameAr TEXT, GrandfatherNameAr TEXT, LastNameAr TEXT, BirthDateAr TEXT, BirthDateEn TEXT,
  CityOfBirthAr TEXT, MainStreet TEXT, SubStreet TEXT, HouseNumber TEXT, NextTo TEXT, Phone1 TEXT, Phone2 TEXT,
  Mobile TEXT, Email TEXT, Mailbox TEXT);
CREATE TABLE T101 (ID INTEGER PRIMARY KEY, TeacherId TEXT, ClassName TEXT, ItemName TEXT, Room INTEGER);
CREATE TABLE T108 (ID INTEGER PRIMARY KEY, StudentId INTEGER, Text TEXT);
CREATE TABLE DBUpdateDetails (DateTime TEXT, Ex TEXT, Version TEXT);
-- T115: the students' bookings of subjects by month; Help > Database Codes lists the ones in arrears.
CREATE TABLE T115 (BookingID INTEGER PRIMARY KEY, StudentID INTEGER, ItemID INTEGER, PreMonthId INTEGER,
  isArrear INTEGER DEFAULT 0);
-- T134: the students' absences (Administration > Classr > Add Absence), one row a student and day.
CREATE TABLE T134 (ID INTEGER PRIMARY KEY, StudentID INTEGER, Date TEXT);
-- The subjects under the name the display order screen writes; the order is kept per class, so an
-- update that names another class leaves the row as it is.
CREATE VIEW ItemsInfo AS SELECT ID, ItemName, ItemValue, Class, Orders FROM T008;
CREATE TRIGGER ItemsInfoUpdate INSTEAD OF UPDATE ON ItemsInfo
BEGIN
  UPDATE T008 SET Orders = NEW.Orders WHERE ID = OLD.ID AND Class = NEW.Class;
END;
-- The names the results file and the database codes screen read: classes, subjects (in their
-- display order), skills, students (the name split in first, middle and last parts), results of
-- each student's skills, sections, and bookings.
CREATE VIEW Classes AS SELECT ClassName AS Name, ClassValue AS Value, 0 AS FzParent, ClassID AS Fz FROM T004;
CREATE VIEW Subjects AS SELECT I.ItemName AS Name, I.ItemValue AS Value, C.ClassValue AS Class,
  I.Class AS FzParent, I.Orders AS Fz FROM T008 I JOIN T004 C ON C.ClassID = I.Class;
CREATE VIEW ItemSkills AS SELECT S.ID AS Id, I.ItemValue AS Subject, S.SkillName AS Name, S.SkillValue AS Value,
  S.SkillNote AS Note FROM T010 S JOIN T008 I ON I.ID = S.ItemID;
CREATE VIEW Students AS SELECT StudentID, Name, Value, ClassID,
  substr(Name, 1, instr(Name || ' ', ' ') - 1) AS FirstName,
  trim(substr(Name, instr(Name || ' ', ' '), length(Name) - instr(Name || ' ', ' ') - length(LastName) + 1)) AS MidName,
  LastName
FROM (SELECT ID AS StudentID, trim(StudentName) AS Name, StudentValue AS Value,
  (SELECT R.ID FROM T064 R WHERE R.Class = T001.Class AND R.Room = T001.Room) AS ClassID,
  CASE WHEN instr(trim(StudentName), ' ') = 0 THEN ''
    ELSE replace(trim(StudentName), rtrim(trim(StudentName), replace(trim(StudentName), ' ', '')), '') END AS LastName
  FROM T001);
CREATE VIEW ResultFollowupStudentSkills AS SELECT ST.StudentValue AS Student, C.ClassValue AS Class,
  I.ItemValue AS Subject, S.SkillNumber AS Item, S.ID AS Skill, R.Result, R.Period
  FROM T070 R JOIN T001 ST ON ST.ID = R.StudentID JOIN T010 S ON S.ID = R.SkillID JOIN T008 I ON I.ID = S.ItemID
  JOIN T004 C ON C.ClassID = I.Class;
CREATE VIEW Class AS SELECT ID AS ClassID, Class, Room FROM T064;
CREATE VIEW Items AS SELECT ID AS ItemID, ItemName FROM T008;
CREATE VIEW Booking AS SELECT BookingID, StudentID, ItemID, PreMonthId, isArrear FROM T115;
