/*
 * Reads chemical, supplier, free-supply, price and safety data from the chembook database, plus
 * the telvalio province table, using SELECT statements only, and returns raw DataTables or
 * DataSets. Paged listings send one batch, so Tables[0] is the requested page and the last table
 * is the total row count. Constant SQL fragments are joined with each method's filter: the
 * language-dependent name column, the free-supply select and a product name column list. Calls go
 * through the SqlQuery helper with name/value pairs, the local Query and Scalar helpers with
 * name/type/value triples, or a Database command built inline. No state is kept between calls.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalRepository : IChemicalRepository
    {

        /// <summary>
        /// 按语言取产品名: 中文 ProdCName, 日文 ProdJPName, 其他 ProdEName
        /// </summary>
        private const string NameColumn = "CASE @Language WHEN 'zh-cn' THEN p.ProdCName WHEN 'ja-jp' THEN COALESCE(p.ProdJPName, p.ProdEName) ELSE p.ProdEName END AS Name";

        public DataSet GetNewChemicals(string language, int skip, int take)
        {
            // CBNumber breaks ties between equal InputTime values, so rows keep a fixed order from
            // page to page. With skip 20 and take 10, rows 21–30 are returned. SQL Server rejects
            // a negative OFFSET and a FETCH count below 1.
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.InputTime FROM chembook.dbo.ChemBookProduct p ORDER BY p.InputTime DESC, p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct p",
                "@Language", language, "@Skip", skip, "@Take", take);
        }

        public DataSet GetGeneralChemicals(string language, int skip, int take)
        {
            // The count statement repeats the IsGeneral filter, so Tables[1] counts exactly the
            // rows being paged in Tables[0].
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF FROM chembook.dbo.ChemBookProduct p WHERE p.IsGeneral=1 ORDER BY p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct p WHERE p.IsGeneral=1",
                "@Language", language, "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// CAS索引下的产品: CAS号以索引前缀开头
        /// </summary>
        public DataSet GetChemicalsByCasIndex(int indexId, string language, int skip, int take)
        {
            // The join condition ties each product to the one CasIndex row of type 'C' with this
            // IndexID, keeping products whose CAS starts with that row's prefix. If no such index
            // row exists, both the page and the count come back empty or zero.
            const string from = " FROM chembook.dbo.ChemBookProduct p JOIN chembook.dbo.CasIndex i ON i.IndexID=@IndexID AND i.Type='C' AND p.CAS LIKE CONCAT(i.Prefix, '%')";
            // The page and the count share the same from text, so the total always matches the
            // filter that was paged.
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF" + from + " ORDER BY p.CAS, p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*)" + from,
                "@IndexID", indexId, "@Language", language, "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// 供应商的产品
        /// </summary>
        public DataSet GetChemicalsBySupplier(int supplierId, string language, int skip, int take)
        {
            // The IN subquery lists each product once, even when the supplier has several
            // ChemBookSupplierProduct rows for the same CBNumber; a join would repeat it.
            const string from = " FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber IN (SELECT s.CBNumber FROM chembook.dbo.ChemBookSupplierProduct s WHERE s.CBSID=@CBSID)";
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF" + from + " ORDER BY p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*)" + from,
                "@CBSID", supplierId, "@Language", language, "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// 供应商索引下的供应商: 英文名以索引前缀开头
        /// </summary>
        public DataSet GetProductSuppliers(int indexId, int skip, int take)
        {
            const string from = " FROM chembook.dbo.ChemBookSupplier s JOIN chembook.dbo.CasIndex i ON i.IndexID=@IndexID AND i.Type='S' AND s.SupplierEName LIKE CONCAT(i.Prefix, '%')";
            // Supplier rows carry no language choice, so @Language is not passed here. Ordering by
            // SupplierEName alone leaves ties between equal names without a fixed order.
            return SqlQuery.Query("SELECT s.*" + from + " ORDER BY s.SupplierEName OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*)" + from,
                "@IndexID", indexId, "@Skip", skip, "@Take", take);
        }

        public DataTable GetSupplier(int supplierId)
        {
            // This returns an empty table, not null, when the CBSID is unknown.
            return SqlQuery.Query("SELECT s.* FROM chembook.dbo.ChemBookSupplier s WHERE s.CBSID=@CBSID", "@CBSID", supplierId).Tables[0];
        }

        public string GetReWriteUrl(string id)
        {
            DataTable dt = SqlQuery.Query("SELECT Url FROM chembook.dbo.ReWriteUrl WHERE ID=@ID", "@ID", id).Tables[0];
            // This returns null when no row matches the ID. A stored NULL Url becomes an empty
            // string through ToString.
            return dt.Rows.Count > 0 ? dt.Rows[0]["Url"].ToString() : null;
        }

        /// <summary>
        /// 供应商免费发布的产品（ChemicalSupply），地区为供应商所在省份
        /// </summary>
        private const string FreeProductSql = "SELECT c.Id, c.CBNumber, c.ProductName, c.Cas, c.CBSID, COALESCE(NULLIF(s.SupplierCName, ''), s.SupplierEName) AS SupplierName, p.province AS Area, c.InputTime FROM chembook.dbo.ChemicalSupply c JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = c.CBSID LEFT JOIN telvalio.dbo.Province p ON p.provId = s.ProviceId";

        /// <summary>
        /// The array must hold triples of name, DbType and value, so its length must be a multiple
        /// of three. Any other length makes nameTypeValues[i + 1] or [i + 2] run past the end. A
        /// name that is not a string, or a type that is not a boxed DbType, fails the cast.
        /// </summary>
        private static DataSet Query(string sql, params object[] nameTypeValues)
        {
            // A Database is created from the default configuration on every call; nothing is
            // cached in this class.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                for (int i = 0; i < nameTypeValues.Length; i += 3)
                {
                    db.AddInParameter(cmd, (string)nameTypeValues[i], (DbType)nameTypeValues[i + 1], nameTypeValues[i + 2]);
                }
                return db.ExecuteDataSet(cmd);
            }
        }

        private static object Scalar(string sql, params object[] nameTypeValues)
        {
            DataTable dt = Query(sql, nameTypeValues).Tables[0];
            // This returns null only when there is no row. A row whose first column is NULL yields
            // DBNull.Value instead.
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }

        public DataTable GetChemical(string cbnumber)
        {
            // SupplierCount is computed per product row by the correlated subquery, so it is 0 for
            // a product with no supplier links.
            return SqlQuery.Query("SELECT p.*, (SELECT COUNT(*) FROM chembook.dbo.ChemBookSupplierProduct s WHERE s.CBNumber=p.CBNumber) AS SupplierCount FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber=@CBNumber", "@CBNumber", cbnumber).Tables[0];
        }

        /// <summary>
        /// 带图片的供应商产品，及其包装价格
        /// </summary>
        public DataSet GetImageProduct(string cbnumber)
        {
            // Tables[0] lists products and Tables[1] their packages, both for the same CBNumber.
            // Callers pair them by ProductId. Packages are sorted by price within each product.
            // The one @CBNumber parameter serves both statements.
            return Query("SELECT p.ProductId, p.CBSID, s.SupplierEName, p.ProdEName, p.CAS, p.Purity, p.ImgUrl FROM chembook.dbo.SupplierProduct p JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = p.CBSID WHERE p.CBNumber = @CBNumber ORDER BY p.ProductId; "
                + "SELECT k.ProductId, k.Package, k.Price, k.Currency FROM chembook.dbo.SupplierProductPackage k JOIN chembook.dbo.SupplierProduct p ON p.ProductId = k.ProductId WHERE p.CBNumber = @CBNumber ORDER BY k.ProductId, k.Price", "@CBNumber", DbType.String, cbnumber);
        }

        public object GetProductDescription(string cbnumber, string language)
        {
            // Unlike GetIntro, this returns only the first Intro value, or null when no row exists
            // for the number and language.
            return Scalar("SELECT Intro FROM chembook.dbo.ChemBookProduct_Intro WHERE CBNumber = @CBNumber AND Language = @Language", "@CBNumber", DbType.String, cbnumber, "@Language", DbType.String, language);
        }

        public DataTable GetSynonyms(string cbnumber, string language)
        {
            // The language value is matched against SYMBOL_TYPE; SYMBOLID keeps synonyms in stored
            // order.
            return Query("SELECT SYMBOL_TEXT FROM chembook.dbo.ChemBookProductSYMBOL WHERE CBNumber = @CBNumber AND SYMBOL_TYPE = @Language ORDER BY SYMBOLID", "@CBNumber", DbType.String, cbnumber, "@Language", DbType.String, language).Tables[0];
        }

        public object GetIPType(long ip)
        {
            // BETWEEN includes both ends, so with StartIP 100 and EndIP 200, ip 200 matches. When
            // no range contains the value, Scalar returns null.
            return Scalar("SELECT TOP 1 Type FROM chembook.dbo.IPType WHERE @IP BETWEEN StartIP AND EndIP", "@IP", DbType.Int64, ip);
        }

        public object GetCompanyAuthenticationID(string userName)
        {
            // This returns null when the user name has no authentication row.
            return Scalar("SELECT CompanyAuthenticationID FROM chembook.dbo.CompanyAuthentication WHERE UserName = @UserName", "@UserName", DbType.String, userName);
        }

        /// <summary>
        /// 某产品在各省份的免费产品数
        /// </summary>
        public DataTable GetAreaFreeProductCount(string cbnumber)
        {
            // The inner join to Province drops free products whose supplier has no matching
            // province. The PCount values can therefore sum to less than the total from
            // GetFreeProduct, whose LEFT JOIN keeps them.
            return Query("SELECT p.provId AS ProvId, p.province AS PCName, p.province_EN AS PEName, COUNT(*) AS PCount FROM chembook.dbo.ChemicalSupply c JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = c.CBSID JOIN telvalio.dbo.Province p ON p.provId = s.ProviceId WHERE c.CBNumber = @CBNumber GROUP BY p.provId, p.province, p.province_EN ORDER BY p.provId", "@CBNumber", DbType.String, cbnumber).Tables[0];
        }

        /// <summary>
        /// 某产品的免费产品（一页）及总数；areaId 0 为全部地区
        /// </summary>
        public DataSet GetFreeProduct(string cbnumber, int skip, int take, int areaId)
        {
            // When @AreaId is 0, the OR is true for every row, so the area filter is skipped. With
            // areaId 5, only suppliers with ProviceId 5 remain. The same text filters both
            // statements.
            const string where = " WHERE c.CBNumber = @CBNumber AND (@AreaId = 0 OR s.ProviceId = @AreaId)";
            // The count joins only ChemBookSupplier, which the filter needs for s.ProviceId.
            // Without the Province join it keeps the rows the page's LEFT JOIN keeps. Id DESC
            // orders rows with equal InputTime.
            return Query(FreeProductSql + where + " ORDER BY c.InputTime DESC, c.Id DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; "
                + "SELECT COUNT(*) AS Total FROM chembook.dbo.ChemicalSupply c JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID = c.CBSID" + where,
                "@CBNumber", DbType.String, cbnumber, "@AreaId", DbType.Int32, areaId, "@Skip", DbType.Int32, skip, "@Take", DbType.Int32, take);
        }

        public DataTable GetRelatedProduct(string cbnumber)
        {
            // The relation type is fixed to 'C' here; GetRelates takes it as a parameter.
            return Query("SELECT c.CBNumber, c.ProdCName, c.ProdEName, c.ProdJPName, c.CAS, c.MF FROM chembook.dbo.ChemBookProductRelate r JOIN chembook.dbo.ChemBookProduct c ON c.CBNumber = r.RelateCBNumber WHERE r.CBNumber = @CBNumber AND r.SymbolType = 'C' ORDER BY r.RelateID", "@CBNumber", DbType.String, cbnumber).Tables[0];
        }

        /// <summary>
        /// 该产品最新发布的10条免费产品
        /// </summary>
        public DataTable GetSupplierLatestrelease(string cbnumber)
        {
            // OFFSET 0 with FETCH NEXT 10 caps the result at the ten newest supply rows for this
            // product.
            return Query(FreeProductSql + " WHERE c.CBNumber = @CBNumber ORDER BY c.InputTime DESC, c.Id DESC OFFSET 0 ROWS FETCH NEXT 10 ROWS ONLY", "@CBNumber", DbType.String, cbnumber).Tables[0];
        }

        public DataTable GetCompanyInformation(int cbsid)
        {
            return Query("SELECT CBSID, SupplierCName, SupplierEName, Tel, Fax, Email, URL, Summary FROM chembook.dbo.ChemBookSupplier WHERE CBSID = @CBSID", "@CBSID", DbType.Int32, cbsid).Tables[0];
        }

        public DataTable GetEnterprisePhysicalExamination(int cbsid)
        {
            return Query("SELECT RegisteredCapital, LicenseState, Score, CheckTime FROM chembook.dbo.EnterprisePhysicalExamination WHERE CBSID = @CBSID", "@CBSID", DbType.Int32, cbsid).Tables[0];
        }

        public DataSet GetFreeProductBySupplyNumber(int cbsid, int skip, int take)
        {
            // The count reads ChemicalSupply by CBSID alone, while the page also inner-joins
            // ChemBookSupplier through FreeProductSql.
            return Query(FreeProductSql + " WHERE c.CBSID = @CBSID ORDER BY c.InputTime DESC, c.Id DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; "
                + "SELECT COUNT(*) AS Total FROM chembook.dbo.ChemicalSupply c WHERE c.CBSID = @CBSID", "@CBSID", DbType.Int32, cbsid, "@Skip", DbType.Int32, skip, "@Take", DbType.Int32, take);
        }

        /// <summary>
        /// 访问IP不在禁止列表中
        /// </summary>
        public bool VerifyIP(string ip)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM chembook.dbo.ForbiddenIP WHERE IP=@IP"))
            {
                // A null ip is sent as an empty string, so the query still runs.
                db.AddInParameter(cmd, "@IP", DbType.String, ip ?? "");
                // COUNT(*) always returns one value. The method is true only when that count is 0,
                // meaning the IP string is not in ForbiddenIP.
                return db.ExecuteScalar(cmd).ToString() == "0";
            }
        }

        /// <summary>
        /// 关键词精确是CB号或CAS号的化学品：ChemicalId
        /// </summary>
        public DataTable GetPrecisionChemicalForSearch(string keyWord)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT CBNumber AS ChemicalId FROM chembook.dbo.ChemBookProduct WHERE CBNumber=@K OR CAS=@K ORDER BY CBNumber"))
            {
                // The trimmed keyword is compared with both CBNumber and CAS, so one input finds a
                // product by either. A null keyWord throws on Trim before any query runs.
                db.AddInParameter(cmd, "@K", DbType.String, keyWord.Trim());
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 化学品资源统计：国内/国外供应商数、MSDS数、直销商品数、是否危险品
        /// </summary>
        public DataTable TotalChemicalResources(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The statement yields exactly one row of five counts. Domestic means SNationality
            // equals 'China'. The foreign count wraps SNationality in COALESCE so that NULL
            // nationalities count as foreign; a bare NULL <> 'China' would match nothing.
            // IsInDangerCatalog is a count, and a non-zero value means the product is flagged.
            using (DbCommand cmd = db.GetSqlStringCommand(
                "SELECT (SELECT COUNT(*) FROM chembook.dbo.ChemBookSupplierProduct sp JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=sp.CBSID WHERE sp.CBNumber=@CB AND s.SNationality='China') AS GNSPCount, " +
                "(SELECT COUNT(*) FROM chembook.dbo.ChemBookSupplierProduct sp JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=sp.CBSID WHERE sp.CBNumber=@CB AND COALESCE(s.SNationality, '')<>'China') AS GWSPCount, " +
                "(SELECT COUNT(*) FROM chembook.dbo.ChemBookMSDS WHERE CBNumber=@CB) AS MSDSCount, " +
                "(SELECT COUNT(*) FROM chembook.dbo.BrandProductPackage WHERE CBNumber=@CB) AS ReagentMallCount, " +
                "(SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct WHERE CBNumber=@CB AND ISGovermentforbidProduct='1') AS IsInDangerCatalog"))
            {
                db.AddInParameter(cmd, "@CB", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }


        public DataTable GetInquiryList()
        {
            // The ten newest inquiries are returned; InquiryID orders those that share an
            // InputTime.
            return SqlQuery.Query("SELECT TOP 10 InquiryID, CBNumber, ProductName, CAS, Quantity, Country, InputTime FROM chembook.dbo.ProductInquiry ORDER BY InputTime DESC, InquiryID DESC").Tables[0];
        }

        /// <summary>
        /// 带图片的供应商产品：T0 一页产品，T1 这些产品的包装价格，T2 总数
        /// </summary>
        public DataSet ImageProduct_Globa(int skip, int take)
        {
            // Tables[1] repeats the page's exact filter, order and OFFSET/FETCH in a derived
            // table, so it holds packages only for the products on the Tables[0] page. Both
            // statements share @Skip and @Take. Tables[2] counts all products that have an image.
            return SqlQuery.Query("SELECT p.ProductId, p.CBSID, p.CBNumber, p.ProdEName, p.CAS, p.Purity, p.ImgUrl FROM chembook.dbo.SupplierProduct p WHERE p.ImgUrl IS NOT NULL " +
                "ORDER BY p.ProductId DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; " +
                "SELECT k.ProductId, k.Package, k.Price, k.Currency FROM chembook.dbo.SupplierProductPackage k JOIN (SELECT p.ProductId FROM chembook.dbo.SupplierProduct p WHERE p.ImgUrl IS NOT NULL " +
                "ORDER BY p.ProductId DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY) x ON x.ProductId=k.ProductId ORDER BY k.ProductId DESC, k.Price; " +
                "SELECT COUNT(*) FROM chembook.dbo.SupplierProduct WHERE ImgUrl IS NOT NULL",
                "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// This column list is shared by GetRelates and GetRelatedChemicalCatalog, so both return
        /// the same name columns.
        /// </summary>
        private const string Names = "p.CBNumber, p.ProdCName, p.ProdEName, p.ProdJPName, p.ProdDEName, p.ProdKRName, p.CAS";

        public DataTable GetChemicalsByCas(string cas)
        {
            // Several CBNumbers can share one CAS, so this can return many rows, sorted by
            // CBNumber.
            return SqlQuery.Query("SELECT p.* FROM chembook.dbo.ChemBookProduct p WHERE p.CAS=@CAS ORDER BY p.CBNumber", "@CAS", cas).Tables[0];
        }

        public DataTable GetIntro(string cbnumber, string language)
        {
            return SqlQuery.Query("SELECT Intro FROM chembook.dbo.ChemBookProduct_Intro WHERE CBNumber=@CBNumber AND Language=@Language", "@CBNumber", cbnumber, "@Language", language).Tables[0];
        }

        public DataTable GetProperties(string cbnumber, string symbolType)
        {
            // Properties are ordered by Sort, with PropertyID breaking ties.
            return SqlQuery.Query("SELECT PropertyCName, PropertyValue FROM chembook.dbo.ChemBookProductProperty WHERE CBNumber=@CBNumber AND SymbolType=@SymbolType ORDER BY Sort, PropertyID", "@CBNumber", cbnumber, "@SymbolType", symbolType).Tables[0];
        }

        public DataTable GetRelates(string cbnumber, string symbolType)
        {
            return SqlQuery.Query("SELECT " + Names + " FROM chembook.dbo.ChemBookProductRelate r JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=r.RelateCBNumber WHERE r.CBNumber=@CBNumber AND r.SymbolType=@SymbolType ORDER BY r.RelateID", "@CBNumber", cbnumber, "@SymbolType", symbolType).Tables[0];
        }

        /// <summary>
        /// 与该化学品同一目录节点下的其他化学品
        /// </summary>
        public DataTable GetRelatedChemicalCatalog(string cbnumber)
        {
            // The self-join finds class entries that share a ParentMCID and Type with any entry of
            // this product. The match on Compare_TEXT equal to p.CBNumber turns them back into
            // products. The product itself is excluded, and DISTINCT removes siblings reached
            // through more than one shared node.
            return SqlQuery.Query("SELECT DISTINCT " + Names + " FROM chembook.dbo.ChemBookProductMainClassUnicode c JOIN chembook.dbo.ChemBookProductMainClassUnicode s ON s.ParentMCID=c.ParentMCID AND s.Type=c.Type " +
                "JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=s.Compare_TEXT WHERE c.Compare_TEXT=@CBNumber AND p.CBNumber<>@CBNumber ORDER BY p.CBNumber", "@CBNumber", cbnumber).Tables[0];
        }

        public DataTable GetProductPrice(string cbnumber, string market)
        {
            // The market value filters ShowType, and rows come back cheapest first.
            return SqlQuery.Query("SELECT c.Id, c.CBNumber, c.CAS, c.ProdName, c.Purity, c.Package, c.Price, c.UpdateTime, s.SupplierEName, s.SupplierCName FROM chembook.dbo.SupplierChemicalPrice c " +
                "JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=c.CBSID WHERE c.CBNumber=@CBNumber AND c.ShowType=@ShowType ORDER BY c.Price", "@CBNumber", cbnumber, "@ShowType", market).Tables[0];
        }

        public DataSet GetNFPA(string cbnumber)
        {
            return SqlQuery.Query("SELECT CBNumber, Health, Flammability, Reactivity, Special FROM chembook.dbo.ChemBookProductNFPA WHERE CBNumber=@CBNumber", "@CBNumber", cbnumber);
        }

        public DataSet GetNFPADescription(string language)
        {
            // Rows are sorted by Category and then Level, so each category's levels appear in
            // order.
            return SqlQuery.Query("SELECT Category, Level, Description FROM chembook.dbo.NFPADescription WHERE Language=@Language ORDER BY Category, Level", "@Language", language);
        }
    }
}
