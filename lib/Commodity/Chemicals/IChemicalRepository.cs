using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalRepository
    {
        DataSet GetNewChemicals(int skip, int take);
        DataTable GetInquiryList();
        DataSet ImageProduct_Globa(int skip, int take);
    }
}
