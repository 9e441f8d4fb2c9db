/*
 * Reads and writes a member's goods-recipient addresses in one table through the Enterprise
 * Library Database wrapper, creating the database from the configured default name on every call.
 * Both reads share one SELECT prefix and append their own WHERE clause. That prefix left-joins the
 * province, city and county lookups and joins their names into an Area column. Add and Change
 * share one parameter helper for the eight address fields. Only Add and SetDefault write the
 * default flag.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class GoodsRecipientAddressRepository : IGoodsRecipientAddressRepository
    {
        /// <summary>
        /// Left joins keep an address even when a region ID has no lookup row. COALESCE turns each
        /// missing name into an empty string, so CONCAT still yields the remaining parts; an
        /// address with no county match gives province plus city. The trailing space lets a WHERE
        /// clause be appended directly.
        /// </summary>
        private const string SelectSql = "SELECT a.PurchaseHelperGoodsRecipientAddressID, a.Owner, a.Recipient, a.Mobile, a.ProvinceID, a.CityID, a.CountyID, "
            + "CONCAT(COALESCE(p.province,''), COALESCE(c.city,''), COALESCE(t.county,'')) AS Area, a.Address, a.ZipCode, a.IsDefault "
            + "FROM telvalio.dbo.PurchaseHelperGoodsRecipientAddress a LEFT JOIN telvalio.dbo.Province p ON p.provId=a.ProvinceID "
            + "LEFT JOIN telvalio.dbo.City c ON c.CityId=a.CityID LEFT JOIN telvalio.dbo.County t ON t.countyId=a.CountyID ";

        /// <summary>
        /// Returns every address of the owner, the default first and then the highest ID first. An
        /// owner with no addresses yields an empty table, not null.
        /// </summary>
        public DataTable GetAll(string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(SelectSql + "WHERE a.Owner=@Owner ORDER BY a.IsDefault DESC, a.PurchaseHelperGoodsRecipientAddressID DESC"))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// Owner is part of the filter, so an ID belonging to another owner returns zero rows, the
        /// same as a missing ID.
        /// </summary>
        public DataTable Get(long id, string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(SelectSql + "WHERE a.PurchaseHelperGoodsRecipientAddressID=@ID AND a.Owner=@Owner"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int64, id);
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// The insert and SCOPE_IDENTITY() run in one batch, so the scalar result is this row's new
        /// identity, converted to long. IsDefault is stored as passed; only SetDefault touches the
        /// flags of other rows.
        /// </summary>
        public long Add(string owner, string recipient, string mobile, int provinceId, int cityId, int countyId, string address, string zipCode, bool isDefault)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseHelperGoodsRecipientAddress (Owner,Recipient,Mobile,ProvinceID,CityID,CountyID,Address,ZipCode,IsDefault) "
                + "VALUES (@Owner,@Recipient,@Mobile,@ProvinceID,@CityID,@CountyID,@Address,@ZipCode,@IsDefault); SELECT SCOPE_IDENTITY()"))
            {
                AddParameters(db, cmd, owner, recipient, mobile, provinceId, cityId, countyId, address, zipCode);
                db.AddInParameter(cmd, "@IsDefault", DbType.Boolean, isDefault);
                return System.Convert.ToInt64(db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Rewrites the eight address fields of the row matched by ID and returns the affected row
        /// count, which is 0 when no row has that ID. IsDefault is left as it was.
        /// </summary>
        public int Change(long id, string owner, string recipient, string mobile, int provinceId, int cityId, int countyId, string address, string zipCode)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.PurchaseHelperGoodsRecipientAddress SET Owner=@Owner, Recipient=@Recipient, Mobile=@Mobile, ProvinceID=@ProvinceID, "
                + "CityID=@CityID, CountyID=@CountyID, Address=@Address, ZipCode=@ZipCode WHERE PurchaseHelperGoodsRecipientAddressID=@ID"))
            {
                AddParameters(db, cmd, owner, recipient, mobile, provinceId, cityId, countyId, address, zipCode);
                db.AddInParameter(cmd, "@ID", DbType.Int64, id);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// One UPDATE over all of the owner's rows sets IsDefault to 1 on the given ID and 0 on the
        /// rest, so at most one default remains. The returned count covers all of the owner's rows;
        /// rows 4, 6 and 8 with id 6 give flags 0, 1, 0 and return 3. If the ID is not among them,
        /// every flag becomes 0.
        /// </summary>
        public int SetDefault(long id, string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.PurchaseHelperGoodsRecipientAddress SET IsDefault=CASE WHEN PurchaseHelperGoodsRecipientAddressID=@ID THEN 1 ELSE 0 END WHERE Owner=@Owner"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int64, id);
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Deletes only when both ID and owner match, and returns the deleted row count, which is 0
        /// when nothing matches.
        /// </summary>
        public int Remove(long id, string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("DELETE FROM telvalio.dbo.PurchaseHelperGoodsRecipientAddress WHERE PurchaseHelperGoodsRecipientAddressID=@ID AND Owner=@Owner"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int64, id);
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Add and Change both use this, so they bind the same names and types. Region IDs are
        /// bound as Int32, while row IDs elsewhere are Int64.
        /// </summary>
        private static void AddParameters(Database db, DbCommand cmd, string owner, string recipient, string mobile, int provinceId, int cityId, int countyId, string address, string zipCode)
        {
            db.AddInParameter(cmd, "@Owner", DbType.String, owner);
            db.AddInParameter(cmd, "@Recipient", DbType.String, recipient);
            db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
            db.AddInParameter(cmd, "@ProvinceID", DbType.Int32, provinceId);
            db.AddInParameter(cmd, "@CityID", DbType.Int32, cityId);
            db.AddInParameter(cmd, "@CountyID", DbType.Int32, countyId);
            db.AddInParameter(cmd, "@Address", DbType.String, address);
            db.AddInParameter(cmd, "@ZipCode", DbType.String, zipCode);
        }
    }
}
