using System.Collections.Generic;

/// <summary>
/// The program's numbers by id: flags, indexes, enum values and layout sizes. An unknown id is a
/// fault of the caller.
/// </summary>
public static class Numbers
{
    internal static readonly Dictionary<int, int> Values = new Dictionary<int, int>
    {
        // AppDatabase: message boxes (OK; error / information icon; right-to-left).
        { 44, 0 },
        { 48, 16 },
        { 52, 0 },
        { 56, 1572864 },
        { 60, 0 },
        { 64, 64 },
        { 68, 0 },
        { 72, 1572864 },
        // AppDatabase: installed products.
        { 24, 39 },
        { 28, 512 },
        { 32, 0 },
        { 36, 512 },
        { 40, 1 },
        // AppDatabase: start.
        { 76, 0 },
        { 80, 0 },
        { 84, 0 },
        { 88, 0 },
        { 100, 1 },
        { 104, 1 },
        { 108, 0 },
        { 112, 0 },
        { 116, 0 },
        { 120, 0 },
        { 124, 0 },
        { 128, 1 },
        { 132, 1 },
        { 136, 0 },
        { 140, 1 },
        { 144, 1 },
        { 148, 0 },
        { 152, 0 },
        { 156, 1 },
        { 160, 0 },
        { 164, 0 },
        { 168, 1 },
        { 172, 0 },
        { 200, -1 },
        { 204, 0 },
        { 208, 0 },
        { 212, 0 },
        { 216, 1 },
        { 220, 0 },
        { 224, -1 },
        { 228, 1 },
        { 256, 0 },
        { 260, 0 },
        { 264, 1 },
        { 268, 0 },
        { 272, 1 },
        { 276, 0 },
        { 280, 1 },
        { 41665, 0 },
        { 316, 0 },
        { 320, 0 },
        { 324, 1 },
        { 328, 0 },
        { 332, 0 },
        { 41685, 0 },
        { 364, 1 },
        { 368, 1 },
        { 372, 1 },
        { 376, 0 },
        { 380, 0 },
        { 384, 1 },
        { 388, 1 },
        { 392, 0 },
        { 396, 0 },
        // AppDatabase: account signature.
        { 400, 0 },
        { 404, 1 },
        { 408, 1 },
        { 412, 1 },
        { 416, 0 },
        { 420, 1 },
        { 424, 0 },
        { 428, 1 },
        // AppDatabase: counts and combo boxes.
        { 444, 1 },
        { 484, 0 },
        { 528, 0 },
        { 624, 0 },
        { 660, 0 },
        { 704, 0 },
        { 800, 0 },
        { 1376, '-' },
        { 1380, 2 },
        { 1384, 1 },
        // AppDatabase: report tables (table, column, FileMode.Open, FileAccess.Read).
        { 1388, 0 },
        { 1392, 0 },
        { 1396, 0 },
        { 1400, 0 },
        { 1404, 0 },
        { 1408, 0 },
        { 1412, 0 },
        { 1416, 0 },
        { 1420, 0 },
        { 1424, 0 },
        { 1428, 0 },
        { 1432, 1 },
        { 1436, 1 },
        { 1440, 1 },
        { 1444, 1 },
        { 1448, 1 },
        { 1452, 3 },
        { 1456, 1 },
        { 1460, 0 },
        { 1464, 1 },
        { 1468, 0 },
        { 1472, 1 },
        { 1476, 0 },
        { 1480, 0 },
        { 1484, 0 },
        { 1488, 1 },
        { 1492, 0 },
        { 1496, 1 },
        // AppDatabase: hashing.
        { 1648, 8 },
        { 1652, 8 },
        { 1660, 8 },
        { 1664, 8 },
        { 1672, 0 },
        { 1676, 1 },
        { 1680, 0 },
        { 1684, 0 },
        { 1688, 1 },
        // MainForm.
        { 2476, 0 },
        { 2740, 0 },
        { 3332, 0 },
        { 3352, 0 },
        { 3380, 1 },
        { 3384, 0 },
        { 3436, 3 },
        // LoginForm2: the start-up login (Enter key, layout, Tahoma with the Arabic charset).
        { 40133, 1 },
        { 40137, 1 },
        { 40141, 13 },
        { 40145, 1 },
        { 40149, 0 },
        { 40157, 0 },
        { 40161, 3 },
        { 40165, 178 },
        { 40169, 12 },
        { 40173, 8 },
        { 40177, 276 },
        { 40181, 110 },
        { 40185, 0 },
        { 40189, 0 },
        { 40193, 15 },
        { 40197, 80 },
        { 40201, 250 },
        { 40205, 22 },
        { 40209, 2 },
        { 40213, 1 },
        { 40217, 15 },
        { 40221, 52 },
        { 40225, 50 },
        { 40229, 42 },
        { 40233, 160 },
        { 40237, 21 },
        { 40241, 1 },
        { 40245, 15 },
        { 40249, 25 },
        { 40253, 50 },
        { 40257, 160 },
        { 40261, 21 },
        { 40265, 0 },
        { 40269, 180 },
        { 40273, 25 },
        { 40277, 85 },
        { 40281, 21 },
        { 40285, 3 },
        { 40289, 16 },
        { 40293, 180 },
        { 40297, 52 },
        { 40301, 85 },
        { 40305, 21 },
        { 40309, 4 },
        { 40313, 16 },
        { 40317, 12 },
        { 40321, 128 },
        { 40325, 85 },
        { 40329, 28 },
        { 40333, 4 },
        { 40337, 1 },
        { 40341, 203 },
        { 40345, 128 },
        { 40349, 85 },
        { 40353, 28 },
        { 40357, 3 },
        { 40361, 1 },
        { 40365, 0 },
        { 40369, 300 },
        { 40373, 168 },
        { 40381, 0 },
        { 40385, 3 },
        { 40389, 178 },
        { 40393, 3 },
        { 40397, 0 },
        { 40401, 0 },
        { 40405, 1 },
        { 40409, 1 },
        { 40413, 0 },
        { 40417, 0 },
        // Issue 3: number ids.
        // (end of issue 3)
        // Issue 4: number ids.
        // (end of issue 4)
        // Issue 5: number ids.
        // (end of issue 5)
        // Issue 6: number ids.
        // (end of issue 6)
        // Issue 7: number ids.
        // (end of issue 7)
        // Issue 8: number ids.
        // AppDatabase.InstallRuntimes: both runtimes needed until found; the exit code starts as a failure,
        // so a missing runtime with no installer stays missing.
        { 1612, 0 },
        { 1616, 0 },
        { 1620, 1 },
        { 1624, 1 },
        { 1628, 1 },
        { 1632, 1 },
        { 1636, 1 },
        { 1640, 1 },
        { 1644, 1 },
        // AppDatabase.FindClassId (the same as issue 4's): 12 names, 0..11, classes 1..6.
        { 1536, 12 },
        { 1540, 0 },
        { 1544, 1 },
        { 1548, 2 },
        { 1552, 3 },
        { 1556, 4 },
        { 1560, 5 },
        { 1564, 6 },
        { 1568, 7 },
        { 1572, 8 },
        { 1576, 9 },
        { 1580, 10 },
        { 1584, 11 },
        { 1588, 1 },
        { 1592, 2 },
        { 1596, 3 },
        { 1600, 4 },
        { 1604, 5 },
        { 1608, 6 },
        // MainForm: StudentReportForm's three modes (11 contacts, 12 names, 13 a room's mobiles, the one
        // that needs the students' details), reset to 0 after it closes.
        { 2612, 13 },
        { 2616, 0 },
        { 2620, 11 },
        { 2624, 0 },
        { 2628, 12 },
        { 2632, 0 },
        // ReportForm: ScreenMode 1..10 is layout 0..9; each layout's parameter count and the column of
        // the first row it reads.
        { 40813, 1 },
        { 40817, 4 },
        { 40845, 0 },
        { 40865, 5 },
        { 40893, 0 },
        { 40921, 6 },
        { 40949, 0 },
        { 40985, 5 },
        { 41013, 0 },
        { 41041, 5 },
        { 41069, 0 },
        { 41097, 4 },
        { 41125, 0 },
        { 41145, 11 },
        { 41193, 0 },
        { 41213, 1 },
        { 41233, 2 },
        { 41253, 3 },
        { 41273, 4 },
        { 41293, 5 },
        { 41313, 6 },
        { 41321, 11 },
        { 41369, 0 },
        { 41389, 1 },
        { 41409, 2 },
        { 41429, 3 },
        { 41449, 4 },
        { 41469, 5 },
        { 41489, 6 },
        { 41497, 5 },
        { 41541, 5 },
        { 41573, 0 },
        { 41633, 800 },
        { 41637, 600 },
        // SkillOrderForm: report layout 1; the form (Tahoma, right to left, a fixed dialog).
        { 10056, 1 },
        { 10060, 0 },
        { 10064, 10 },
        { 10068, 8 },
        { 10072, 360 },
        { 10076, 165 },
        { 10080, 0 },
        { 10084, 0 },
        { 10088, 130 },
        { 10092, 122 },
        { 10096, 100 },
        { 10100, 30 },
        { 10104, 3 },
        { 10108, 1 },
        { 10112, 2 },
        { 10116, 1 },
        { 10144, 20 },
        { 10148, 88 },
        { 10152, 320 },
        { 10156, 24 },
        { 10160, 2 },
        { 10164, 2 },
        { 10168, 1 },
        { 10172, 20 },
        { 10176, 56 },
        { 10180, 320 },
        { 10184, 24 },
        { 10188, 1 },
        { 10192, 2 },
        { 10196, 1 },
        { 10200, 20 },
        { 10204, 24 },
        { 10208, 320 },
        { 10212, 24 },
        { 10216, 0 },
        { 10220, 0 },
        { 10224, 380 },
        { 10228, 185 },
        { 10236, 0 },
        { 10240, 3 },
        { 10244, 178 },
        { 10248, 3 },
        { 10252, 0 },
        { 10256, 0 },
        { 10260, 1 },
        { 10264, 4 },
        { 10268, 0 },
        { 10272, 0 },
        // StudentReportForm: modes 11 (contacts, layout 3), 12 (names, layout 2, or a Word file), 13
        // (a room's mobiles, layout 4); titles go to the Header row's Title1, data rows to Rows.
        { 15520, 12 },
        { 15524, 1 },
        { 15528, 13 },
        { 15532, 13 },
        { 15536, 11 },
        { 15544, 1 },
        { 15548, 0 },
        { 15552, 1 },
        { 15560, 1 },
        { 15564, 0 },
        { 15568, 1 },
        { 15600, 1 },
        { 15604, 0 },
        { 15608, 1 },
        { 15632, 1 },
        { 15636, 0 },
        { 15640, 0 },
        { 15644, 1 },
        { 15648, 1 },
        { 15652, 2 },
        { 15656, 3 },
        { 15660, 4 },
        { 15664, 5 },
        { 15668, 6 },
        { 15672, 0 },
        { 15676, 3 },
        { 15680, 11 },
        { 15684, 12 },
        { 15692, 1 },
        { 15696, 0 },
        { 15700, 1 },
        { 15708, 1 },
        { 15712, 0 },
        { 15716, 1 },
        { 15748, 1 },
        { 15752, 0 },
        { 15756, 1 },
        { 15780, 1 },
        { 15784, 0 },
        { 15788, 0 },
        { 15792, 1 },
        { 15796, 1 },
        { 15800, 2 },
        { 15804, 0 },
        { 15808, 2 },
        { 15812, 12 },
        // StudentReportForm's Word file: a document, right to left, centred, single borders of half a point.
        { 15904, 0 },
        { 15976, 1 },
        { 16004, 2 },
        { 16040, 4 },
        { 16060, 2 },
        { 16068, 2 },
        { 16076, 2 },
        { 16084, 2 },
        { 16092, 2 },
        { 16100, 2 },
        { 16104, 1 },
        { 16124, 400 },
        { 16152, 1 },
        { 16188, 2 },
        { 16232, 1 },
        { 16268, 2 },
        { 16312, 1 },
        { 16348, 2 },
        { 16392, 1 },
        { 16428, 2 },
        { 16472, 1 },
        { 16476, 400 },
        { 16504, 1 },
        { 16540, 2 },
        { 16584, 1 },
        { 16604, 1 },
        { 16632, 2 },
        { 16676, 1 },
        { 16736, 1 },
        { 16756, 1 },
        { 16776, 2 },
        { 16928, 1 },
        { 16932, 0 },
        { 16936, 1 },
        { 16960, 1 },
        { 16964, 0 },
        { 16968, 0 },
        { 16972, 1 },
        { 16976, 1 },
        { 16980, 2 },
        { 16984, 0 },
        { 16988, 4 },
        { 16992, 13 },
        { 16996, 0 },
        { 17000, 0 },
        // StudentReportForm: the form.
        { 17004, 10 },
        { 17008, 8 },
        { 17012, 360 },
        { 17016, 125 },
        { 17020, 0 },
        { 17024, 0 },
        { 17028, 20 },
        { 17032, 88 },
        { 17036, 320 },
        { 17040, 24 },
        { 17044, 2 },
        { 17048, 1 },
        { 17052, 0 },
        { 17056, 2 },
        { 17060, 1 },
        { 17064, 20 },
        { 17068, 56 },
        { 17072, 320 },
        { 17076, 24 },
        { 17080, 1 },
        { 17084, 2 },
        { 17088, 1 },
        { 17092, 20 },
        { 17096, 24 },
        { 17100, 320 },
        { 17104, 24 },
        { 17108, 0 },
        { 17112, 140 },
        { 17116, 142 },
        { 17120, 100 },
        { 17124, 30 },
        { 17128, 1 },
        { 17132, 1 },
        { 17136, 0 },
        { 17140, 380 },
        { 17144, 185 },
        { 17152, 0 },
        { 17156, 3 },
        { 17160, 178 },
        { 17164, 3 },
        { 17168, 0 },
        { 17172, 0 },
        { 17176, 1 },
        { 17180, 4 },
        { 17184, 0 },
        { 17188, 0 },
        // (end of issue 8)
        // Issue 9: number ids.
        // (end of issue 9)
    };

    private static readonly Dictionary<int, float> Sizes = new Dictionary<int, float>
    {
        { 2688, 9.75f },
        { 3400, 8.25f },
        { 40153, 8.25f },
        { 40377, 8.25f },
        // Issue 3: size ids.
        // (end of issue 3)
        // Issue 4: size ids.
        // (end of issue 4)
        // Issue 5: size ids.
        // (end of issue 5)
        // Issue 6: size ids.
        // (end of issue 6)
        // Issue 7: size ids.
        // (end of issue 7)
        // Issue 8: size ids.
        { 10232, 9f },
        { 17148, 9f },
        // (end of issue 8)
        // Issue 9: size ids.
        // (end of issue 9)
    };

    private static readonly Dictionary<int, int[]> Arrays = new Dictionary<int, int[]>
    {
        // Issue 6: array ids.
        // (end of issue 6)
    };

    public static int GetConstant(int id)
    {
        int value;
        if (Values.TryGetValue(id, out value)) return value;
        throw new KeyNotFoundException("Numbers has no value " + id);
    }

    public static float GetSingle(int id)
    {
        float value;
        if (Sizes.TryGetValue(id, out value)) return value;
        throw new KeyNotFoundException("Numbers has no size " + id);
    }

    /// <summary>Copies the numbers stored under the id into the array.</summary>
    public static void FillArray(int[] array, int id)
    {
        int[] values;
        if (!Arrays.TryGetValue(id, out values)) throw new KeyNotFoundException("Numbers has no array " + id);
        values.CopyTo(array, 0);
    }

    public static float GetFloat(int id)
    {
        return GetSingle(id);
    }

    public static float GetFloatConstant(int id)
    {
        return GetSingle(id);
    }
}

/// <summary>The same ids as Numbers, under the name some forms use.</summary>
public static class ValueLookup
{
    public static int GetConstant(int id)
    {
        return Numbers.GetConstant(id);
    }

    public static float GetSingle(int id)
    {
        return Numbers.GetSingle(id);
    }

    public static float GetFloatConstant(int id)
    {
        return Numbers.GetSingle(id);
    }
}

/// <summary>Lookup tables built on first use.</summary>
public static class LookupTables
{
    /// <summary>Grade names to their index, filled by AppDatabase.Startup.FindClassId.</summary>
    public static Dictionary<string, int> IndexByName;
}
