/*
 * Holds the site's shared string constants: the host read from configuration, the page URLs built
 * from that host, and the names of route and error data fields that the front end and back end
 * must agree on.
 */
using System.Configuration;

namespace Com.ZenmeTro.M.WebStore
{
    public class ConstStringCollection
    {
        #region m站域名
       public static readonly string STRING_MAIN_DOMAIN = ConfigurationManager.AppSettings["MainDomain"];
        public static readonly string STRING_PAGEURL_ROOT = "http://" + STRING_MAIN_DOMAIN + "/"; 
        #endregion
        #region URL公用参数名
        #region 页面路由参数
        /// <summary>
        /// m站URL路由基础参数数据储存字段 切记：前后台必须保持一致
        /// </summary>
        public static readonly string STRING_NAMED_ROUTE_DATA = "route_data";
        /// <summary>
        /// 储存哪一个页面.vue
        /// </summary>
        public static readonly string STRING_NAMED_ROUTE_TO = "route_to";
        /// <summary>
        /// m站URL路由页面标题储存字段
        /// </summary>
        public static readonly string STRING_NAMED_ROUTE_TITLE = "route_title";
        #endregion
        #region 系统页面路由URL
        /// <summary>
        /// 系统页面路由URL
        /// </summary>
        public static readonly string STRING_PAGEURL_SYSHANDLE = STRING_PAGEURL_ROOT + "Common/system_handle/";
        #endregion
        #endregion
        #region 错误页面路由URL
        /// <summary>
        /// 错误路由页数据存储字段
        /// </summary>
        public static readonly string STRING_NAMED_ERROR = "error";
        /// <summary>
        /// 页面标题字段
        /// </summary>
        public static readonly string STRING_NAMED_TITLE = "title";
        #endregion
        #region 错误页面路由URL
        /// <summary>
        /// 错误页面路由URL
        /// </summary>
        public static readonly string STRING_PAGEURL_ERROR = STRING_PAGEURL_ROOT + "Error/Index";
        #endregion
    }
}
