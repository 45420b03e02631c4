// Stand-in for the Unity engine: number formatting shared by the math types' ToString.
using System.Globalization;

namespace UnityEngine
{
    internal static class MathFormat
    {
        // Invariant culture, and no "-" on values that print as zero (Unity prints "0.0", not "-0.0").
        public static string F(float value, string format)
        {
            string s = value.ToString(format, CultureInfo.InvariantCulture);
            if (s.Length > 1 && s[0] == '-' && s.IndexOfAny("123456789".ToCharArray()) < 0 && !float.IsInfinity(value))
                s = s.Substring(1);
            return s;
        }
    }
}
