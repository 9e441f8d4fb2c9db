using Com.ZenmeTro.Commodity.ChemicalPrice;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalPrice
{
    public class InquiryRepository : IInquiryRepository
    {
    }
}
