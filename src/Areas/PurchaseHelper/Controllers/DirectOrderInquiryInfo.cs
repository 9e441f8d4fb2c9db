/*
 * Carries one direct-order inquiry as a JSON object, where each property binds to the key named in
 * its JsonProperty attribute rather than to its C# name. The requested quantities and units sit in
 * a nested list of DirectOrderItemOfDelegateInquiry under the key "required".
 */
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    /// <summary>
    /// With Newtonsoft.Json, any key missing from the incoming JSON leaves its property at the
    /// default: null for strings and the item list, 0 for the integers and floats, and false for
    /// PublicContract.
    /// </summary>
    [JsonObject]
    public class DirectOrderInquiryInfo
    {
        /// <summary>
        /// 品名/英文名/cas
        /// </summary>
        [JsonProperty("productName")]
        public string ProductName
        {
            get;
            set;
        }
        /// <summary>
        /// CAS号
        /// </summary>
        [JsonProperty("cas")]
        public string Cas
        {
            get;
            set;
        }
        /// <summary>
        /// 询盘人所在地
        /// </summary>
        [JsonProperty("cityId")]
        public int CityId
        {
            get;
            set;
        }

        /// <summary>
        /// 是否公开合同
        /// </summary>
        [JsonProperty("publicContract")]
        public bool PublicContract
        {
            get;
            set;
        }

        /// <summary>
        /// 发票类型
        /// </summary>
        [JsonProperty("invoiceType")]
        public int InvoiceTypeID
        {
            // The wire key is invoiceType, not invoiceTypeID, so renaming the attribute changes
            // the JSON format while renaming the property does not.
            get;
            set;
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string Remark
        {
            get;
            set;
        }

        /// <summary>
        /// 来源
        /// </summary>
        [JsonProperty("uisource")]
        public string Source
        {
            // Bound to the key uisource; the separate SourceType property below uses the key
            // sourcetype.
            get;
            set;
        }

        [JsonProperty("required")]
        public IList<DirectOrderItemOfDelegateInquiry> Items
        {
            // The item list is read from the key "required"; if that key is missing or null, Items
            // stays null, so code that reads it must handle null.
            get;
            set;
        }

        /// <summary>
        /// 客户编码
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            get;
            set;
        }
        /// <summary>
        /// 目录价采购数量
        /// </summary>
        [JsonProperty("qty")]
        public int Qty
        {
            get;
            set;
        }
        /// <summary>
        /// 目录价
        /// </summary>
        [JsonProperty("price")]
        public string Price
        {
            // Price is held as text, so any numeric parsing has to happen outside this class.
            get;
            set;
        }
        /// <summary>
        /// 目录价采购来源
        /// </summary>
        [JsonProperty("sourcetype")]
        public int SourceType
        {
            get;
            set;
        }
        /// <summary>
        /// 保证金
        /// </summary>
        [JsonProperty("deposit")]
        public float Deposit
        {
            // Stored as a single-precision float, which keeps only about seven significant digits.
            get;
            set;
        }
        /// <summary>
        /// 供应中心供应商编号
        /// </summary>
        [JsonProperty("originalid")]
        public string OriginalId
        {
            get;
            set;
        }
        /// <summary>
        /// 纯度
        /// </summary>
        [JsonProperty("purity")]
        public string Purity
        {
            get;
            set;
        }
        /// <summary>
        /// 产品品牌ID
        /// </summary>
        [JsonProperty("brandid")]
        public string BrandID
        {
            get;
            set;
        }
        /// <summary>
        /// 包装规格ID
        /// </summary>
        [JsonProperty("brandproductpackageid")]
        public string BrandProductPackageId
        {
            get;
            set;
        }
    }
}
