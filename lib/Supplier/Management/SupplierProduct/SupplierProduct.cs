using System;
using System.Data;

namespace Com.ZenmeTro.Supplier.Management.SupplierProduct
{
    /// <summary>
    /// 供应商产品详情
    /// </summary>
    public class SupplierProduct
    {
        public DataSet GetProductDetailById(string id)
        {
            throw new NotImplementedException();
        }

        public DataSet GetSupplierInfoByProductId(string id)
        {
            throw new NotImplementedException();
        }

        public object GetUrlMark(string cbsid)
        {
            throw new NotImplementedException();
        }

        public object GetBreadLine(string cbnumber, string prodEName)
        {
            throw new NotImplementedException();
        }

        public string GetProductDetailTitle(DataTable product, DataTable supplier)
        {
            throw new NotImplementedException();
        }

        public string GetProductDetailMetaKeywords(DataTable product)
        {
            throw new NotImplementedException();
        }

        public string GetProductDetailMetaDescription(DataTable product, DataTable supplier)
        {
            throw new NotImplementedException();
        }

        public DataSet GetRecommendedProduct(string id)
        {
            throw new NotImplementedException();
        }
    }
}
