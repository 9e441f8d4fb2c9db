/*
 * Finds and inserts per-owner product records through SqlQuery.
 */
using System.Data;
using Com.ZenmeTro.Infrastructure.Repository;
using Com.ZenmeTro.Inquiry.Inquiry;

namespace Com.ZenmeTro.Inquiry.Repository.Inquiry
{
    public class ResourceOfProductRepository : IResourceOfProductRepository
    {
        /// <summary>
        /// 该用户已添加的同 CAS 或同名产品
        /// </summary>
        public DataTable GetResourceOfProducts(string owner, string cas, string productName)
        {
            // @Cas <> '' stops an empty CAS from matching rows stored with an empty CAS. A null
            // name becomes '' and then matches only empty names.
            return SqlQuery.Table("SELECT r.ProductName, r.Cas, r.CBNumber FROM telvalio.dbo.ResourceOfProduct r WHERE r.Owner = @Owner AND ((r.Cas = @Cas AND @Cas <> '') OR r.ProductName = @ProductName)",
                "@Owner", owner, "@Cas", cas ?? "", "@ProductName", productName ?? "");
        }

        public void AddResourceOfProduct(string owner, string productName, string cas, string cbNumber)
        {
            // InputTime comes from the database clock; a null cas or cbNumber is sent as NULL,
            // while a null productName becomes ''.
            SqlQuery.NonQuery("INSERT INTO telvalio.dbo.ResourceOfProduct (Owner, ProductName, Cas, CBNumber, InputTime) VALUES (@Owner, @ProductName, @Cas, @CBNumber, GETDATE())",
                "@Owner", owner, "@ProductName", productName ?? "", "@Cas", cas, "@CBNumber", cbNumber);
        }
    }
}
