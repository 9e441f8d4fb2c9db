/*
 * Adds a product to a user's resource list only when the user has no existing product matching it
 * by CAS or name, and reports any matches back to the caller.
 */
using Com.ZenmeTro.Service.Messages;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class ResourceOfProductService : IResourceOfProductService
    {
        private readonly IResourceOfProductRepository _resourceOfProductRepository;

        public ResourceOfProductService(IResourceOfProductRepository resourceOfProductRepository)
        {
            this._resourceOfProductRepository = resourceOfProductRepository;
        }

        /// <summary>
        /// 增加代销产品；该用户已有同 CAS 或同名产品时不加，返回已有的
        /// </summary>
        public AddResourceOfProductReponse AddResourceOfProduct(AddResourceOfProductViewModel viewModel)
        {
            // The matches are rebuilt as view models carrying the request's owner and each row's
            // CB number, so the caller sees what blocked the add.
            List<AddResourceOfProductViewModel> repeats = this._resourceOfProductRepository.GetResourceOfProducts(viewModel.Owner, viewModel.Cas, viewModel.ProductName).Rows.Cast<DataRow>()
                .Select(o => new AddResourceOfProductViewModel(o["ProductName"].ToString(), o["Cas"].ToString(), viewModel.Owner) { CbNumber = o["CBNumber"].ToString() }).ToList();
            if (repeats.Count == 0)
            {
                this._resourceOfProductRepository.AddResourceOfProduct(viewModel.Owner, viewModel.ProductName, viewModel.Cas, viewModel.CbNumber);
            }
            // RepeatAdd is true exactly when matches were found, and in that case nothing was
            // inserted.
            return new AddResourceOfProductReponse { RepeatAdd = repeats.Count > 0, RepeatResources = repeats };
        }
    }
}
