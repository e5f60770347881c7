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
        // MainForm8: the results file (more results than 26565 are refused; the file holds the failures).
        { 26565, 30000 },
        { 26637, 1 },
        { 26645, 10 },
        { 26649, 24 },
        { 26653, 130 },
        { 26657, 25 },
        { 26661, 1 },
        { 26701, 150 },
        { 26705, 25 },
        { 26709, 150 },
        { 26713, 21 },
        { 26717, 0 },
        { 26721, 10 },
        { 26725, 230 },
        { 26729, 310 },
        { 26733, 20 },
        { 26737, 1 },
        { 26741, 10 },
        { 26745, 8 },
        { 26749, 310 },
        { 26753, 215 },
        { 26757, 0 },
        { 26765, 10 },
        { 26769, 60 },
        { 26773, 290 },
        { 26777, 20 },
        { 26781, 2 },
        { 26785, 16 },
        { 26793, 13 },
        { 26797, 10 },
        { 26801, 85 },
        { 26805, 1 },
        { 26809, 290 },
        { 26813, 119 },
        { 26817, 3 },
        { 26825, 330 },
        { 26829, 260 },
        { 26837, 0 },
        { 26845, 178 },
        { 26849, 3 },
        { 26865, 4 },
        // LinkNoticeForm (AboutUs.cs): Yes/No question, answered No stays.
        { 17192, 4 },
        { 17196, 32 },
        { 17200, 256 },
        { 17204, 1572864 },
        { 17208, 7 },
        { 17212, 0 },
        { 17216, 287 },
        { 17220, 172 },
        { 17224, 85 },
        { 17228, 25 },
        { 17232, 1 },
        { 17236, 1 },
        { 17240, 12 },
        { 17244, 172 },
        { 17248, 85 },
        { 17252, 25 },
        { 17256, 2 },
        { 17260, 1 },
        { 17264, 12 },
        { 17268, 12 },
        { 17272, 360 },
        { 17276, 150 },
        { 17280, 0 },
        { 17284, 0 },
        { 17288, 384 },
        { 17292, 209 },
        { 17300, 0 },
        { 17304, 3 },
        { 17308, 178 },
        { 17312, 3 },
        { 17316, 0 },
        { 17320, 0 },
        { 17324, 1 },
        { 17328, 1 },
        { 17332, 1 },
        { 17336, 0 },
        // ItemListForm.
        { 32593, 1 },
        { 32597, 13 },
        { 32601, 12 },
        { 32605, 130 },
        { 32609, 300 },
        { 32613, 121 },
        { 32617, 1 },
        { 32621, 12 },
        { 32625, 12 },
        { 32629, 300 },
        { 32633, 110 },
        { 32637, 0 },
        { 32641, 32 },
        { 32645, 122 },
        { 32649, 260 },
        { 32653, 80 },
        { 32657, 25 },
        { 32661, 2 },
        { 32665, 1 },
        { 32669, 0 },
        { 32673, 324 },
        { 32677, 295 },
        { 32685, 0 },
        { 32689, 3 },
        { 32693, 178 },
        { 32697, 3 },
        { 32701, 0 },
        { 32705, 0 },
        { 32709, 1 },
        { 32713, 4 },
        { 32717, 0 },
        // ItemPickerForm.
        { 31285, 12 },
        { 31289, 12 },
        { 31293, 200 },
        { 31297, 21 },
        { 31301, 0 },
        { 31305, 70 },
        { 31309, 45 },
        { 31313, 85 },
        { 31317, 25 },
        { 31321, 1 },
        { 31333, 224 },
        { 31337, 82 },
        { 31353, 178 },
        { 31365, 3 },
        { 31369, 3 },
        { 31373, 3 },
        { 31377, 3 },
        // (end of issue 7)
        // Issue 8: number ids.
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
        { 26833, 8.25f },
        { 17296, 8.25f },
        { 32681, 8.25f },
        { 31341, 8.25f },
        // (end of issue 7)
        // Issue 8: size ids.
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
