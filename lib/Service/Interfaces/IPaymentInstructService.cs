using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IPaymentInstructService
    {
        string ExecOnlinePayValidate(long id, int idType, decimal amount, out decimal payAmount, out string companyName);
        string BuildPayOrder(long id, int idType, decimal payAmount, out string payOrderId);
        OnlinePaymentOrderViewModel GetOnlinePayOrder(string onlinePaymentOrderId);
        void UpdateOnlinePaymentOrder(OnlinePaymentOrderViewModel paymentOrder);
    }
}
