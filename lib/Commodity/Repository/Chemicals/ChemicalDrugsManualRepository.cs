/*
 * Looks up drug-manual entries for one name key and one edition flag. It passes both values as
 * named parameters to the shared query helper and returns that helper's first result table.
 */
using System.Data;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalDrugsManualRepository : IChemicalDrugsManualRepository
    {
        /// <summary>
        /// 药品手册条目, is2005: 1 为2005版药物数据库
        /// </summary>
        public DataTable GetChemicalDrugsManual(string nameKey, int is2005)
        {
            return SqlQuery.Query("SELECT NameKey, CBNumber, ProdName, Content FROM chembook.dbo.ChemBookDrugsManual WHERE NameKey=@NameKey AND Is2005=@Is2005",
                "@NameKey", nameKey, "@Is2005", is2005).Tables[0];
        }
    }
}
