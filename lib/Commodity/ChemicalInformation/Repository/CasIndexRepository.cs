/*
 * Reads entries from chembook.dbo.CasIndex through SqlQuery.Query, filtered by Type and ordered by
 * IndexID, and returns the first result table.
 */
using System.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.ChemicalInformation.Repository
{
    public class CasIndexRepository : ICasIndexRepository
    {
        /// <summary>
        /// 索引列表, type: C CAS索引, S 供应商索引
        /// </summary>
        public DataTable GetIndexs(string type)
        {
            // Type values other than the documented C and S simply return an empty table.
            return SqlQuery.Query("SELECT IndexID, IndexName FROM chembook.dbo.CasIndex WHERE Type=@Type ORDER BY IndexID", "@Type", type).Tables[0];
        }
    }
}
