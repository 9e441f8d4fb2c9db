namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 分页设置
    /// </summary>
    public class PagerSetting
    {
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

        public int Pages { get; set; }

        public int Total { get; set; }

        /// <summary>
        /// 跳过的记录数（页码从1开始，小于1按第1页）
        /// </summary>
        public int Skip
        {
            get { return (this.Page < 1 ? 0 : this.Page - 1) * this.PageSize; }
        }

        /// <summary>
        /// 由总记录数算出总页数
        /// </summary>
        public void SetPages(int total)
        {
            this.Total = total;
            this.Pages = this.PageSize > 0 ? (total + this.PageSize - 1) / this.PageSize : 0;
        }
    }
}
