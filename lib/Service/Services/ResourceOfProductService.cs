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
    }
}
