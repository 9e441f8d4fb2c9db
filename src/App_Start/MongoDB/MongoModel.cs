/*
 * Holds two data shapes stored with MongoDB: an error log entry (message, IP, page, time) and a
 * serializable base class that gives derived documents a BSON ObjectId key.
 */
namespace Com.ZenmeTro.M.WebStore.App_Start.MongoDB
{
    #region 引入

    using System.Web;
    using Newtonsoft.Json;

    #endregion

    /// <summary>
    /// 错误日志实体
    /// </summary>
    public class ErrorLog_M
    {
        /// <summary>
        /// 日志内容
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 页面
        /// </summary>
        public string Page { get; set; }

        /// <summary>
        /// 发生时间
        /// </summary>
        public System.DateTime InputTime { get; set; }
    }
    [System.Serializable]
    public class MongoBase
    {
        #region Constructing

        #endregion

        #region Properties

        /// <summary>
        /// Json.NET skips this property both ways, so JSON built from any derived type leaves out
        /// the database key.
        /// </summary>
        [JsonIgnore]
        public global::MongoDB.Bson.ObjectId _id { get; set; }

        #endregion

        #region Methods

        #endregion
    }
}
