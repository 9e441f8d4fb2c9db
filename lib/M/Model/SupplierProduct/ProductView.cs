using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.M.Model.SupplierProduct
{
    /// <summary>
    /// 列表中的一个产品（供应商报价）
    /// </summary>
    public class ProductView
    {
        public ProductView()
        {
            this.PackAges = new List<PackAge>();
            this.Supplier = new ProductSupplier();
            this.Brand = new ProductBrand();
        }

        public int Id { get; set; }
        public int ChemBookProductOfSourceType { get; set; }
        public string SupplyNumber { get; set; }
        public DateTime? EffectiveDate { get; set; }
        public string Name { get; set; }
        public string PicPath { get; set; }
        public ProductBrand Brand { get; set; }
        public int BrandProductPackageID { get; set; }
        public string CBNumber { get; set; }
        public string CBSID { get; set; }
        public string GMPId { get; set; }
        public string ChinsesName { get; set; }
        public string Content { get; set; }
        public string EnglishName { get; set; }
        public string Title { get; set; }
        public string Cas { get; set; }
        public bool GlodProduct { get; set; }
        public bool IsGMP { get; set; }
        public bool IsGold { get; set; }
        public bool IsShowProductDetail { get; set; }
        public bool IsShowProductImg { get; set; }
        public IEnumerable<PackAge> PackAges { get; set; }
        public int ProductId { get; set; }
        public string ProductImg { get; set; }
        public string RedirectUrl { get; set; }
        public bool SpotGoods { get; set; }
        public DateTime? StockDate { get; set; }
        public int Stocks { get; set; }
        public ProductSupplier Supplier { get; set; }
        public bool TopProduct { get; set; }
        public DateTime? Update { get; set; }
        public bool Preferred { get; set; }
        public bool IsGoodProduct { get; set; }
        public bool BrandPromotion { get; set; }
        public bool ProductThroughTrain { get; set; }
        public DateTime? EsOfflineDateOfSpotThroughTrain { get; set; }
        public DateTime? EsOfflineDateOfLargeProductGoods { get; set; }
        public int SpotThroughTrainDays { get; set; }
        public bool IsCurrentStock { get; set; }
        public int StockReadType { get; set; }
        public bool LargeGoods { get; set; }
        public int LargeDays { get; set; }
        public string EnterpriseExhibitionBoothID { get; set; }
        public string EnterpriseExhibitionBoothName { get; set; }
        public string Country { get; set; }
        public string Remark { get; set; }
    }
}
