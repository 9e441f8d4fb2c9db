using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Supplier.Management.SupplierProduct
{
    /// <summary>
    /// 供应商产品
    /// </summary>
    public class SupplierProduct
    {
        /// <summary>
        /// 产品详情: 0 图片, 1 包装, 2 产品, 3 成分
        /// </summary>
        public DataSet GetProductDetailById(string id)
        {
            return SqlQuery.Query("SELECT ImageUrl FROM chembook.dbo.SupplierProductImage WHERE ProductID=@ProductID;"
                + " SELECT Package, Price FROM chembook.dbo.SupplierProductPackage WHERE ProductID=@ProductID;"
                + " SELECT ProductID, CBSID, CBNumber, ProdEName, CAS, Purity FROM chembook.dbo.SupplierProduct WHERE ProductID=@ProductID;"
                + " SELECT ElementName, ElementValue FROM chembook.dbo.SupplierProductElement WHERE ProductID=@ProductID",
                "@ProductID", id);
        }

        /// <summary>
        /// 产品的供应商: 0 供应商信息, 1 经营模式
        /// </summary>
        public DataSet GetSupplierInfoByProductId(string id)
        {
            const string from = " FROM chembook.dbo.ChemBookSupplier s JOIN chembook.dbo.SupplierProduct p ON p.CBSID=s.CBSID WHERE p.ProductID=@ProductID";
            return SqlQuery.Query("SELECT s.CBSID, s.SupplierEName, s.SNationality, s.Tel, s.Email, s.URL" + from + "; SELECT s.BusinessModel" + from,
                "@ProductID", id);
        }

        public string GetUrlMark(string cbsid)
        {
            DataTable dt = SqlQuery.Query("SELECT UrlMark FROM chembook.dbo.ChemBookSupplier WHERE CBSID=@CBSID", "@CBSID", cbsid).Tables[0];
            return dt.Rows.Count > 0 ? Utils.Utils.GetString(dt.Rows[0]["UrlMark"]) : "";
        }

        /// <summary>
        /// 面包屑: 名称 → 地址
        /// </summary>
        public IList<KeyValuePair<string, string>> GetBreadLine(string cbNumber, string prodEName)
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Home", "/ProductIndex_EN.aspx"),
                new KeyValuePair<string, string>(prodEName, "/ProductChemicalProperties" + cbNumber + "_EN.htm")
            };
        }

        public string GetProductDetailTitle(DataTable dtProduct, DataTable dtSupplier)
        {
            return First(dtProduct, "ProdEName") + " - " + First(dtSupplier, "SupplierEName");
        }

        public string GetProductDetailMetaKeywords(DataTable dtProduct)
        {
            return First(dtProduct, "ProdEName") + "," + First(dtProduct, "CAS");
        }

        public string GetProductDetailMetaDescription(DataTable dtProduct, DataTable dtSupplier)
        {
            return First(dtSupplier, "SupplierEName") + " supplies " + First(dtProduct, "ProdEName") + " (CAS " + First(dtProduct, "CAS") + ")";
        }

        /// <summary>
        /// 同一供应商的其他产品
        /// </summary>
        public DataSet GetRecommendedProduct(string id)
        {
            return SqlQuery.Query("SELECT TOP 6 r.ProductID, r.ProdEName, r.CAS FROM chembook.dbo.SupplierProduct r JOIN chembook.dbo.SupplierProduct p ON p.CBSID=r.CBSID"
                + " WHERE p.ProductID=@ProductID AND r.ProductID<>p.ProductID ORDER BY r.ProductID", "@ProductID", id);
        }

        private static string First(DataTable dt, string column)
        {
            return dt.Rows.Count > 0 ? Utils.Utils.GetString(dt.Rows[0], column) : "";
        }
    }
}
