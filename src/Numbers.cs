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
        // MainForm: the confirmations (OK/Cancel, warning icon, Cancel by default, right-to-left;
        // Cancel aborts), the password gate (LoginForm5 leaves ScreenMode 1), the factory reset
        // (backups on as re-seeded, full access off) and its message, ShutDown.exe hidden.
        { 2488, 1 },
        { 2492, 48 },
        { 2496, 256 },
        { 2500, 1572864 },
        { 2504, 2 },
        { 2516, 0 },
        { 2520, 1 },
        { 2524, 1 },
        { 2560, 1 },
        { 2564, 48 },
        { 2568, 256 },
        { 2572, 1572864 },
        { 2576, 2 },
        { 2580, 1 },
        { 2584, 0 },
        { 2596, 0 },
        { 2600, 64 },
        { 2604, 0 },
        { 2608, 1572864 },
        { 2680, 0 },
        { 2684, 1 },
        // LoginForm4: the full-access box shows and stores SignatureValid.
        { 39769, 1 },
        { 39773, 1 },
        { 39777, 1 },
        // RecordEditorForm: header combo index 0/1, girls' school (default radio) 1, boys' 0.
        { 32721, 0 },
        { 32725, 1 },
        { 32729, 1 },
        { 32733, 1 },
        { 32737, 0 },
        { 32741, 1 },
        // RecordEditorForm: layout (Tahoma 8.25 pt, Arabic charset).
        { 32893, 0 },
        { 32897, 3 },
        { 32901, 178 },
        { 32905, 112 },
        { 32909, 252 },
        { 32913, 100 },
        { 32917, 30 },
        { 32921, 10 },
        { 32925, 1 },
        { 32933, 0 },
        { 32937, 3 },
        { 32941, 178 },
        { 32945, 236 },
        { 32949, 252 },
        { 32953, 100 },
        { 32957, 30 },
        { 32961, 9 },
        { 32965, 1 },
        { 32969, 2 },
        { 32977, 0 },
        { 32981, 3 },
        { 32985, 178 },
        { 32989, 1 },
        { 33005, 248 },
        { 33009, 54 },
        { 33013, 190 },
        { 33017, 21 },
        { 33021, 1 },
        { 33029, 0 },
        { 33033, 3 },
        { 33037, 178 },
        { 33041, 16 },
        { 33045, 84 },
        { 33049, 20 },
        { 33053, 296 },
        { 33057, 21 },
        { 33061, 3 },
        { 33069, 0 },
        { 33073, 3 },
        { 33077, 178 },
        { 33081, 16 },
        { 33085, 54 },
        { 33089, 100 },
        { 33093, 226 },
        { 33097, 21 },
        { 33101, 2 },
        { 33109, 0 },
        { 33113, 3 },
        { 33117, 178 },
        { 33121, 16 },
        { 33125, 24 },
        { 33129, 100 },
        { 33133, 296 },
        { 33137, 21 },
        { 33141, 0 },
        { 33145, 318 },
        { 33149, 24 },
        { 33153, 120 },
        { 33157, 21 },
        { 33161, 11 },
        { 33165, 16 },
        { 33169, 318 },
        { 33173, 84 },
        { 33177, 120 },
        { 33181, 21 },
        { 33185, 12 },
        { 33189, 16 },
        { 33193, 8 },
        { 33197, 4 },
        { 33201, 448 },
        { 33205, 296 },
        { 33209, 0 },
        { 33213, 0 },
        { 33217, 250 },
        { 33221, 206 },
        { 33225, 110 },
        { 33229, 24 },
        { 33233, 7 },
        { 33237, 1 },
        { 33241, 1 },
        { 33245, 120 },
        { 33249, 206 },
        { 33253, 110 },
        { 33257, 24 },
        { 33261, 8 },
        { 33265, 1 },
        { 33269, 1 },
        { 33273, 318 },
        { 33277, 114 },
        { 33281, 120 },
        { 33285, 21 },
        { 33289, 13 },
        { 33293, 16 },
        { 33301, 0 },
        { 33305, 3 },
        { 33309, 178 },
        { 33313, 16 },
        { 33317, 114 },
        { 33321, 100 },
        { 33325, 296 },
        { 33329, 21 },
        { 33333, 4 },
        { 33337, 318 },
        { 33341, 144 },
        { 33345, 120 },
        { 33349, 21 },
        { 33353, 14 },
        { 33357, 16 },
        { 33365, 0 },
        { 33369, 3 },
        { 33373, 178 },
        { 33377, 16 },
        { 33381, 144 },
        { 33385, 100 },
        { 33389, 296 },
        { 33393, 21 },
        { 33397, 5 },
        { 33401, 318 },
        { 33405, 174 },
        { 33409, 120 },
        { 33413, 21 },
        { 33417, 15 },
        { 33421, 16 },
        { 33429, 0 },
        { 33433, 3 },
        { 33437, 178 },
        { 33441, 16 },
        { 33445, 174 },
        { 33449, 200 },
        { 33453, 296 },
        { 33457, 21 },
        { 33461, 6 },
        { 33465, 0 },
        { 33469, 464 },
        { 33473, 308 },
        { 33481, 0 },
        { 33485, 3 },
        { 33489, 178 },
        { 33493, 3 },
        { 33497, 3 },
        { 33501, 0 },
        { 33505, 0 },
        { 33509, 1 },
        { 33513, 1 },
        { 33517, 0 },
        { 33521, 0 },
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
        // RecordEditorForm: font sizes.
        { 32889, 8.25f },
        { 32929, 8.25f },
        { 32973, 8.25f },
        { 33025, 8.25f },
        { 33065, 8.25f },
        { 33105, 8.25f },
        { 33297, 8.25f },
        { 33361, 8.25f },
        { 33425, 8.25f },
        { 33477, 8.25f },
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
