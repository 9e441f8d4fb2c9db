using System.Web;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// 产品 属性 用于列表筛选条件
    /// </summary>
    public class Property
    {

        /// <summary>
        /// 大小：25mg/125mg
        /// 纯度：98%/99%
        /// </summary>
        public string Value { get; set; }


        /// <summary>
        /// 规格| 纯度
        /// </summary>
        public string Name { get; set; }
    }
}
