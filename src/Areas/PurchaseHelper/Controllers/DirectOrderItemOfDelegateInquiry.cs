/*
 * Holds one requested quantity and its unit code for the item list of DirectOrderInquiryInfo,
 * bound to the JSON keys number and unit.
 */
using Newtonsoft.Json;
using System.Web;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    [JsonObject]
    public class DirectOrderItemOfDelegateInquiry
    {
        /// <summary>
        /// 采购数量
        /// </summary>
        [JsonProperty("number")]
        public float Number
        {
            get;
            set;
        }
        /// <summary>
        /// 采购单位
        /// </summary>
        [JsonProperty("unit")]
        public int Unit
        {
            // Stays 0 when the unit key is missing from the JSON.
            get;
            set;
        }
    }
}
