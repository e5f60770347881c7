/*
 * Maps a school's database onto Devart LINQ entity classes. MainData is the DataContext: each
 * table property calls GetTable for one entity type, and each entity names its table by a code
 * through the Table attribute, with one property marked as primary key. Other code also reaches
 * these tables by raw SQL under the code names, as MainForm7 does with T064 and T001.
 */
namespace MainContext
{
    using System.Data.Linq.Mapping;
    using Devart.Data.Linq;

    /// <summary>
    /// A school's database (Data/School.sql). The tables are named by their codes, the ones
    /// Startup.CountRecords and ClearTable take ("001" is T001, ...).
    /// </summary>
    public class MainData : DataContext
    {
        /// <summary>
        /// The connection string is passed unchanged to the base DataContext.
        /// </summary>
        public MainData(string connection) : base(connection)
        {
        }

        /// <summary>
        /// Each of these properties calls GetTable on every read instead of keeping a Table in a
        /// field.
        /// </summary>
        public Table<StudentsInfo> StudentsInfos { get { return GetTable<StudentsInfo>(); } }
        public Table<ClassInfo> ClassInfos { get { return GetTable<ClassInfo>(); } }
        public Table<ItemsInfo> ItemsInfos { get { return GetTable<ItemsInfo>(); } }
        public Table<Skill> Skills { get { return GetTable<Skill>(); } }
        public Table<Room> Rooms { get { return GetTable<Room>(); } }
        public Table<Scope> Scopes { get { return GetTable<Scope>(); } }
        public Table<SkillsResult> SkillsResults { get { return GetTable<SkillsResult>(); } }
        public Table<StudentsInfoExt> StudentsInfoExts { get { return GetTable<StudentsInfoExt>(); } }
        public Table<Employee> Employees { get { return GetTable<Employee>(); } }
        public Table<Teaching> Teachings { get { return GetTable<Teaching>(); } }
        public Table<Message> Messages { get { return GetTable<Message>(); } }
    }

    /// <summary>
    /// T001 rows: one student, with the class and the section the student is in.
    /// </summary>
    [Table(Name = "T001")]
    public class StudentsInfo
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public string StudentName { get; set; }
        public string StudentValue { get; set; }
        /// <summary>
        /// Class and Room hold the same kind of values as T064's Class and Room columns;
        /// MainForm7.ClassRooms unions the two tables on them.
        /// </summary>
        public int Class { get; set; }
        public int Room { get; set; }
    }

    /// <summary>
    /// T004 rows: a class, keyed by ClassID rather than by ID.
    /// </summary>
    [Table(Name = "T004")]
    public class ClassInfo
    {
        [Column(IsPrimaryKey = true)] public int ClassID { get; set; }
        public string ClassName { get; set; }
        public string ClassValue { get; set; }
        public string SectionName { get; set; }
    }

    /// <summary>
    /// T008 rows: Class holds a class as an int, like StudentsInfo.Class.
    /// </summary>
    [Table(Name = "T008")]
    public class ItemsInfo
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public string ItemName { get; set; }
        public string ItemValue { get; set; }
        public int Class { get; set; }
        public int Orders { get; set; }
    }

    /// <summary>
    /// T010 rows: one skill. Its number, scope and type are ints here, while MainForm3.SkillEntry
    /// holds the same fields as shorts.
    /// </summary>
    [Table(Name = "T010")]
    public class Skill
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public int ItemID { get; set; }
        public string SkillName { get; set; }
        public string SkillValue { get; set; }
        public int SkillNumber { get; set; }
        public int SkillScope { get; set; }
        public int SkillType { get; set; }
        public int NPeriod { get; set; }
    }

    /// <summary>A section (room) of a class.</summary>
    [Table(Name = "T064")]
    public class Room
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public int Class { get; set; }
        /// <summary>
        /// C# forbids a member with the same name as its enclosing type, so the property is called
        /// Room1, and the Column attribute maps it back to the Room column that ClassRooms selects.
        /// </summary>
        [Column(Name = "Room")] public int Room1 { get; set; }
        /// <summary>Full name of the teacher who leads the section.</summary>
        public string Leading { get; set; }
    }

    /// <summary>
    /// T204 rows: ScopeValue here is a string, while Skill.SkillScope is an int.
    /// </summary>
    [Table(Name = "T204")]
    public class Scope
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public string ScopeName { get; set; }
        public string ScopeValue { get; set; }
    }

    /// <summary>
    /// T070 rows: a result tied to a student, a skill and a period, all held as ints.
    /// </summary>
    [Table(Name = "T070")]
    public class SkillsResult
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public int StudentID { get; set; }
        public int SkillID { get; set; }
        public int Result { get; set; }
        public int Period { get; set; }
    }

    /// <summary>A student's details; ID is the student's ID in T001.</summary>
    [Table(Name = "T081")]
    public class StudentsInfoExt
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public string IdentificationNumber { get; set; }
        public string Nationality { get; set; }
        public string PassPortNumber { get; set; }
        /// <summary>
        /// Dates in this table are plain strings, so this mapping does no date checking or
        /// conversion.
        /// </summary>
        public string IdentityDateAr { get; set; }
        public string FirstNameAr { get; set; }
        public string FatherNameAr { get; set; }
        public string GrandfatherNameAr { get; set; }
        public string LastNameAr { get; set; }
        public string FirstNameEn { get; set; }
        public string FatherNameEn { get; set; }
        public string GrandfatherNameEn { get; set; }
        public string LastNameEn { get; set; }
        public string BirthDateAr { get; set; }
        public string BirthDateEn { get; set; }
        public string CityOfBirthAr { get; set; }
        public string CityOfBirthEn { get; set; }
        public string MainStreet { get; set; }
        public string SubStreet { get; set; }
        public string HouseNumber { get; set; }
        public string NextTo { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Mobile { get; set; }
        public string ClassName { get; set; }
        /// <summary>
        /// Room is a string here, unlike StudentsInfo.Room and Room.Room1, which are ints.
        /// </summary>
        public string Room { get; set; }
        public string JoiningDateAr { get; set; }
        public string CaseOfConstraint { get; set; }
        public string NoSitting { get; set; }
    }

    /// <summary>
    /// T096 rows: staff members. EmployeeType has the same int type as MainForm3's
    /// EmployeeTypeFilter.employeeType.
    /// </summary>
    [Table(Name = "T096")]
    public class Employee
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public string IdentificationNumber { get; set; }
        public int EmployeeType { get; set; }
        public string Nationality { get; set; }
        public string FirstNameAr { get; set; }
        public string FatherNameAr { get; set; }
        public string GrandfatherNameAr { get; set; }
        public string LastNameAr { get; set; }
        public string BirthDateAr { get; set; }
        public string BirthDateEn { get; set; }
        public string CityOfBirthAr { get; set; }
        public string MainStreet { get; set; }
        public string SubStreet { get; set; }
        public string HouseNumber { get; set; }
        public string NextTo { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string Mailbox { get; set; }
    }

    /// <summary>A teacher's subject in a class and room; TeacherId is the employee's IdentificationNumber.</summary>
    [Table(Name = "T101")]
    public class Teaching
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public string TeacherId { get; set; }
        public string ClassName { get; set; }
        public string ItemName { get; set; }
        /// <summary>
        /// Room is an int here while CTeaching.Room, as received from the school system, is a
        /// string, so storing a received assignment means converting it.
        /// </summary>
        public int Room { get; set; }
    }

    /// <summary>
    /// T108 rows: a text tied to a student by StudentId.
    /// </summary>
    [Table(Name = "T108")]
    public class Message
    {
        [Column(IsPrimaryKey = true)] public int ID { get; set; }
        public int StudentId { get; set; }
        public string Text { get; set; }
    }
}
