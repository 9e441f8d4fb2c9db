/*
 * Casts any int to InvoiceTypeEnum as is; an undefined number still yields an enum value with that
 * number.
 */
using InvoiceTypeEnum = Com.ZenmeTro.Service.ViewModels.Enum.InvoiceTypeEnum;

namespace Com.ZenmeTro.Infrastructure.Domain.Purchase
{
    public static class InvoiceTypeExtension
    {
        public static InvoiceTypeEnum ConvertToInvoiceTypeEnum(this int invoiceType)
        {
            return (InvoiceTypeEnum)invoiceType;
        }
    }
}
