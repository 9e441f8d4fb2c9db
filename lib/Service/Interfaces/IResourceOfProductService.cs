/*
 * Declares one add operation that takes an AddResourceOfProductViewModel and reports its outcome
 * as an AddResourceOfProductReponse.
 */
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IResourceOfProductService
    {
        AddResourceOfProductReponse AddResourceOfProduct(AddResourceOfProductViewModel viewModel);
    }
}
