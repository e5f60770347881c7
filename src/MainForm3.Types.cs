using System;
using MainContext;

namespace StudentRecords
{
    // Value holders and helper classes of MainForm3 (the ministry Access file transfer).
    // Placeholders until issue 6: the fields are declared, every method throws.

    /// <summary>One subject row (name, value, class) written to the Access file.</summary>
    public struct Record
    {
        public string ValueOne;
        public string ValueTwo;
        public string ValueThree;

        public void Reset()
        {
            throw new NotImplementedException("issue 6: Ministry Access files, Record.Reset");
        }
    }

    /// <summary>One skill row of the Access file.</summary>
    public struct Document2
    {
        public string Caption;
        public string Tooltip;
        public string Subtitle;
        public short X;
        public short Y;
        public short Spacing;
        public short Width;
        public short Height;
        public short MarginLeft;
        public short MarginTop;

        public void Reset()
        {
            throw new NotImplementedException("issue 6: Ministry Access files, Document2.Reset");
        }
    }

    public sealed class ProgressMaxBinding
    {
        public MainForm3 owner;
        public int maximum;

        public void ApplyMaximum(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, ProgressMaxBinding.ApplyMaximum");
        }
    }

    public sealed class ItemSyncJob
    {
        public ProgressMaxBinding parentBinding;
        public int maximumValue;

        public void ApplyNestedMaximum(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, ItemSyncJob.ApplyNestedMaximum");
        }
    }

    public sealed class EmployeeSyncContext
    {
        public MainForm3 owner;
        public int maximumCount;

        public void ApplyCountMaximum(object state)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, EmployeeSyncContext.ApplyCountMaximum");
        }
    }

    public sealed class EmployeeTypeFilter
    {
        public EmployeeSyncContext countContext;
        public int maximumValue;
    }

    public sealed class EmployeeContext
    {
        public EmployeeTypeFilter nestedContext;
        public EmployeeSyncContext countContext;
        public Employee employee;
    }

    public sealed class RoomEmployeeState
    {
        public EmployeeSyncContext countContext;
        public Room room;

        public bool MatchesLeading(EmployeeNameEntry entry)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, RoomEmployeeState.MatchesLeading");
        }
    }

    public sealed class EmployeeNameEntry
    {
        public string Value;

        public EmployeeNameEntry(string name, string identificationNumber)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, EmployeeNameEntry");
        }
    }
}
