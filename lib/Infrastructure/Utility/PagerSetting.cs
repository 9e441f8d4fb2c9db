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

        /// <summary>
        /// 总记录数；设置时同时算出总页数
        /// </summary>
        public int RecordCount
        {
            get { return this._recordCount; }
            set
            {
                this._recordCount = value;
                this.Pages = this.PageSize > 0 ? (value + this.PageSize - 1) / this.PageSize : 0;
            }
        }

        private int _recordCount;

        public int Pages { get; set; }

        /// <summary>
        /// 跳过的记录数（页码从1开始，小于1按第1页）
        /// </summary>
        public int Skip
        {
            get { return (this.Page < 1 ? 0 : this.Page - 1) * this.PageSize; }
        }
    }
}
