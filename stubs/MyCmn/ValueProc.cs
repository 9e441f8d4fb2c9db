// Stands in for ValueProc of the outside common library MyCmn (value conversions the controllers call).
using System;

namespace MyCmn
{
    public static class ValueProc
    {
        public static int AsInt(object value, int defaultValue)
        {
            int result;
            return value != null && value != DBNull.Value && int.TryParse(value.ToString(), out result) ? result : defaultValue;
        }

        public static string AsString(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }
    }
}
