// Stand-in for the ministry's school system: the web server the program signs in to, lists its
// school logins from, and exchanges classes, students, subjects, skills and staff with. The real
// system can't be had here; this small server keeps the same kind of data in a JSON file.
//
// Start: mono SchoolSystem.exe PORT DATAFILE   (listens on http://127.0.0.1:PORT/)
//
// Every call is a POST of a JSON object to http://127.0.0.1:PORT/OPERATION, answered with JSON.
// The object always carries UserName and Password (checked on every call: 401 when wrong) and,
// for a school's data, Navigate = "SchoolCode/Session" as the schools operation gave it (404 when
// it names no school of the account or not the school's current session). Unknown operation: 400.
//   schools   -> [{Name, Navigate}]: the account's school logins, each at its current session
//   classes   -> [{ClassName, ClassValue, Sections: [{SectionName, SectionValue}]}]
//   class     (ClassValue) -> the class with its Students [{StudentName, StudentValue,
//                IdentificationNumber, Room}] and Items (subjects) with their Skills
//   school    (WithEmployees) -> {Scopes, Teachings, Employees (only when WithEmployees)}
//   students  (ClassValue, all classes when empty) -> the students' extended information
//   names     (Student: IdentificationNumber and the four English name parts) -> stores them in
//                the data file and answers the stored student
//   courses   (Class: ClassValue with its Items and their Skills) -> stores them as the class's
//                subjects in the data file and answers how many
//   results   (Results: [{StudentValue, SkillValue, Period, Result}]) -> stores them in the school's
//                Results (one a student, skill and period) and answers how many; 409 when a
//                skill is none of the school's
//   attendance (Attendance: [{StudentValue, Absences}]) -> stores them in the school's Attendance
//                (one a student) and answers how many
namespace SchoolSystem
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.Serialization.Json;
    using System.Text;

    public class Data
    {
        public string About;
        public List<Account> Accounts;
        public List<School> Schools;
    }

    public class Account
    {
        public string UserName, Password;
        public List<string> Schools;
    }

    public class School
    {
        public string Code, Name, Session;
        public List<ClassData> Classes;
        public List<Item> Items;
        public List<Scope> Scopes;
        public List<Student> Students;
        public List<Employee> Employees;
        public List<Teaching> Teachings;
        public List<ResultRow> Results;
        public List<AttendanceRow> Attendance;
    }

    /// <summary>A student's result in a skill of a period, as the program exports it.</summary>
    public class ResultRow
    {
        public string StudentValue, SkillValue;
        public int Period, Result;
    }

    /// <summary>A student's days of absence, as the program exports them.</summary>
    public class AttendanceRow
    {
        public string StudentValue;
        public int Absences;
    }

    public class ClassData
    {
        public string ClassName, ClassValue;
        public List<Section> Sections;
        public List<ClassStudent> Students;
        public List<Item> Items;
    }

    public class Section
    {
        public string SectionName, SectionValue;
    }

    public class ClassStudent
    {
        public string StudentName, StudentValue, IdentificationNumber, Room;
    }

    public class Item
    {
        public string ItemName, ItemValue, ClassValue;
        public List<Skill> Skills;
    }

    public class Skill
    {
        public string SkillName, SkillValue, ScopeValue, SkillNote;
        public int SkillNumber, SkillType, Period;
    }

    public class Scope
    {
        public string ScopeName, ScopeValue;
    }

    /// <summary>A student's extended information as the school system keeps it (Room is the SectionValue).</summary>
    public class Student
    {
        public string StudentValue;
        public string Nationality, PassPortNumber, IdentificationNumber, IdentityDateAr, IdentityDateEn;
        public string FirstNameAr, FatherNameAr, GrandfatherNameAr, LastNameAr;
        public string FirstNameEn, FatherNameEn, GrandfatherNameEn, LastNameEn;
        public string Gender, BirthDateAr, BirthDateEn, PlaceOfBirth, CityOfBirthAr, CityOfBirthEn;
        public string Religion, BloodGroup, TypeOfAccommodation, OwnershipOfHousing, MaritalStatus;
        public string Username, Language, AdministrativeRegion, City, Neighborhood, MainStreet, SubStreet;
        public string HouseNumber, NextTo, Phone1, Phone2, Mobile, Email, Url, Address, LicenseAddress;
        public string ZipCode, Mailbox, Fax, SchoolSystem, ClassName, SectionName, Room, FileStatus;
        public string StudentRecord, CaseOfConstraint, JoiningDateAr, JoiningDateEn, NoSitting;
    }

    public class Employee
    {
        public string IdentificationNumber, Nationality, FirstNameAr, FatherNameAr, GrandfatherNameAr, LastNameAr;
        public string BirthDateAr, BirthDateEn, CityOfBirthAr, MainStreet, SubStreet, HouseNumber, NextTo;
        public string Phone1, Phone2, Mobile, Email, Mailbox;
        public int EmployeeType;
    }

    public class Teaching
    {
        public string TeacherId, ClassValue, ClassName, ItemValue, ItemName, Room;
    }

    public class SchoolData
    {
        public List<Scope> Scopes;
        public List<Employee> Employees;
        public List<Teaching> Teachings;
    }

    public class Link
    {
        public string Name, Navigate;
    }

    public class Request
    {
        public string UserName, Password, Navigate, ClassValue;
        public bool WithEmployees;
        public Student Student;
        public ClassData Class;
        public List<ResultRow> Results;
        public List<AttendanceRow> Attendance;
    }

    public static class Program
    {
        private static string dataFile;
        private static Data data;

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono SchoolSystem.exe PORT DATAFILE");
                Environment.Exit(2);
            }
            dataFile = args[1];
            using (FileStream stream = File.OpenRead(dataFile))
                data = (Data)new DataContractJsonSerializer(typeof(Data)).ReadObject(stream);
            HttpListener listener = new HttpListener();
            string prefix = "http://127.0.0.1:" + int.Parse(args[0]) + "/";
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("listening on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Answer(context, 400, null);
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            string operation = context.Request.Url.AbsolutePath.Trim('/');
            Request request = (Request)new DataContractJsonSerializer(typeof(Request)).ReadObject(context.Request.InputStream);
            Console.WriteLine(operation + " " + request.UserName + " " + request.Navigate);
            Account account = data.Accounts.FirstOrDefault(a => a.UserName == request.UserName && a.Password == request.Password);
            if (account == null)
            {
                Answer(context, 401, null);
                return;
            }
            List<School> schools = data.Schools.Where(s => account.Schools.Contains(s.Code)).ToList();
            if (operation == "schools")
            {
                Answer(context, 200, schools.Select(s => new Link { Name = s.Name, Navigate = s.Code + "/" + s.Session }).ToList());
                return;
            }
            School school = schools.FirstOrDefault(s => s.Code + "/" + s.Session == request.Navigate);
            if (school == null)
            {
                Answer(context, 404, null);
                return;
            }
            switch (operation)
            {
                case "classes":
                    Answer(context, 200, school.Classes.Select(c => new ClassData { ClassName = c.ClassName, ClassValue = c.ClassValue, Sections = c.Sections }).ToList());
                    break;
                case "class":
                    ClassData found = school.Classes.First(c => c.ClassValue == request.ClassValue);
                    Answer(context, 200, new ClassData
                    {
                        ClassName = found.ClassName,
                        ClassValue = found.ClassValue,
                        Sections = found.Sections,
                        Students = school.Students.Where(s => s.ClassName == found.ClassName).Select(s => new ClassStudent
                        {
                            StudentName = string.Join(" ", new[] { s.FirstNameAr, s.FatherNameAr, s.GrandfatherNameAr, s.LastNameAr }.Where(p => !string.IsNullOrEmpty(p))),
                            StudentValue = s.StudentValue,
                            IdentificationNumber = s.IdentificationNumber,
                            Room = s.Room,
                        }).ToList(),
                        Items = school.Items.Where(i => i.ClassValue == found.ClassValue).ToList(),
                    });
                    break;
                case "school":
                    Answer(context, 200, new SchoolData
                    {
                        Scopes = school.Scopes,
                        Employees = request.WithEmployees ? school.Employees : new List<Employee>(),
                        Teachings = school.Teachings.Select(t => new Teaching
                        {
                            TeacherId = t.TeacherId,
                            ClassValue = t.ClassValue,
                            ClassName = school.Classes.Where(c => c.ClassValue == t.ClassValue).Select(c => c.ClassName).FirstOrDefault(),
                            ItemValue = t.ItemValue,
                            ItemName = school.Items.Where(i => i.ItemValue == t.ItemValue).Select(i => i.ItemName).FirstOrDefault(),
                            Room = t.Room,
                        }).ToList(),
                    });
                    break;
                case "students":
                    string className = school.Classes.Where(c => c.ClassValue == request.ClassValue).Select(c => c.ClassName).FirstOrDefault();
                    Answer(context, 200, school.Students.Where(s => string.IsNullOrEmpty(request.ClassValue) || s.ClassName == className).ToList());
                    break;
                case "names":
                    Student student = school.Students.First(s => s.IdentificationNumber == request.Student.IdentificationNumber);
                    student.FirstNameEn = request.Student.FirstNameEn;
                    student.FatherNameEn = request.Student.FatherNameEn;
                    student.GrandfatherNameEn = request.Student.GrandfatherNameEn;
                    student.LastNameEn = request.Student.LastNameEn;
                    Save();
                    Answer(context, 200, student);
                    break;
                case "courses":
                    ClassData sent = school.Classes.First(c => c.ClassValue == request.Class.ClassValue);
                    request.Class.Items.ForEach(i => i.ClassValue = sent.ClassValue);
                    school.Items = school.Items.Where(i => i.ClassValue != sent.ClassValue).Concat(request.Class.Items).ToList();
                    Save();
                    Answer(context, 200, request.Class.Items.Count);
                    break;
                case "results":
                    HashSet<string> skills = new HashSet<string>(school.Items.SelectMany(i => i.Skills).Select(k => k.SkillValue));
                    if (!request.Results.All(r => skills.Contains(r.SkillValue)))
                    {
                        Answer(context, 409, null);
                        return;
                    }
                    school.Results = (school.Results ?? new List<ResultRow>()).Where(old => !request.Results.Any(r =>
                        r.StudentValue == old.StudentValue && r.SkillValue == old.SkillValue && r.Period == old.Period)).Concat(request.Results).ToList();
                    Save();
                    Answer(context, 200, request.Results.Count);
                    break;
                case "attendance":
                    school.Attendance = (school.Attendance ?? new List<AttendanceRow>()).Where(old =>
                        !request.Attendance.Any(a => a.StudentValue == old.StudentValue)).Concat(request.Attendance).ToList();
                    Save();
                    Answer(context, 200, request.Attendance.Count);
                    break;
                default:
                    Answer(context, 400, null);
                    break;
            }
        }

        private static void Answer(HttpListenerContext context, int status, object answer)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            if (answer != null)
                new DataContractJsonSerializer(answer.GetType()).WriteObject(context.Response.OutputStream, answer);
            context.Response.Close();
        }

        /// <summary>Writes the data back, indented, through a temporary file so a failed write keeps the old one.</summary>
        private static void Save()
        {
            string temporary = dataFile + ".tmp";
            using (FileStream stream = File.Create(temporary))
            using (var writer = JsonReaderWriterFactory.CreateJsonWriter(stream, Encoding.UTF8, false, true, "  "))
                new DataContractJsonSerializer(typeof(Data)).WriteObject(writer, data);
            File.Copy(temporary, dataFile, true);
            File.Delete(temporary);
        }
    }
}
