-- A school's database: the template the program copies for each new school login.
-- Tables are named by the codes the program counts and empties them by ("001" is T001).
CREATE TABLE T001 (ID INTEGER PRIMARY KEY, StudentName TEXT, StudentValue TEXT, Class INTEGER, Room INTEGER);
CREATE TABLE T004 (ClassID INTEGER PRIMARY KEY, ClassName TEXT, ClassValue TEXT, SectionName TEXT);
CREATE TABLE T008 (ID INTEGER PRIMARY KEY, ItemName TEXT, ItemValue TEXT, Class INTEGER, Orders INTEGER DEFAULT 0);
CREATE TABLE T010 (ID INTEGER PRIMARY KEY, ItemID INTEGER, SkillName TEXT, SkillValue TEXT, SkillNumber INTEGER,
  SkillScope INTEGER DEFAULT 0, SkillType INTEGER DEFAULT 0, NPeriod INTEGER DEFAULT 0, SkillNote TEXT);
CREATE TABLE T064 (ID INTEGER PRIMARY KEY, Class INTEGER, Room INTEGER);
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
-- Issue 3.
-- (end of issue 3)
-- Issue 4.
-- (end of issue 4)
-- Issue 5.
-- (end of issue 5)
-- Issue 6.
-- The teacher who leads a section (MainForm3 writes the section's teacher into the ministry file).
ALTER TABLE T064 ADD COLUMN Leading TEXT;
-- (end of issue 6)
-- Issue 7.
-- (end of issue 7)
-- Issue 8.
-- (end of issue 8)
-- Issue 9.
-- (end of issue 9)
