/*
 * Plain data holder for a supplier's name, site link, contact details, nationality and ranking
 * value, with settable properties and no behaviour.
 */
using System.Web;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    public class SupplierFromProductEntity
    {
        /// <summary>供应商名称</summary>
        public string SupplierName { get; set; }
        /// <summary>供应商链接，用于电话统计记录</summary>
        public string SupplierSite { get; set; }
        /// <summary>电话</summary>
        public string Tel { get; set; }
        /// <summary>传真</summary>
        public string Fax { get; set; }
        /// <summary>邮件</summary>
        public string Email { get; set; }
        /// <summary>国籍</summary>
        public string Nationality { get; set; }
        public string CBSID { get; set; }
        public string ProdCount { get; set; }
        /// <summary>国籍简写</summary>
        public string ECEI { get; set; }
        /// <summary>
        /// 供应商排序
        /// 暂时采用统计值
        /// 1.订单数 ---1为内部信内单首选 
        /// 2.商情数 --- 2为外部首选
        /// 3.其他有价供 --- 3为外部次选  4---最次选
        /// </summary>
        public int HWOrderValue { get; set; }

        /// <summary>
        /// The parameterless constructor leaves every string property null and HWOrderValue at zero
        /// until set.
        /// </summary>
        public SupplierFromProductEntity() { }
    }
}
