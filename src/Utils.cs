/*
 * Conversion helpers for hex strings, a 60-per-second frame count, and unboxing untyped values.
 */
using System.Linq;

public class Utils
{
    public static byte[] StringToByteArray(string hex)
    {
        // Takes each pair of hex digits as one byte, so "0aFF" gives {0x0A, 0xFF}. An odd length
        // makes the last Substring throw.
        return Enumerable.Range(0, hex.Length)
                         .Where(x => x % 2 == 0)
                         .Select(x => System.Convert.ToByte(hex.Substring(x, 2), 16))
                         .ToArray();
    }

    public static int TimeToFfps(float time)
    {
        return UnityEngine.Mathf.FloorToInt(time * 60);
    }

    public static float FfpsToTime(int frames)
    {
        return frames / 60f;
    }

    public static int ToInt(object obj)
    {
        // The object must be a boxed long. A boxed int throws InvalidCastException.
        return (int)(long)obj;
    }

    public static double ToDouble(object obj)
    {
        return (double)obj;
    }

    public static string ToString(object obj)
    {
        return (string)obj;
    }

    public static bool ToBool(object obj)
    {
        return (bool)obj;
    }
}
