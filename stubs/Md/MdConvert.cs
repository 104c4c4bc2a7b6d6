// Stand-in for the maker's Md library: the conversion helpers and the startup path PluginBLL and
// PluginCtrl call. Each converter gives the fallback when the value is missing or does not parse.
using System;
using System.Globalization;

namespace Md
{
    public static class MdConvert
    {
        public static int ToInt32(object value, int defaultValue)
        {
            if (value is int i) return i;
            return int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
        }

        public static string ToString(object value, string defaultValue)
        {
            return value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static float ToSingle(object value, float defaultValue)
        {
            return float.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : defaultValue;
        }

        public static DateTime ToDateTime(object value)
        {
            return DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result) ? result : DateTime.MinValue;
        }
    }

    public static class MdUtility
    {
        /// <summary>The program's folder, ending in a separator.</summary>
        public static string StartupPath
        {
            get { return AppContext.BaseDirectory; }
        }
    }
}
