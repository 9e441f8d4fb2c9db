namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface IDelieryWayRepository
    {
    }
}
