/*
 * Splits an int of OR-ed flag bits into the defined members of enum T whose bits are all set in
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.ZenmeTro.Utils
{
    /// <summary>
    /// 枚举组合值（按位）拆成枚举列表
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Zero-valued members are skipped; with A=1, B=2, C=4, the value 5 gives [A, C].
        /// </summary>
        public static List<T> GetEnumList<T>(this int value) where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<T>()
                .Where(o => Convert.ToInt32(o) != 0 && (value & Convert.ToInt32(o)) == Convert.ToInt32(o))
                .ToList();
        }
    }
}
