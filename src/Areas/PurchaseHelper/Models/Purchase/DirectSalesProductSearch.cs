using System;
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Infrastructure.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Models.Purchase
{
    /// <summary>
    /// 直销产品：供应商信息与包装规格
    /// </summary>
    public class DirectSalesProductSearch
    {
        /// <summary>
        /// 直销供应商及产品信息
        /// </summary>
        public DataTable GetSupplyInfo(string cbnumber, string usercode)
        {
            return Query("SELECT TOP 1 SupplierName, ProductName, Cas, CBNumber FROM telvalio.dbo.DirectSalesProduct WHERE CBNumber=@CBNumber AND UserCode=@UserCode", cbnumber, usercode);
        }

        /// <summary>
        /// 直销产品的包装规格与价格
        /// </summary>
        public DataTable GetProductSpec(string cbnumber, string usercode)
        {
            return Query("SELECT d.DirectSalesProductID, d.Purity, d.Number, u.Name AS Unit, d.Price, d.Stock FROM telvalio.dbo.DirectSalesProduct d INNER JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID=d.UnitId WHERE d. CBNumber=@CBNumber AND UserCode=@UserCode ORDER BY Price", cbnumber, usercode);
        }

        /// <summary>
        /// usercode 为加密的直销商编码（与 DelegateInquiryDirectOrder 同一密钥）
        /// </summary>
        private static DataTable Query(string sql, string cbnumber, string usercode)
        {
            try
            {
                usercode = new DesEncrypt().Decrypt(usercode, "DES_KEY_PLACEHOLDER");
            }
            catch (Exception)
            {
                usercode = "";
            }
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@UserCode", DbType.String, usercode);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
