namespace Functions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>Keyboard layouts the program switches between while the user types.</summary>
    public enum Language
    {
        Arabic = 0,
        English = 1,
    }

    /// <summary>
    /// Shared state of the running program (labels, school logins, backup settings) and the small
    /// data holders the forms pass around.
    /// </summary>
    public static class MainFunctions
    {
        public static GendersLabels Labels;
        public static List<LoginDetailStruct> LoginDetails;
        public static LoginDetailStruct LoginDetail;
        public static int CurSchool;
        public static bool MustBackup;
        public static byte CountBackup;

        /// <summary>Report files left by the deleted-students export: "Del" + digits + ".rtf".</summary>
        public static Regex DeletedReportPattern = new Regex(@"Del\d*\.rtf$", RegexOptions.IgnoreCase);

        public static void ChangeInputLanguage(Language language)
        {
            string code = language == Language.English ? "en" : "ar";
            try
            {
                foreach (InputLanguage installed in InputLanguage.InstalledInputLanguages)
                {
                    if (installed.Culture.TwoLetterISOLanguageName == code)
                    {
                        InputLanguage.CurrentInputLanguage = installed;
                        return;
                    }
                }
            }
            catch (NotImplementedException)
            {
                // Mono has no keyboard layouts to switch between.
            }
        }

        /// <summary>True when the file is gone afterwards (deleted now or never there).</summary>
        public static bool TryToDeleteFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static long GetFileSize(string fileName)
        {
            return new FileInfo(fileName).Length;
        }

        /// <summary>
        /// The program's texts by key, in the boys' or the girls' wording: Gender is true for a
        /// girls' school.
        /// </summary>
        public sealed class GendersLabels
        {
            public bool Gender;
            private readonly Dictionary<string, string> boys;
            private readonly Dictionary<string, string> girls;

            public GendersLabels(bool gender, Dictionary<string, string> labels)
            {
                Gender = gender;
                boys = labels;
                girls = labels;
            }

            /// <summary>Reads the school database's Labels table (Code, Boys, Girls).</summary>
            public GendersLabels(bool gender, MainContext.MainData context)
            {
                Gender = gender;
                List<LabelRow> rows = context.ExecuteQuery<LabelRow>("select Code, Boys, Girls from Labels").ToList();
                boys = rows.ToDictionary(row => row.Code, row => row.Boys);
                girls = rows.ToDictionary(row => row.Code, row => row.Girls);
            }

            public string this[string key]
            {
                get
                {
                    string text;
                    if ((Gender ? girls : boys).TryGetValue(key, out text)) return text;
                    throw new KeyNotFoundException("No label with the key " + key);
                }
            }

            private sealed class LabelRow
            {
                public string Code { get; set; }
                public string Boys { get; set; }
                public string Girls { get; set; }
            }
        }

        /// <summary>One school login of the settings database and the file of its school database.</summary>
        public struct LoginDetailStruct
        {
            public string SchoolLogin;
            public string Navigate;
            public string DataBaseName;

            public void ReSet()
            {
                SchoolLogin = null;
                Navigate = null;
                DataBaseName = null;
            }
        }

        /// <summary>Outcome of a job on the ministry's school system.</summary>
        public enum ErrorsTypes
        {
            None = 0,
            NoError = None,
            Success = None,
            Successful = None,
            CommunicationSucceeded = None,
            Error,
            Unsuccess,
            Cancel,
            Timeout,
            CountError,
            CommunicationError,
            ConnectingError,
            AuthFailed,
            NoBytesReceived,
            LoginDetailsError,
            PrivilegesError,
            SaveData,
            SkillsYear,
            MktData,
            NoTimetableOrSpecialIds,
            NoSpecialIds,
            FollowUpDate,
            FollowCountAndSkills,
        }

        /// <summary>A class of the school system with its sections.</summary>
        public class CClasses
        {
            public string ClassName;
            public string ClassValue;
            public List<CSection> Sections = new List<CSection>();
        }

        [Serializable]
        public class CSection
        {
            public string SectionName;
            public string SectionValue;
        }

        /// <summary>Results of one period, by class, subject and student, as stored in the results file.</summary>
        [Serializable]
        public class Results
        {
            public byte Period;
            public int Count;
            public bool ExportTypeFailures;
            public short MainPos;
            public short ItemPos;
            public Dictionary<string, string> Sections = new Dictionary<string, string>();
            public List<ResultsInClass> ResultsInClasses = new List<ResultsInClass>();

            public void Reset()
            {
                Period = 0;
                Count = 0;
                ExportTypeFailures = false;
                MainPos = 0;
                ItemPos = 0;
                Sections = new Dictionary<string, string>();
                ResultsInClasses = new List<ResultsInClass>();
            }
        }

        [Serializable]
        public class ResultsInClass
        {
            public string ClassName;
            public string ClassValue;
            public List<ItemResult> ItemResults = new List<ItemResult>();
        }

        [Serializable]
        public class ItemResult
        {
            public string ItemName;
            public string ItemValue;
            public List<StudentResult> StudentResults = new List<StudentResult>();
        }

        [Serializable]
        public class StudentResult
        {
            public string StudentName;
            public string StudentValue;
            public string SkillName;
            public string SkillValue;
            public string SkillNote;
            public byte Result;

            public StudentResult(string studentName, string studentValue, string skillName, string skillValue, string skillNote, byte result)
            {
                StudentName = studentName;
                StudentValue = studentValue;
                SkillName = skillName;
                SkillValue = skillValue;
                SkillNote = skillNote;
                Result = result;
            }
        }

        /// <summary>A student's result in a skill of a period, as it is exported to the school system.</summary>
        [Serializable]
        public class Skillsresults
        {
            public string StudentValue;
            public string SkillValue;
            public int Result;
            public int Period;
        }

        /// <summary>A student's details as the school system sends them.</summary>
        [Serializable]
        public class StudentsInfoExt
        {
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

        [Serializable]
        public class StudentsInfoExtList
        {
            public string ClassValue;
            public bool TranslateAll;
            public List<StudentsInfoExt> StudentsInfoExts = new List<StudentsInfoExt>();
        }

        /// <summary>
        /// A school's data as the school system sends it (DatabaseSession.LoadAllData): one Ditails
        /// a class, added as each class arrives, and the school's scopes, staff and assignments.
        /// </summary>
        [Serializable]
        public class AllData
        {
            public List<Ditails> Ditailses = new List<Ditails>();
            public List<CScope> Scopes = new List<CScope>();
            public List<CEmployee> Employees = new List<CEmployee>();
            public List<CTeaching> Teachings = new List<CTeaching>();
        }

        /// <summary>One class with its sections, students and subjects (with their skills).</summary>
        [Serializable]
        public class Ditails
        {
            public string ClassName;
            public string ClassValue;
            public List<CSection> Sections = new List<CSection>();
            public List<CStudent> Students = new List<CStudent>();
            public List<CItem> Items = new List<CItem>();
        }

        /// <summary>A student of a class; Room is the SectionValue of the student's section.</summary>
        [Serializable]
        public class CStudent
        {
            public string StudentName, StudentValue, IdentificationNumber, Room;
        }

        [Serializable]
        public class CItem
        {
            public string ItemName, ItemValue;
            public List<CSkill> Skills = new List<CSkill>();
        }

        [Serializable]
        public class CSkill
        {
            public string SkillName, SkillValue, ScopeValue, SkillNote;
            public int SkillNumber, SkillType, Period;
        }

        [Serializable]
        public class CScope
        {
            public string ScopeName, ScopeValue;
        }

        [Serializable]
        public class CEmployee
        {
            public string IdentificationNumber, Nationality, FirstNameAr, FatherNameAr, GrandfatherNameAr, LastNameAr;
            public string BirthDateAr, BirthDateEn, CityOfBirthAr, MainStreet, SubStreet, HouseNumber, NextTo;
            public string Phone1, Phone2, Mobile, Email, Mailbox;
            public int EmployeeType;
        }

        /// <summary>A teacher's subject in a class and section (Room).</summary>
        [Serializable]
        public class CTeaching
        {
            public string TeacherId, ClassValue, ClassName, ItemValue, ItemName, Room;
        }

        [Serializable]
        public class AllStudents
        {
        }

        [Serializable]
        public class LeadingRooms
        {
        }

        [Serializable]
        public class EmployeeInfoExtList
        {
        }

        [Serializable]
        public class AllFailures
        {
        }
    }
}
