/*
 * One supplier content entry: int ids, a title, body text, and InputTime as a DateTime.
 */
using System;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商新闻/活动
    /// </summary>
    public class SupplierCmsViewModel
    {
        public int Id { get; set; }
        public int SupplierId { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime InputTime { get; set; }
    }
}
