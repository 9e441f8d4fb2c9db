/*
 * Tells whether a date falls on Monday to Friday. Only the day of the week is checked, so public
 * holidays still count as work days.
 */
using System;

namespace Com.ZenmeTro.Infrastructure
{
    /// <summary>
    /// 日期扩展
    /// </summary>
    public static class DateTimeExtend
    {
        /// <summary>
        /// 是否工作日(周一至周五)
        /// </summary>
        public static bool IsWorkDay(DateTime date)
        {
            return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;
        }
    }
}
