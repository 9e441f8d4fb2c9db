/*
 * Reads spectrum image rows for chemical products from the chembook database, each joined to its
 * product name, through the shared SqlQuery helper, and returns the first result table.
 */
using System.Data;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class ChemicalSpectrumModelRepository : IChemicalSpectrumModelRepository
    {
        /// <summary>
        /// 图谱: 按 CAS+类型 取一张, 或按CB号取该产品的全部 (不用的条件传 null)
        /// </summary>
        public DataTable GetSpectrums(string cas, string spectrumType, string cbNumber, string language)
        {
            // Only 'zh-cn' selects the Chinese product name; any other language value gives the
            // English one. The two filters are joined with OR, so a branch whose argument reaches
            // SQL as NULL matches no rows and adds nothing.
            return SqlQuery.Query("SELECT s.CAS, s.SpectrumType, s.CBNumber, s.ImageUrl, CASE @Language WHEN 'zh-cn' THEN p.ProdCName ELSE p.ProdEName END AS Name"
                + " FROM chembook.dbo.ChemBookSpectrum s JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=s.CBNumber"
                + " WHERE (s.CAS=@CAS AND s.SpectrumType=@SpectrumType) OR s.CBNumber=@CBNumber ORDER BY s.SpectrumType",
                "@Language", language, "@CAS", cas, "@SpectrumType", spectrumType, "@CBNumber", cbNumber).Tables[0];
        }
    }
}
