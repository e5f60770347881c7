using MainContext;

namespace StudentRecords
{
    // Value holders and helpers of MainForm3's transfer into the ministry file (MainForm3.Export.cs). The helper
    // classes hold what a callback posted from the worker, or a filter, reads.
    public sealed partial class MainForm3
    {
        /// <summary>One subject of a class: name, code and class.</summary>
        private struct Record
        {
            public string Name;
            public string Code;
            public string Class;

            public void Reset()
            {
                this = new Record();
            }
        }

        /// <summary>
        /// One skill of a subject of a class: class, subject code, skill name, skill number, type,
        /// scope, and a flag per period (1 = taught in it).
        /// </summary>
        private struct SkillEntry
        {
            public string Class;
            public string SubjectCode;
            public string SkillName;
            public short Number;
            public short Type;
            public short Scope;
            public short Period1;
            public short Period2;
            public short Period3;
            public short Period4;

            public void Reset()
            {
                this = new SkillEntry();
            }
        }

        private sealed class ProgressMaxBinding
        {
            public MainForm3 owner;
            public int maximum;

            public void ApplyMaximum(object state)
            {
                owner.progressBar.Maximum = maximum;
            }
        }

        private sealed class ItemSyncJob
        {
            public ProgressMaxBinding parentBinding;
            public int maximumValue;

            public void ApplyNestedMaximum(object state)
            {
                parentBinding.owner.progressBar.Maximum = maximumValue;
            }
        }

        private sealed class EmployeeSyncContext
        {
            public MainForm3 owner;
            public int maximumCount;

            public void ApplyCountMaximum(object state)
            {
                owner.progressBar.Maximum = maximumCount;
            }
        }

        /// <summary>The employee type whose employees are being written.</summary>
        private sealed class EmployeeTypeFilter
        {
            public EmployeeSyncContext countContext;
            public int employeeType;
        }

        private sealed class EmployeeContext
        {
            public EmployeeTypeFilter nestedContext;
            public EmployeeSyncContext countContext;
            public Employee employee;
        }

        /// <summary>A section, matched with the employee written to the file who leads it.</summary>
        private sealed class RoomEmployeeState
        {
            public EmployeeSyncContext countContext;
            public Room room;

            public bool MatchesLeading(EmployeeNameEntry entry)
            {
                return room.Leading != null && entry.Name == room.Leading.Trim();
            }
        }

        /// <summary>An employee written to the file: full name and identification number.</summary>
        private sealed class EmployeeNameEntry
        {
            public readonly string Name;
            public readonly string Value;

            public EmployeeNameEntry(string name, string identificationNumber)
            {
                Name = name;
                Value = identificationNumber;
            }
        }
    }
}
