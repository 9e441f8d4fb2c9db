using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Com.ZenmeTro.M.Model.SupplierProduct
{
    /// <summary>
    /// 包装排序：按单位（mg,g,kg / ml,l）换算后的数量
    /// </summary>
    public class PackAgeComparer : IComparer<ConditionItem>
    {
        public int Compare(ConditionItem x, ConditionItem y)
        {
            int c = Amount(x.Value).CompareTo(Amount(y.Value));
            return c != 0 ? c : string.Compare(x.Value, y.Value);
        }

        private static double Amount(string package)
        {
            Match m = Regex.Match(package ?? "", @"^\s*([0-9.]+)\s*([a-zA-Z]*)");
            double n;
            if (!m.Success || !double.TryParse(m.Groups[1].Value, out n)) return double.MaxValue;
            switch (m.Groups[2].Value.ToLower())
            {
                case "mg": return n / 1000;
                case "kg": return n * 1000;
                case "t": return n * 1000000;
                case "ul": return n / 1000;
                case "l": return n * 1000;
                default: return n;
            }
        }
    }
}
