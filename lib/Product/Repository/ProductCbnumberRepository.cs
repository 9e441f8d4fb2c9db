/*
 * Resolves a chemical's CB number from its CAS or, when no CAS is given, from an exact match on
 * the Chinese or English name.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Product;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Product.Repository
{
    public class ProductCbnumberRepository : IProductCbnumberRepository
    {
        /// <summary>
        /// 按 CAS（或无 CAS 时按中英文名）找产品编号，找不到返回空
        /// </summary>
        public string GetCBNumber(string cas, string productName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT TOP 1 CBNumber FROM chembook.dbo.ChemBookProduct WHERE (@Cas<>'' AND CAS=@Cas) OR (@Cas='' AND (ProdCName=@Name OR ProdEName=@Name)) ORDER BY CBNumber"))
            {
                // Null inputs become "". A non-empty @Cas matches only on CAS and ignores the
                // name, and an empty @Cas matches either name column. When several rows match, the
                // lowest CBNumber wins.
                db.AddInParameter(cmd, "@Cas", DbType.String, cas ?? "");
                db.AddInParameter(cmd, "@Name", DbType.String, productName ?? "");
                // ExecuteScalar gives null when nothing matches, and that becomes "".
                object value = db.ExecuteScalar(cmd);
                return value == null ? "" : value.ToString();
            }
        }
    }
}
