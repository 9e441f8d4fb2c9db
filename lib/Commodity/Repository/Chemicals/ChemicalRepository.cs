using System.Data;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalRepository : IChemicalRepository
    {
        /// <summary>
        /// 最新化学品：T0 一页记录，T1 总数
        /// </summary>
        public DataSet GetNewChemicals(int skip, int take)
        {
            return DbQuery.Run("SELECT CBNumber, ProdCName, ProdEName, CAS, InputTime FROM chembook.dbo.ChemBookProduct " +
                "ORDER BY InputTime DESC, CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct",
                "@Skip", skip, "@Take", take);
        }

        public DataTable GetInquiryList()
        {
            return DbQuery.Run("SELECT TOP 10 InquiryID, CBNumber, ProductName, CAS, Quantity, Country, InputTime FROM chembook.dbo.ProductInquiry ORDER BY InputTime DESC, InquiryID DESC").Tables[0];
        }

        /// <summary>
        /// 带图片的供应商产品：T0 一页产品，T1 这些产品的包装价格，T2 总数
        /// </summary>
        public DataSet ImageProduct_Globa(int skip, int take)
        {
            return DbQuery.Run("SELECT p.ProductId, p.CBSID, p.CBNumber, p.ProdEName, p.CAS, p.Purity, p.ImgUrl FROM chembook.dbo.SupplierProduct p WHERE p.ImgUrl IS NOT NULL " +
                "ORDER BY p.ProductId DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; " +
                "SELECT k.ProductId, k.Package, k.Price, k.Currency FROM chembook.dbo.SupplierProductPackage k JOIN (SELECT p.ProductId FROM chembook.dbo.SupplierProduct p WHERE p.ImgUrl IS NOT NULL " +
                "ORDER BY p.ProductId DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY) x ON x.ProductId=k.ProductId ORDER BY k.ProductId DESC, k.Price; " +
                "SELECT COUNT(*) FROM chembook.dbo.SupplierProduct WHERE ImgUrl IS NOT NULL",
                "@Skip", skip, "@Take", take);
        }
    


        private const string Names = "p.CBNumber, p.ProdCName, p.ProdEName, p.ProdJPName, p.ProdDEName, p.ProdKRName, p.CAS";

        public DataTable GetChemical(string cbnumber)
        {
            return DbQuery.Table("SELECT p.*, (SELECT COUNT(*) FROM chembook.dbo.ChemBookSupplierProduct s WHERE s.CBNumber=p.CBNumber) AS SupplierCount FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber=@CBNumber", "@CBNumber", cbnumber);
        }

        public DataTable GetChemicalsByCas(string cas)
        {
            return DbQuery.Table("SELECT p.* FROM chembook.dbo.ChemBookProduct p WHERE p.CAS=@CAS ORDER BY p.CBNumber", "@CAS", cas);
        }

        public DataTable GetSynonyms(string cbnumber, string language)
        {
            return DbQuery.Table("SELECT SYMBOL_TEXT FROM chembook.dbo.ChemBookProductSYMBOL WHERE CBNumber=@CBNumber AND SYMBOL_TYPE=@Language ORDER BY SYMBOLID", "@CBNumber", cbnumber, "@Language", language);
        }

        public DataTable GetIntro(string cbnumber, string language)
        {
            return DbQuery.Table("SELECT Intro FROM chembook.dbo.ChemBookProduct_Intro WHERE CBNumber=@CBNumber AND Language=@Language", "@CBNumber", cbnumber, "@Language", language);
        }

        public DataTable GetProperties(string cbnumber, string symbolType)
        {
            return DbQuery.Table("SELECT PropertyCName, PropertyValue FROM chembook.dbo.ChemBookProductProperty WHERE CBNumber=@CBNumber AND SymbolType=@SymbolType ORDER BY Sort, PropertyID", "@CBNumber", cbnumber, "@SymbolType", symbolType);
        }

        public DataTable GetRelates(string cbnumber, string symbolType)
        {
            return DbQuery.Table("SELECT " + Names + " FROM chembook.dbo.ChemBookProductRelate r JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=r.RelateCBNumber WHERE r.CBNumber=@CBNumber AND r.SymbolType=@SymbolType ORDER BY r.RelateID", "@CBNumber", cbnumber, "@SymbolType", symbolType);
        }

        /// <summary>
        /// 与该化学品同一目录节点下的其他化学品
        /// </summary>
        public DataTable GetRelatedChemicalCatalog(string cbnumber)
        {
            return DbQuery.Table("SELECT DISTINCT " + Names + " FROM chembook.dbo.ChemBookProductMainClassUnicode c JOIN chembook.dbo.ChemBookProductMainClassUnicode s ON s.ParentMCID=c.ParentMCID AND s.Type=c.Type " +
                "JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=s.Compare_TEXT WHERE c.Compare_TEXT=@CBNumber AND p.CBNumber<>@CBNumber ORDER BY p.CBNumber", "@CBNumber", cbnumber);
        }

        public DataTable GetIPType(long ip)
        {
            return DbQuery.Table("SELECT Type FROM chembook.dbo.IPType WHERE StartIP<=@IP AND EndIP>=@IP", "@IP", ip.ToString());
        }

        public DataTable GetCompanyAuthenticationID(string userName)
        {
            return DbQuery.Table("SELECT CompanyAuthenticationID FROM chembook.dbo.CompanyAuthentication WHERE UserName=@UserName", "@UserName", userName);
        }

        public DataTable GetProductPrice(string cbnumber, string market)
        {
            return DbQuery.Table("SELECT c.Id, c.CBNumber, c.CAS, c.ProdName, c.Purity, c.Package, c.Price, c.UpdateTime, s.SupplierEName, s.SupplierCName FROM chembook.dbo.SupplierChemicalPrice c " +
                "JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=c.CBSID WHERE c.CBNumber=@CBNumber AND c.ShowType=@ShowType ORDER BY c.Price", "@CBNumber", cbnumber, "@ShowType", market);
        }

        public DataSet GetNFPA(string cbnumber)
        {
            return DbQuery.Run("SELECT CBNumber, Health, Flammability, Reactivity, Special FROM chembook.dbo.ChemBookProductNFPA WHERE CBNumber=@CBNumber", "@CBNumber", cbnumber);
        }

        public DataSet GetNFPADescription(string language)
        {
            return DbQuery.Run("SELECT Category, Level, Description FROM chembook.dbo.NFPADescription WHERE Language=@Language ORDER BY Category, Level", "@Language", language);
        }
}
}
