/*
 * Exports school data from the application database into an Access database, in up to four
 * sections chosen by the exportStudents, exportSubjectsAndSkills, exportSkillResults and
 * exportEmployees flags, run in that order. Each section first runs a fixed series of commands on
 * accessDatabase. It then reads rows through AppDatabase.Context and writes them with the shared
 * accessDatabase.Cmd object. Every form change is posted through uiContext rather than made
 * directly. The subjects section fills the skillEntries list, and the skill-results section
 * matches results against it, reloading it from the Access database when it is empty.
 */
using Devart.Data.Linq;
using Functions;
using Functions.Querys;
using MainContext;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Forms;
namespace StudentRecords
{
    public sealed partial class MainForm3 : Form
    {
        #region thread functions
        /// <summary>
        /// Runs the whole export in one pass. SynchronizationContext.Post is asynchronous, so the
        /// UI callbacks run later on the UI thread, in the order they were posted, while this
        /// method carries on. For that reason each value a callback reads (syncJob.maximumValue,
        /// maxBinding.maximum, syncContext.maximumCount) is set before its Post call.
        /// </summary>
        private void SyncSchoolData()
        {
            // A single counter serves the skill merge search, the skill write loop, the Access row
            // count, the result lookup and the employee type loop. Each use assigns it afresh
            // before reading it.
            int index;

            // The options and the export and close buttons stay disabled until the posts at the
            // end of the method, or until the early return when no skills are found.
            uiContext.Post(new SendOrPostCallback(DisableOptions), null);
            uiContext.Post(new SendOrPostCallback(DisableExportButton), null);
            uiContext.Post(new SendOrPostCallback(DisableCloseButton), null);

            if (exportStudents)
            {
                // Prepares the student tables with a fixed sequence of resolved commands before
                // any row is written. The commands reach the Access database in the order of these
                // calls.
                ExecuteCommand(accessDatabase, StringTable.Resolve(44040));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44085));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44040));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44130));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44177));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44280));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44383));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44486));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44589));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44694));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44799));
                ExecuteCommand(accessDatabase, StringTable.Resolve(44904));
                ExecuteCommand(accessDatabase, StringTable.Resolve(45009));
                ExecuteCommand(accessDatabase, StringTable.Resolve(45122));
                ExecuteCommand(accessDatabase, StringTable.Resolve(45229));
                ExecuteCommand(accessDatabase, StringTable.Resolve(45338));
                accessDatabase.Cmd.CommandText = StringTable.Resolve(45338);
                accessDatabase.Cmd.ExecuteNonQuery();

                // Both values stay null when their scalar query returns null or DBNull. A null
                // roomLabel is replaced below, while scopeValue is passed unchanged as the last
                // student parameter.
                string roomLabel = null;
                string scopeValue = null;
                accessDatabase.Cmd.CommandText = StringTable.Resolve(45457);
                // The scalar query runs once for each check and once more for the value, so its
                // text must give the same result on every run.
                if (accessDatabase.Cmd.ExecuteScalar() != DBNull.Value && accessDatabase.Cmd.ExecuteScalar() != null)
                {
                    scopeValue = accessDatabase.Cmd.ExecuteScalar().ToString();
                }

                accessDatabase.Cmd.CommandText = StringTable.Resolve(45528);
                if (accessDatabase.Cmd.ExecuteScalar() != DBNull.Value && accessDatabase.Cmd.ExecuteScalar() != null)
                {
                    roomLabel = accessDatabase.Cmd.ExecuteScalar().ToString();
                }

                // Each row of the class totals query becomes one command, built by joining Class,
                // ClassName and Mx between resolved pieces. These values go into the command text
                // itself, not into parameters.
                IEnumerable<ClassRoomCountRow> classTotals = ((DataContext)AppDatabase.Context).ExecuteQuery<ClassRoomCountRow>(StringTable.Resolve(45633), new object[Numbers.GetConstant(19312)]);
                foreach (ClassRoomCountRow result in classTotals)
                {
                    ExecuteCommand(accessDatabase, StringTable.Resolve(46005) + result.Class + StringTable.Resolve(24848) + result.ClassName + StringTable.Resolve(24860) + result.Mx + StringTable.Resolve(46130));
                }

                // Selects distinct Class and Room pairs, so a room shared by many students yields
                // only one command. The query runs when the foreach below enumerates it, after
                // roomLabel has been settled.
                var classRooms = AppDatabase.Context.StudentsInfos.Select(info => new { info.Class, info.Room }).Distinct();
                // With no stored label, a resolved fallback text is used. Otherwise the stored
                // label is enclosed on both sides by the same resolved text that closes the
                // nationality and constraint lookup values.
                if (roomLabel == null)
                {
                    roomLabel = StringTable.Resolve(46139);
                }
                else
                {
                    roomLabel = StringTable.Resolve(26958) + roomLabel + StringTable.Resolve(26958);
                }
                foreach (var classRoom in classRooms)
                {
                    int room = classRoom.Room;
                    int classId = classRoom.Class;
                    // localizedStrings is indexed by the room minus a constant offset, so every
                    // room number must fall inside that array after the shift. A room outside it
                    // throws here, out of this method, before any later section runs.
                    ExecuteCommand(accessDatabase, StringTable.Resolve(46148) + classId + StringTable.Resolve(24865) + room + StringTable.Resolve(24848) + localizedStrings[room - Numbers.GetConstant(19408)] + StringTable.Resolve(24860) + roomLabel + StringTable.Resolve(1198));
                }

                // Sets up progress for the student pass: first the maximum, then the reset, then
                // the status text. They run on the UI thread in that order.
                uiContext.Post(new SendOrPostCallback(SetMaximumToStudentCount), null);
                uiContext.Post(new SendOrPostCallback(ResetProgress), null);
                uiContext.Post(new SendOrPostCallback(ShowExportingStudents), null);

                // An inner join on ID, so a StudentsInfos row with no StudentsInfoExts row of the
                // same ID is not exported. Only the columns listed in the projection are fetched.
                var students = AppDatabase.Context.StudentsInfos.Join(AppDatabase.Context.StudentsInfoExts, info => info.ID, ext => ext.ID, (info, ext) => new
                {
                    ext.Nationality,
                    ext.CaseOfConstraint,
                    ext.FirstNameAr,
                    ext.FatherNameAr,
                    ext.GrandfatherNameAr,
                    ext.LastNameAr,
                    ext.NoSitting,
                    ext.HouseNumber,
                    ext.IdentificationNumber,
                    ext.FirstNameEn,
                    ext.FatherNameEn,
                    ext.GrandfatherNameEn,
                    ext.LastNameEn,
                    info.Class,
                    info.Room,
                    ext.BirthDateAr,
                    ext.BirthDateEn,
                    ext.IdentityDateAr,
                    ext.JoiningDateAr,
                    ext.MainStreet,
                    ext.SubStreet,
                    ext.NextTo,
                    ext.Phone1,
                    ext.Phone2,
                    ext.Mobile,
                    ext.PassPortNumber,
                    ext.CityOfBirthAr,
                    ext.CityOfBirthEn
                });

                // The default nationality is looked up once, before the loop. It is used for every
                // student whose own nationality lookup finds nothing. If this query also returns
                // null or DBNull, the same resolved fallback text used for roomLabel takes its
                // place.
                accessDatabase.Cmd.CommandText = StringTable.Resolve(46282);
                string defaultNationality;
                if (accessDatabase.Cmd.ExecuteScalar() != null && accessDatabase.Cmd.ExecuteScalar() != DBNull.Value)
                {
                    defaultNationality = accessDatabase.Cmd.ExecuteScalar().ToString();
                }
                else
                {
                    defaultNationality = StringTable.Resolve(46139);
                }

                foreach (var student in students)
                {
                    // Places the student's Nationality between resolved pieces of query text, and
                    // the scalar result, if any, replaces it. For example, a lookup that returns
                    // DBNull leaves the student with defaultNationality.
                    accessDatabase.Cmd.CommandText = StringTable.Resolve(46428) + student.Nationality + StringTable.Resolve(26958);
                    string nationality;
                    if (accessDatabase.Cmd.ExecuteScalar() != null && accessDatabase.Cmd.ExecuteScalar() != DBNull.Value)
                    {
                        nationality = accessDatabase.Cmd.ExecuteScalar().ToString();
                    }
                    else
                    {
                        nationality = defaultNationality;
                    }

                    // Uses the same lookup pattern for CaseOfConstraint, but falls back to the
                    // resolved text at 9069 instead of a looked-up default.
                    accessDatabase.Cmd.CommandText = StringTable.Resolve(46525) + student.CaseOfConstraint + StringTable.Resolve(26958);
                    string caseOfConstraint;
                    if (accessDatabase.Cmd.ExecuteScalar() != null && accessDatabase.Cmd.ExecuteScalar() != DBNull.Value)
                    {
                        caseOfConstraint = accessDatabase.Cmd.ExecuteScalar().ToString();
                    }
                    else
                    {
                        caseOfConstraint = StringTable.Resolve(9069);
                    }

                    string firstName, fatherName, grandfatherName, lastName;
                    // Cuts each Arabic name part when it is longer than a constant limit and turns
                    // a null part into an empty string. With a limit L, a part of L+1 characters
                    // is replaced by the Substring with the constant start and length, while a
                    // part of exactly L characters is kept whole.
                    if (student.FirstNameAr != null)
                    {
                        firstName = student.FirstNameAr.Length > Numbers.GetConstant(19684) ? student.FirstNameAr.Substring(Numbers.GetConstant(19688), Numbers.GetConstant(19692)) : student.FirstNameAr;
                    }
                    else
                    {
                        firstName = string.Empty;
                    }
                    if (student.FatherNameAr != null)
                    {
                        fatherName = student.FatherNameAr.Length > Numbers.GetConstant(19696) ? student.FatherNameAr.Substring(Numbers.GetConstant(19700), Numbers.GetConstant(19704)) : student.FatherNameAr;
                    }
                    else
                    {
                        fatherName = string.Empty;
                    }
                    if (student.GrandfatherNameAr != null)
                    {
                        grandfatherName = student.GrandfatherNameAr.Length > Numbers.GetConstant(19708) ? student.GrandfatherNameAr.Substring(Numbers.GetConstant(19712), Numbers.GetConstant(19716)) : student.GrandfatherNameAr;
                    }
                    else
                    {
                        grandfatherName = string.Empty;
                    }
                    if (student.LastNameAr != null)
                    {
                        lastName = student.LastNameAr.Length > Numbers.GetConstant(19720) ? student.LastNameAr.Substring(Numbers.GetConstant(19724), Numbers.GetConstant(19728)) : student.LastNameAr;
                    }
                    else
                    {
                        lastName = string.Empty;
                    }
                    // Joins the father, grandfather and last name parts with a resolved separator;
                    // the first name is not included. It has to be built here, before the four
                    // name variables are reused for the English parts. An empty part still leaves
                    // the separators around it.
                    string fullNameAr = fatherName + StringTable.Resolve(24223) + grandfatherName + StringTable.Resolve(24223) + lastName;

                    // Replaces a null or blank sitting or house number with the resolved text at
                    // 2107. That text then goes through int.TryParse like any other value when the
                    // parameters are added.
                    string noSitting;
                    if (student.NoSitting != null && !(student.NoSitting.Trim() == string.Empty))
                    {
                        noSitting = student.NoSitting;
                    }
                    else
                    {
                        noSitting = StringTable.Resolve(2107);
                    }
                    string houseNumber;
                    if (student.HouseNumber != null && !(student.HouseNumber.Trim() == string.Empty))
                    {
                        houseNumber = student.HouseNumber;
                    }
                    else
                    {
                        houseNumber = StringTable.Resolve(2107);
                    }

                    // Chooses the insert command by the looked-up nationality. When it equals the
                    // resolved text at 9069 one command text is used, otherwise another, and both
                    // receive the same parameter list that follows.
                    if (nationality == StringTable.Resolve(9069))
                    {
                        accessDatabase.Cmd.CommandText = StringTable.Resolve(46622);
                    }
                    else
                    {
                        accessDatabase.Cmd.CommandText = StringTable.Resolve(48324);
                    }
                    // Clears the parameters because the same command object is reused for every
                    // student. The values are then added in a fixed order, so any change to that
                    // order must be matched in both insert texts.
                    accessDatabase.Cmd.Parameters.Clear();
                    // The identification number is supplied twice, as the first two values,
                    // followed by the four Arabic name parts.
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50026), student.IdentificationNumber);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50035), student.IdentificationNumber);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50044), firstName);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50053), fatherName);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50062), grandfatherName);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50071), lastName);

                    // From here the four name variables hold the English parts, under the same
                    // null and length rules. The Arabic values are already in the parameter list,
                    // so overwriting the variables does not change them.
                    if (student.FirstNameEn != null)
                    {
                        firstName = student.FirstNameEn.Length > Numbers.GetConstant(19756) ? student.FirstNameEn.Substring(Numbers.GetConstant(19760), Numbers.GetConstant(19764)) : student.FirstNameEn;
                    }
                    else
                    {
                        firstName = string.Empty;
                    }
                    if (student.FatherNameEn != null)
                    {
                        fatherName = student.FatherNameEn.Length > Numbers.GetConstant(19768) ? student.FatherNameEn.Substring(Numbers.GetConstant(19772), Numbers.GetConstant(19776)) : student.FatherNameEn;
                    }
                    else
                    {
                        fatherName = string.Empty;
                    }
                    if (student.GrandfatherNameEn != null)
                    {
                        grandfatherName = student.GrandfatherNameEn.Length > Numbers.GetConstant(19780) ? student.GrandfatherNameEn.Substring(Numbers.GetConstant(19784), Numbers.GetConstant(19788)) : student.GrandfatherNameEn;
                    }
                    else
                    {
                        grandfatherName = string.Empty;
                    }
                    if (student.LastNameEn != null)
                    {
                        lastName = student.LastNameEn.Length > Numbers.GetConstant(19792) ? student.LastNameEn.Substring(Numbers.GetConstant(19796), Numbers.GetConstant(19800)) : student.LastNameEn;
                    }
                    else
                    {
                        lastName = string.Empty;
                    }
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50080), firstName);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50089), fatherName);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50098), grandfatherName);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50107), lastName);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50118), nationality);
                    // Class and Room are each followed by a constant value in the parameter list.
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50129), student.Class);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50140), Numbers.GetConstant(19804));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50151), student.Room);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50162), Numbers.GetConstant(19808));
                    // Each date is passed to ReadSplitInt three times with a different byte
                    // argument, giving three separate values per date. Both birth dates come
                    // first, then the identity date and the joining date.
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50173), ReadSplitInt(student.BirthDateAr, (byte)Numbers.GetConstant(19812)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50184), ReadSplitInt(student.BirthDateAr, (byte)Numbers.GetConstant(19816)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50195), ReadSplitInt(student.BirthDateAr, (byte)Numbers.GetConstant(19820)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50206), ReadSplitInt(student.BirthDateEn, (byte)Numbers.GetConstant(19824)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50217), ReadSplitInt(student.BirthDateEn, (byte)Numbers.GetConstant(19828)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50228), ReadSplitInt(student.BirthDateEn, (byte)Numbers.GetConstant(19832)));
                    // The looked-up nationality is added a second time here, between the birth and
                    // identity date values.
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50239), nationality);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50250), ReadSplitInt(student.IdentityDateAr, (byte)Numbers.GetConstant(19836)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50261), ReadSplitInt(student.IdentityDateAr, (byte)Numbers.GetConstant(19840)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50272), ReadSplitInt(student.IdentityDateAr, (byte)Numbers.GetConstant(19844)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50283), caseOfConstraint);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50294), ReadSplitInt(student.JoiningDateAr, (byte)Numbers.GetConstant(19848)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50305), ReadSplitInt(student.JoiningDateAr, (byte)Numbers.GetConstant(19852)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50316), ReadSplitInt(student.JoiningDateAr, (byte)Numbers.GetConstant(19856)));
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50327), fullNameAr);
                    // Sends text fields that may be null as empty strings, so these parameters
                    // never hold null.
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50338), student.MainStreet ?? string.Empty);
                    // A house or sitting number that is not a number is written as none (0), as an empty one is.
                    int houseNo, seatNo;
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50349), int.TryParse(houseNumber, out houseNo) ? houseNo : 0);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50360), student.SubStreet ?? string.Empty);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50371), student.NextTo ?? string.Empty);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50382), student.Phone1 ?? string.Empty);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50393), student.Phone2 ?? string.Empty);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50404), int.TryParse(noSitting, out seatNo) ? seatNo : 0);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50415), student.Mobile ?? string.Empty);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50426), student.PassPortNumber ?? string.Empty);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50437), student.CityOfBirthAr ?? string.Empty);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50448), student.CityOfBirthEn ?? string.Empty);
                    // The principal comes from AppDatabase.Startup and is the same for every
                    // student. scopeValue is the value read before the loop and may be null.
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50459), AppDatabase.Startup.SchoolPrincipal);
                    accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50470), scopeValue);
                    // An insert that throws is skipped without a message and the progress still
                    // advances, so the bar counts students attempted rather than students written.
                    try
                    {
                        accessDatabase.Cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                    uiContext.Post(new SendOrPostCallback(AdvanceProgress), null);
                }
            }

            if (exportSubjectsAndSkills)
            {
                // Prepares the subject and skill tables with their own fixed sequence of commands
                // before the subjects are written.
                ExecuteCommand(accessDatabase, StringTable.Resolve(50481));
                ExecuteCommand(accessDatabase, StringTable.Resolve(50548));
                ExecuteCommand(accessDatabase, StringTable.Resolve(50599));
                ExecuteCommand(accessDatabase, StringTable.Resolve(50642));
                ExecuteCommand(accessDatabase, StringTable.Resolve(50745));
                ExecuteCommand(accessDatabase, StringTable.Resolve(50860));
                uiContext.Post(new SendOrPostCallback(SetMaximumToSubjectCount), null);
                uiContext.Post(new SendOrPostCallback(ResetProgress), null);
                uiContext.Post(new SendOrPostCallback(ShowExportingSubjects), null);

                // Grouping on Class, ItemName and ItemValue yields each distinct combination once,
                // ordered by Class. Several item rows with the same three values produce a single
                // subject.
                var items = AppDatabase.Context.ItemsInfos
                    .GroupBy(item => new { item.Class, item.ItemName, item.ItemValue })
                    .OrderBy(group => group.Key.Class)
                    .Select(group => new { group.Key.Class, group.Key.ItemName, group.Key.ItemValue });
                foreach (var item in items)
                {
                    // selectedRecord is one field that is reset and refilled for each item before
                    // it is added to records. After the loop it holds the last item.
                    selectedRecord.Reset();
                    selectedRecord.Code = item.ItemValue;
                    selectedRecord.Name = item.ItemName;
                    selectedRecord.Class = Convert.ToString(item.Class);
                    records.Add(selectedRecord);
                    // Each item produces two commands: one tied to the class, and one with only
                    // the code and name. Class is the Convert.ToString text form, so class 4 is
                    // written as "4".
                    ExecuteCommand(accessDatabase, StringTable.Resolve(50992) + selectedRecord.Class + StringTable.Resolve(24865) + selectedRecord.Code + StringTable.Resolve(24848) + selectedRecord.Name + StringTable.Resolve(51174));
                    ExecuteCommand(accessDatabase, StringTable.Resolve(51197) + selectedRecord.Code + StringTable.Resolve(24848) + selectedRecord.Name + StringTable.Resolve(51258));
                    uiContext.Post(new SendOrPostCallback(AdvanceProgress), null);
                }

                // defaultScope starts as a constant and is replaced only when the scope table
                // holds more records than a constant threshold. It is later used for every skill
                // whose SkillScope is 0.
                int scopeCount = AppDatabase.Startup.CountRecords(StringTable.Resolve(7913));
                int defaultScope = Numbers.GetConstant(20004);
                if (scopeCount > Numbers.GetConstant(20008))
                {
                    string scopeName = StringTable.Resolve(32136);
                    // Converts the named scope's ScopeValue to an int. When no scope matches,
                    // FirstOrDefault gives 0, which is then replaced by another constant.
                    defaultScope = AppDatabase.Context.Scopes.Where(s => s.ScopeName == scopeName).Select(s => Convert.ToInt32(s.ScopeValue)).FirstOrDefault();
                    if (defaultScope == 0)
                    {
                        defaultScope = Numbers.GetConstant(20040);
                    }
                    // In this branch the Access scope table receives one resolved command, then
                    // one insert for each Scope row, with ScopeValue and ScopeName written into
                    // the text.
                    accessDatabase.Cmd.CommandText = StringTable.Resolve(51291);
                    accessDatabase.Cmd.ExecuteNonQuery();
                    foreach (Scope scope in AppDatabase.Context.Scopes)
                    {
                        accessDatabase.Cmd.CommandText = StringTable.Resolve(51358) + scope.ScopeValue + StringTable.Resolve(24848) + scope.ScopeName + StringTable.Resolve(51258);
                        accessDatabase.Cmd.ExecuteNonQuery();
                    }
                }

                // Sets up the progress bar for the skill preparation pass, in the same maximum,
                // reset, status order as the other passes.
                uiContext.Post(new SendOrPostCallback(SetMaximumToSkillCount), null);
                uiContext.Post(new SendOrPostCallback(ResetProgress), null);
                uiContext.Post(new SendOrPostCallback(ShowPreparingSkills), null);

                // An inner join of Skills to ItemsInfos on ItemID and ID, so a skill whose item is
                // missing is dropped. Each row carries the item's code and class.
                var skills = AppDatabase.Context.Skills.Join(AppDatabase.Context.ItemsInfos, sk => sk.ItemID, info => info.ID, (sk, info) => new
                {
                    info.ItemValue,
                    sk.SkillName,
                    sk.SkillNumber,
                    sk.SkillScope,
                    sk.SkillType,
                    sk.NPeriod,
                    info.Class
                });
                foreach (var skill in skills)
                {
                    // found is initialised from one constant and set from another on a match. The
                    // search loop breaks at the match, so index then points at the entry to merge
                    // into.
                    bool found = (byte)Numbers.GetConstant(20168) != 0;
                    currentEntry.Reset();
                    currentEntry.SubjectCode = skill.ItemValue;
                    currentEntry.SkillName = skill.SkillName;
                    currentEntry.Number = (short)skill.SkillNumber;
                    // A SkillScope of 0 takes defaultScope, and any other value is cast to short.
                    // A SkillType of 0 is then replaced by a constant.
                    currentEntry.Scope = (short)(skill.SkillScope == 0 ? defaultScope : (short)skill.SkillScope);
                    currentEntry.Type = (short)skill.SkillType;
                    currentEntry.Class = Convert.ToString(skill.Class);
                    if (currentEntry.Type == 0)
                    {
                        currentEntry.Type = (short)Numbers.GetConstant(20172);
                    }
                    byte period = (byte)skill.NPeriod;
                    // NPeriod minus a constant offset chooses which of Period1 to Period4 receives
                    // a constant. A difference of 0 sets Period1 and a difference of 2 sets
                    // Period3. Any difference outside 0 to 3 sets none, leaving the periods as
                    // Reset left them.
                    switch (period - Numbers.GetConstant(20176))
                    {
                        case 0:
                            currentEntry.Period1 = (short)Numbers.GetConstant(20180);
                            break;
                        case 1:
                            currentEntry.Period2 = (short)Numbers.GetConstant(20184);
                            break;
                        case 2:
                            currentEntry.Period3 = (short)Numbers.GetConstant(20188);
                            break;
                        case 3:
                            currentEntry.Period4 = (short)Numbers.GetConstant(20192);
                            break;
                    }
                    index = Numbers.GetConstant(20196);
                    // A linear search over skillEntries on SubjectCode, Class and SkillName;
                    // Number is not part of this key. With n skills, this makes up to about n
                    // squared comparisons in total.
                    while (index < skillEntries.Count)
                    {
                        if (skillEntries[index].SubjectCode == currentEntry.SubjectCode && skillEntries[index].Class == currentEntry.Class && skillEntries[index].SkillName == currentEntry.SkillName)
                        {
                            found = (byte)Numbers.GetConstant(20200) != 0;
                            break;
                        }
                        index += Numbers.GetConstant(20204);
                    }
                    // On a match, each period where the current entry equals a compared constant
                    // is set on the stored entry. The changed entry is then written back at the
                    // same index, and the periods set by earlier skills are kept.
                    if (found)
                    {
                        storedEntry = skillEntries[index];
                        if (currentEntry.Period1 == Numbers.GetConstant(20208))
                        {
                            storedEntry.Period1 = (short)Numbers.GetConstant(20212);
                        }
                        if (currentEntry.Period2 == Numbers.GetConstant(20216))
                        {
                            storedEntry.Period2 = (short)Numbers.GetConstant(20220);
                        }
                        if (currentEntry.Period3 == Numbers.GetConstant(20224))
                        {
                            storedEntry.Period3 = (short)Numbers.GetConstant(20228);
                        }
                        if (currentEntry.Period4 == Numbers.GetConstant(20232))
                        {
                            storedEntry.Period4 = (short)Numbers.GetConstant(20236);
                        }
                        skillEntries[index] = storedEntry;
                    }
                    else
                    {
                        // A skill with no match is appended as a new entry. currentEntry is a
                        // reused field that is reset at the top of each iteration.
                        skillEntries.Add(currentEntry);
                    }
                    uiContext.Post(new SendOrPostCallback(AdvanceProgress), null);
                }

                // Posts two maximum setters back to back, then the reset and the status text. They
                // run on the UI thread in this order.
                uiContext.Post(new SendOrPostCallback(SetMaximumToRecordCount), null);
                uiContext.Post(new SendOrPostCallback(SetMaximumToSkillEntryCount), null);
                uiContext.Post(new SendOrPostCallback(ResetProgress), null);
                uiContext.Post(new SendOrPostCallback(ShowExportingSkills), null);

                // Each merged entry becomes one insert. Its text holds the class, subject code,
                // number, name, type, the four periods and the scope, in that order, joined by
                // resolved separators.
                index = Numbers.GetConstant(20240);
                while (index < skillEntries.Count)
                {
                    accessDatabase.Cmd.CommandText = StringTable.Resolve(51419) + skillEntries[index].Class + StringTable.Resolve(24865) + skillEntries[index].SubjectCode + StringTable.Resolve(24865) + skillEntries[index].Number + StringTable.Resolve(24848) + skillEntries[index].SkillName + StringTable.Resolve(24860) + skillEntries[index].Type + StringTable.Resolve(51476) + skillEntries[index].Period1 + StringTable.Resolve(24865) + skillEntries[index].Period2 + StringTable.Resolve(24865) + skillEntries[index].Period3 + StringTable.Resolve(24865) + skillEntries[index].Period4 + StringTable.Resolve(24865) + skillEntries[index].Scope + StringTable.Resolve(1198);
                    accessDatabase.Cmd.ExecuteNonQuery();
                    uiContext.Post(new SendOrPostCallback(AdvanceProgress), null);
                    index += Numbers.GetConstant(20332);
                }
            }

            if (exportSkillResults)
            {
                // maxBinding carries the progress maximum to the UI. Its maximum field is filled
                // from the count query before ApplyMaximum is posted, so the callback reads that
                // value.
                ProgressMaxBinding maxBinding = new ProgressMaxBinding();
                maxBinding.owner = this;
                // Splits the selected period into a level and a stage. At or below a constant
                // threshold T, level keeps its first constant and stage equals selectedPeriod.
                // Above T, level takes a second constant and stage drops by an offset D, so a
                // period of T+1 becomes stage T+1-D.
                byte stage = selectedPeriod;
                byte level = (byte)Numbers.GetConstant(20336);
                if (stage > Numbers.GetConstant(20340))
                {
                    level = (byte)Numbers.GetConstant(20344);
                    stage = (byte)(stage - Numbers.GetConstant(20348));
                }
                // Runs one preparing command, then a command whose text carries the level and the
                // stage.
                ExecuteCommand(accessDatabase, StringTable.Resolve(51489));
                accessDatabase.Cmd.CommandText = StringTable.Resolve(51602) + level + StringTable.Resolve(51683) + stage + StringTable.Resolve(1335);
                accessDatabase.Cmd.ExecuteNonQuery();

                // An empty skillEntries list, as when the subjects section did not fill it, is
                // refilled from the skill rows in the Access database.
                if (skillEntries.Count == 0)
                {
                    ItemSyncJob syncJob = new ItemSyncJob();
                    syncJob.parentBinding = maxBinding;
                    // index serves as a row count here. It starts from a constant and is replaced
                    // only by a scalar result that is neither null nor DBNull.
                    accessDatabase.Cmd.CommandText = StringTable.Resolve(51710);
                    index = Numbers.GetConstant(20376);
                    if (accessDatabase.Cmd.ExecuteScalar() != null && accessDatabase.Cmd.ExecuteScalar() != DBNull.Value)
                    {
                        index = Convert.ToInt32(accessDatabase.Cmd.ExecuteScalar());
                    }
                    // A count of zero shows an error and returns. In that case the uncheck and
                    // final status posts at the end of the method are never made.
                    if (index == 0)
                    {
                        AppDatabase.Startup.ShowError(StringTable.Resolve(51771));
                        // The run stops here, so the form is given back for another try.
                        uiContext.Post(new SendOrPostCallback(EnableOptions), null);
                        uiContext.Post(new SendOrPostCallback(EnableExportButton), null);
                        uiContext.Post(new SendOrPostCallback(EnableCloseButton), null);
                        return;
                    }
                    // syncJob.maximumValue is set before ApplyNestedMaximum is posted, so the
                    // callback sees the count. syncJob is linked to maxBinding through
                    // parentBinding.
                    syncJob.maximumValue = index;
                    uiContext.Post(new SendOrPostCallback(syncJob.ApplyNestedMaximum), null);
                    uiContext.Post(new SendOrPostCallback(ResetProgress), null);
                    uiContext.Post(new SendOrPostCallback(ShowReadingSkills), null);

                    accessDatabase.Cmd.CommandText = StringTable.Resolve(51836);
                    // Reads class, subject code and skill name as text and the number as a short.
                    // Each period column whose text equals the resolved text at 9069 sets that
                    // period to a constant. The reader is closed after the loop, because ADO.NET
                    // keeps a connection busy while one of its readers is open.
                    accessDatabase.Dr = accessDatabase.Cmd.ExecuteReader();
                    while (accessDatabase.Dr.Read())
                    {
                        currentEntry.Reset();
                        currentEntry.Class = accessDatabase.Dr[StringTable.Resolve(52010)].ToString();
                        currentEntry.SubjectCode = accessDatabase.Dr[StringTable.Resolve(52021)].ToString();
                        currentEntry.Number = Convert.ToInt16(accessDatabase.Dr[StringTable.Resolve(52034)]);
                        currentEntry.SkillName = accessDatabase.Dr[StringTable.Resolve(52045)].ToString();
                        if (accessDatabase.Dr[StringTable.Resolve(52058)].ToString() == StringTable.Resolve(9069))
                        {
                            currentEntry.Period1 = (short)Numbers.GetConstant(20380);
                        }
                        if (accessDatabase.Dr[StringTable.Resolve(52073)].ToString() == StringTable.Resolve(9069))
                        {
                            currentEntry.Period2 = (short)Numbers.GetConstant(20384);
                        }
                        if (accessDatabase.Dr[StringTable.Resolve(52088)].ToString() == StringTable.Resolve(9069))
                        {
                            currentEntry.Period3 = (short)Numbers.GetConstant(20388);
                        }
                        if (accessDatabase.Dr[StringTable.Resolve(52103)].ToString() == StringTable.Resolve(9069))
                        {
                            currentEntry.Period4 = (short)Numbers.GetConstant(20392);
                        }
                        skillEntries.Add(currentEntry);
                        uiContext.Post(new SendOrPostCallback(AdvanceProgress), null);
                    }
                    accessDatabase.Dr.Close();
                }

                // The result count is the first value of an int query, and a query with no rows
                // gives 0. selectedPeriod is concatenated into the query text.
                maxBinding.maximum = ((DataContext)AppDatabase.Context).ExecuteQuery<int>(StringTable.Resolve(52118) + selectedPeriod + StringTable.Resolve(1335), new object[Numbers.GetConstant(20396)]).FirstOrDefault();
                uiContext.Post(new SendOrPostCallback(maxBinding.ApplyMaximum), null);
                uiContext.Post(new SendOrPostCallback(ResetProgress), null);
                uiContext.Post(new SendOrPostCallback(ShowExportingSkillResults), null);

                // Each result for the selected period is matched to skillEntries on the class
                // text, subject code, skill name and skill number.
                IEnumerable<StudentSkillResultRow> skillResults = ((DataContext)AppDatabase.Context).ExecuteQuery<StudentSkillResultRow>(StringTable.Resolve(52872) + selectedPeriod + StringTable.Resolve(1335), new object[Numbers.GetConstant(20400)]);
                foreach (StudentSkillResultRow skillResult in skillResults)
                {
                    string classText = Convert.ToString(skillResult.Class);
                    string skillName = skillResult.SkillName;
                    string itemValue = skillResult.ItemValue;
                    int skillNumber = skillResult.SkillNumber;
                    // A Result of 0 maps to one resolved text, and any other value maps to the
                    // resolved text at 9069.
                    string resultText = skillResult.Result == 0 ? StringTable.Resolve(53896) : StringTable.Resolve(9069);
                    index = Numbers.GetConstant(20404);
                    while (index < skillEntries.Count)
                    {
                        if (skillEntries[index].Class == classText && skillEntries[index].SubjectCode == itemValue && skillEntries[index].SkillName == skillName && skillEntries[index].Number == skillNumber)
                        {
                            break;
                        }
                        index += Numbers.GetConstant(20408);
                    }
                    // If index reaches Count, no entry matched, so the result is not written. The
                    // progress still advances, so the bar reaches its maximum either way.
                    if (index >= skillEntries.Count)
                    {
                        uiContext.Post(new SendOrPostCallback(AdvanceProgress), null);
                    }
                    else
                    {
                        // The identification number, item code, the matched entry's Number, level,
                        // stage and result text all go into the command text. Only the note is a
                        // parameter, filling the single ? placeholder at the end, and a null
                        // SkillNote is sent as an empty string.
                        accessDatabase.Cmd.CommandText = StringTable.Resolve(53899) + skillResult.IdentificationNumber + StringTable.Resolve(24860) + itemValue + StringTable.Resolve(24865) + skillEntries[index].Number + StringTable.Resolve(24865) + level + StringTable.Resolve(24865) + stage + StringTable.Resolve(24865) + resultText + ", ?)";
                        accessDatabase.Cmd.Parameters.Clear();
                        accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50026), skillResult.SkillNote ?? string.Empty);
                        // A failing result insert is skipped without a message, and the progress
                        // step below is posted regardless.
                        try
                        {
                            accessDatabase.Cmd.ExecuteNonQuery();
                        }
                        catch
                        {
                        }
                        uiContext.Post(new SendOrPostCallback(AdvanceProgress), null);
                    }
                }
            }

            if (exportEmployees)
            {
                // The employee section runs only when the Employees count exceeds a constant. That
                // count is also used as the progress maximum.
                int employeeCount = AppDatabase.Context.Employees.Count();
                if (employeeCount > Numbers.GetConstant(20476))
                {
                    // syncContext holds the progress maximum for ApplyCountMaximum. It is shared
                    // by the per-type filters, per-employee contexts and per-room states created
                    // below.
                    EmployeeSyncContext syncContext = new EmployeeSyncContext();
                    syncContext.owner = this;
                    uiContext.Post(new SendOrPostCallback(ShowExportingEmployees), null);
                    // Prepares the employee tables with a fixed sequence of resolved commands
                    // before any employee is written.
                    ExecuteCommand(accessDatabase, StringTable.Resolve(53985));
                    ExecuteCommand(accessDatabase, StringTable.Resolve(54034));
                    ExecuteCommand(accessDatabase, StringTable.Resolve(54139));
                    ExecuteCommand(accessDatabase, StringTable.Resolve(54244));
                    ExecuteCommand(accessDatabase, StringTable.Resolve(54349));
                    ExecuteCommand(accessDatabase, StringTable.Resolve(54454));
                    ExecuteCommand(accessDatabase, StringTable.Resolve(54563));
                    uiContext.Post(new SendOrPostCallback(ResetProgress), null);
                    syncContext.maximumCount = employeeCount;
                    uiContext.Post(new SendOrPostCallback(syncContext.ApplyCountMaximum), null);

                    // employeeTables is sized by a constant and filled by Numbers.FillArray.
                    // Indexed by employee type, it supplies a value placed in each insert's text.
                    // The type loop stops below its length, so every type it visits is a valid
                    // index.
                    int[] employeeTables = new int[Numbers.GetConstant(20480)];
                    Numbers.FillArray(employeeTables, 20484);
                    List<EmployeeNameEntry> employeeNames = new List<EmployeeNameEntry>();

                    // Reads the scope value and default nationality again into separate variables,
                    // so this section does not depend on the student section having run.
                    string employeeScopeValue = null;
                    accessDatabase.Cmd.CommandText = StringTable.Resolve(45457);
                    if (accessDatabase.Cmd.ExecuteScalar() != DBNull.Value && accessDatabase.Cmd.ExecuteScalar() != null)
                    {
                        employeeScopeValue = accessDatabase.Cmd.ExecuteScalar().ToString();
                    }
                    accessDatabase.Cmd.CommandText = StringTable.Resolve(46282);
                    string employeeDefaultNationality;
                    if (accessDatabase.Cmd.ExecuteScalar() != null && accessDatabase.Cmd.ExecuteScalar() != DBNull.Value)
                    {
                        employeeDefaultNationality = accessDatabase.Cmd.ExecuteScalar().ToString();
                    }
                    else
                    {
                        employeeDefaultNationality = StringTable.Resolve(46139);
                    }

                    // Visits types from a constant start, stepping by a constant, while below
                    // employeeTables.Length. A new typeFilter for each type gives each deferred
                    // query its own captured type, and the query runs when the foreach enumerates
                    // it.
                    for (index = Numbers.GetConstant(20501); index < employeeTables.Length; index += Numbers.GetConstant(20585))
                    {
                        EmployeeTypeFilter typeFilter = new EmployeeTypeFilter();
                        typeFilter.countContext = syncContext;
                        typeFilter.employeeType = index;
                        IQueryable<Employee> employees = AppDatabase.Context.Employees.Where(emp => emp.EmployeeType == typeFilter.employeeType);
                        foreach (Employee employee in employees)
                        {
                            EmployeeContext employeeContext = new EmployeeContext();
                            employeeContext.nestedContext = typeFilter;
                            employeeContext.countContext = syncContext;
                            employeeContext.employee = employee;
                            // For type 0, an employee whose IdentificationNumber occurs more than
                            // a constant number of times in Employees is skipped with only a
                            // progress step. employeeCount is reused for this count, but the
                            // progress maximum was already copied into syncContext.maximumCount,
                            // so it is not affected.
                            if (typeFilter.employeeType == 0)
                            {
                                employeeCount = AppDatabase.Context.Employees.Where(emp => emp.IdentificationNumber == employeeContext.employee.IdentificationNumber).Count();
                                if (employeeCount > Numbers.GetConstant(20525))
                                {
                                    uiContext.Post(new SendOrPostCallback(AdvanceProgress), null);
                                    continue;
                                }
                            }

                            // The same nationality lookup as for students, falling back to
                            // employeeDefaultNationality when nothing is found.
                            accessDatabase.Cmd.CommandText = StringTable.Resolve(46428) + employee.Nationality + StringTable.Resolve(26958);
                            string employeeNationality;
                            if (accessDatabase.Cmd.ExecuteScalar() != null && accessDatabase.Cmd.ExecuteScalar() != DBNull.Value)
                            {
                                employeeNationality = accessDatabase.Cmd.ExecuteScalar().ToString();
                            }
                            else
                            {
                                employeeNationality = employeeDefaultNationality;
                            }

                            // The command text takes employeeTables at the employee's type between
                            // resolved pieces, and the employee values follow as parameters after
                            // a clear. The identification number and the nationality are each
                            // supplied twice.
                            accessDatabase.Cmd.CommandText = StringTable.Resolve(54687) + employeeTables[typeFilter.employeeType] + StringTable.Resolve(55223);
                            accessDatabase.Cmd.Parameters.Clear();
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50026), employeeScopeValue);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50035), employee.IdentificationNumber);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50044), employee.FirstNameAr);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50053), employee.FatherNameAr);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50062), employee.GrandfatherNameAr);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50071), employee.LastNameAr);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50080), employeeNationality);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50089), employee.IdentificationNumber);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50098), ReadSplitInt(employee.BirthDateAr, (byte)Numbers.GetConstant(20529)));
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50107), ReadSplitInt(employee.BirthDateAr, (byte)Numbers.GetConstant(20533)));
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50118), ReadSplitInt(employee.BirthDateAr, (byte)Numbers.GetConstant(20537)));
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50129), ReadSplitInt(employee.BirthDateEn, (byte)Numbers.GetConstant(20541)));
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50140), ReadSplitInt(employee.BirthDateEn, (byte)Numbers.GetConstant(20545)));
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50151), ReadSplitInt(employee.BirthDateEn, (byte)Numbers.GetConstant(20549)));
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50162), employeeNationality);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50173), employee.CityOfBirthAr ?? string.Empty);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50184), employee.MainStreet ?? string.Empty);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50195), employee.SubStreet ?? string.Empty);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50206), employee.HouseNumber ?? string.Empty);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50217), employee.NextTo ?? string.Empty);
                            // Uses Phone1, or Phone2 when Phone1 is null, or an empty string when
                            // both are null.
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50228), employee.Phone1 ?? employee.Phone2 ?? string.Empty);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50239), employee.Mobile ?? string.Empty);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50250), employee.Email ?? string.Empty);
                            accessDatabase.Cmd.Parameters.AddWithValue(StringTable.Resolve(50261), employee.Mailbox ?? string.Empty);
                            // The name entry is added only after the insert succeeds, so an
                            // employee whose insert failed is also left out of the room
                            // assignment. Null name parts join as empty text, and Trim removes any
                            // leading and trailing whitespace.
                            try
                            {
                                accessDatabase.Cmd.ExecuteNonQuery();
                                string employeeName = (employee.FirstNameAr + StringTable.Resolve(24223) + employee.FatherNameAr + StringTable.Resolve(24223) + employee.GrandfatherNameAr + StringTable.Resolve(24223) + employee.LastNameAr).Trim();
                                employeeNames.Add(new EmployeeNameEntry(employeeName, employee.IdentificationNumber));
                            }
                            catch
                            {
                            }
                            uiContext.Post(new SendOrPostCallback(AdvanceProgress), null);
                        }
                    }

                    // For each room, the first name entry accepted by roomState.MatchesLeading is
                    // used, and a room with no accepted entry gets no command. The command text
                    // holds entry.Value, the room's Class and Room1, and a failing command is
                    // skipped.
                    foreach (Room room in AppDatabase.Context.Rooms)
                    {
                        RoomEmployeeState roomState = new RoomEmployeeState();
                        roomState.countContext = syncContext;
                        roomState.room = room;
                        EmployeeNameEntry entry = employeeNames.Where(new Func<EmployeeNameEntry, bool>(roomState.MatchesLeading)).FirstOrDefault();
                        if (entry != null)
                        {
                            accessDatabase.Cmd.CommandText = StringTable.Resolve(55635) + entry.Value + StringTable.Resolve(55696) + roomState.room.Class + StringTable.Resolve(55725) + roomState.room.Room1;
                            try
                            {
                                accessDatabase.Cmd.ExecuteNonQuery();
                            }
                            catch
                            {
                            }
                        }
                    }
                    // The name list is emptied once every room has been handled.
                    employeeNames.Clear();
                }
            }

            // Once the sections are finished, the four uncheck callbacks, the re-enabling of the
            // controls and the final status are posted, whether or not any section ran.
            uiContext.Post(new SendOrPostCallback(UncheckStudents), null);
            uiContext.Post(new SendOrPostCallback(UncheckSubjectsAndSkills), null);
            uiContext.Post(new SendOrPostCallback(UncheckSkillResults), null);
            uiContext.Post(new SendOrPostCallback(UncheckEmployees), null);
            uiContext.Post(new SendOrPostCallback(EnableOptions), null);
            uiContext.Post(new SendOrPostCallback(EnableExportButton), null);
            uiContext.Post(new SendOrPostCallback(EnableCloseButton), null);
            uiContext.Post(new SendOrPostCallback(ShowFinalStatus), null);
        }
        #endregion
    }
}
