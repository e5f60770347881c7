-- The settings database: program version, admin account, preferences, backups, options,
-- the school logins and the school's details.
CREATE TABLE DbVersion (Version TEXT);
INSERT INTO DbVersion VALUES ('1.0.0.0');

-- The administrator (user 1, password 1, encrypted by AppDatabase.Hashing) with full
-- access off: Signature is the encrypted "False". The user changes it under File > Upgrade.
CREATE TABLE Account (UserName BLOB, Password BLOB, Signature BLOB);
INSERT INTO Account VALUES (X'DEAF7F3D02F246AE0E0ACFD623F1C672', X'DEAF7F3D02F246AE0E0ACFD623F1C672',
  X'4AAB5209449EE22ED415617485DEED12');

-- Server sign-in (encrypted, NULL until stored) and the start-up login: 0 asks for it, 1 remembered.
CREATE TABLE Preferences (UserName BLOB, ServerPassword BLOB, LoginState INTEGER);
INSERT INTO Preferences VALUES (NULL, NULL, 0);

-- Backups at exit: EndBackup 0 means on.
CREATE TABLE Config (Id INTEGER PRIMARY KEY, EndBackup INTEGER, CountBackup INTEGER);
INSERT INTO Config VALUES (1, 0, 3);

-- Password gate on server and settings jobs, and the address of the ministry's school system.
CREATE TABLE Options (CheckPassword INTEGER, ServerAddress TEXT);
INSERT INTO Options VALUES (0, 'http://127.0.0.1:8765/');

-- One row a school: its login on the school system, that login's session (encrypted) and the
-- file of its school database.
CREATE TABLE TcSchoolLogin (SchoolLogin TEXT, Navigate BLOB, DataBaseName TEXT);

CREATE TABLE SchoolInfo (SchoolName TEXT, City TEXT, Country TEXT, Principal TEXT, Logo TEXT, Footer TEXT,
  ShowHeader INTEGER, GirlsSchool INTEGER);
