/*
 * One filter option: a stored Value, a display Text and how many results match it. CompareTo casts
 * its argument to ConditionItem and orders by Value using an ordinal, case-sensitive comparison.
 */
using System;

namespace Com.ZenmeTro.Product.Model
{
    public class ConditionItem : IComparable
    {
        public ConditionItem(string value, string text)
        {
            this.Value = value;
            this.Text = text;
        }

        public string Value { get; set; }
        public string Text { get; set; }
        public int Count { get; set; }

        public int CompareTo(object obj)
        {
            return string.Compare(this.Value, ((ConditionItem)obj).Value, StringComparison.Ordinal);
        }
    }
}
