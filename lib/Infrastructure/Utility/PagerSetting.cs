/*
 * Holds paging input and totals; Skip and Pages are derived from Page, PageSize and Total.
 */
namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 分页设置
    /// </summary>
    public class PagerSetting
    {
        /// <summary>
        /// Uses 20 rows per page.
        /// </summary>
        public PagerSetting(int page) : this(page, 20)
        {
        }

        public PagerSetting(int page, int pageSize)
        {
            this.Page = page;
            this.PageSize = pageSize;
        }

        public int Page { get; set; }

        public int PageSize { get; set; }

        /// <summary>
        /// 总记录数, 由查询填入
        /// </summary>
        public int Total { get; set; }

        private int? _pages;

        /// <summary>
        /// 总页数; 未设置时由总记录数算出
        /// </summary>
        public int Pages
        {
            // Ceiling division: Total 45 with PageSize 20 gives (45+19)/20 = 3, and a non-positive
            // PageSize gives 0. Once Pages has been assigned, that value wins over Total,
            // including after SetPages.
            get { return this._pages ?? (PageSize > 0 ? (Total + PageSize - 1) / PageSize : 0); }
            set { this._pages = value; }
        }

        /// <summary>
        /// 本页之前的记录数 (页码从1开始)
        /// </summary>
        public int Skip
        {
            // A Page below 1 counts as 1: Page 3 with PageSize 20 skips 40, and Page 0 skips 0.
            get { return (System.Math.Max(Page, 1) - 1) * PageSize; }
        }

        /// <summary>
        /// 按总记录数设置总页数
        /// </summary>
        public void SetPages(int total)
        {
            this.Total = total;
        }
    }
}
