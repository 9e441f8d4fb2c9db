namespace Com.ZenmeTro.Commodity.ChemicalPrice
{
    public interface IInquiryRepository
    {
    }
}
