/*
 * Builds the StructureMap table that maps each service and repository interface to the concrete
 * class the container creates for it. BootStrapper hands this registry to
 * ObjectFactory.Initialize, so every mapping is loaded before anything is resolved. When the
 * container builds a class listed here, the interfaces in that class's constructor are looked up
 * in this same table, so a class can only be built if everything it asks for is mapped too.
 * Mappings are grouped by feature, mostly as repository and service pairs, and none sets a
 * lifecycle, so the container's default applies.
 */
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Commodity.ChemicalInformation.Repository;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Services;
using StructureMap.Configuration.DSL;
using Com.ZenmeTro.Infrastructure.UnitOfWork;
using Com.ZenmeTro.EnterPrise.BasicInformation;
using Com.ZenmeTro.EnterPrise.Repository;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Commodity.Repository.Chemicals;
using Com.ZenmeTro.Commodity.Repository.ChemicalInformation;
using Com.ZenmeTro.Commodity.Repository.ChemicalPrice;
using Com.ZenmeTro.Commodity.Repository;
using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Infrastructure.Repository;
using Com.ZenmeTro.Member.Member;
using Com.ZenmeTro.Member.Repository;
using Com.ZenmeTro.Infrastructure.Email;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Inquiry.Repository.Inquiry;
using Com.ZenmeTro.Inquiry.Repository;
using Com.ZenmeTro.Member;

namespace  Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// Sealed Registry subclass whose mappings are all declared in the constructor below.
    /// </summary>
    public sealed class ControllerRegistry : Registry
    {
        /// <summary>
        /// Each ForRequestedType call makes the named concrete type the default answer when its
        /// interface is requested. Position inside the constructor has no effect on resolution,
        /// because lookups happen only after the whole registry is loaded, and each interface here
        /// is mapped exactly once.
        /// </summary>
        public ControllerRegistry()
        {
            //产品信息配置
            //物质词典
            this.ForRequestedType<IChemicalDictionaryModelRepository>().TheDefault.Is.OfConcreteType<ChemicalDictionaryModelRepository>();
            // The dictionary service completes the pair started by the repository mapping just
            // above it.
            this.ForRequestedType<IChemicalDictionaryService>().TheDefault.Is.OfConcreteType<ChemicalDictionaryService>();
            //数据库配置
            this.ForRequestedType<IUnitOfWork>().TheDefault.Is.OfConcreteType<SqlUnitOfWork>();
            //供应商搜索
            this.ForRequestedType<ISupplierModelRepository>().TheDefault.Is.OfConcreteType<SupplierModelRepository>();
            //热搜关键字
            this.ForRequestedType<IHotKeyWordRepository>().TheDefault.Is.OfConcreteType<HotKeyWordRepository>();
            // Hot keyword pair; any class asking for either interface can only be built while both
            // stay mapped.
            this.ForRequestedType<IHotKeyWordService>().TheDefault.Is.OfConcreteType<HotKeyWordService>();
            //化学品资讯
            this.ForRequestedType<IChemicalNewsRepository>().TheDefault.Is.OfConcreteType<ChemicalNewsRepository>();
            // News pair, mapped the same way as the hot keyword group.
            this.ForRequestedType<IChemicalNewsService>().TheDefault.Is.OfConcreteType<ChemicalNewsService>();
            //Msds
            this.ForRequestedType<IMsdsRepository>().TheDefault.Is.OfConcreteType<MsdsRepository>();
            // MSDS pair: IMsdsService is served by MsdsService and its repository interface by
            // MsdsRepository.
            this.ForRequestedType<IMsdsService>().TheDefault.Is.OfConcreteType<MsdsService>();
            //化学品
            this.ForRequestedType<IChemicalRepository>().TheDefault.Is.OfConcreteType<ChemicalRepository>();
            // Chemical pair; IChemicalService resolves to ChemicalService.
            this.ForRequestedType<IChemicalService>().TheDefault.Is.OfConcreteType<ChemicalService>();
            //cas索引
            this.ForRequestedType<ICasIndexRepository>().TheDefault.Is.OfConcreteType<CasIndexRepository>();
            // CAS index pair.
            this.ForRequestedType<ICasIndexService>().TheDefault.Is.OfConcreteType<CasIndexService>();
            // ISupplierService sits under the CAS group while its repository was mapped earlier
            // under supplier search; grouping is only visual, since the container matches by
            // interface type, not by position.
            this.ForRequestedType<ISupplierService>().TheDefault.Is.OfConcreteType<SupplierService>();
            //产品报价
            this.ForRequestedType<IChemicalSupplyRepository>().TheDefault.Is.OfConcreteType<ChemicalSupplyRepository>();
            // Supply quotation pair.
            this.ForRequestedType<IChemicalSupplyService>().TheDefault.Is.OfConcreteType<ChemicalSupplyService>();
            //产品报价计算公式  
            this.ForRequestedType<IChemicalQuoteService>().TheDefault.Is.OfConcreteType<ChemicalQuoteService>();
            // Here the service is mapped before its repository; either order works because nothing
            // is resolved while this constructor is still running.
            this.ForRequestedType<IChemicalQuoteRepository>().TheDefault.Is.OfConcreteType<ChemicalQuoteRepository>();
            //供应商定制产品
            this.ForRequestedType<ISupplierChemicalPriceRepository>().TheDefault.Is.OfConcreteType<SupplierChemicalPriceRepository>();
            // Supplier-specific pricing pair.
            this.ForRequestedType<ISupplierChemicalPriceService>().TheDefault.Is.OfConcreteType<SupplierChemicalPriceService>();
            //药典
            this.ForRequestedType<IChemicalDrugsManualRepository>().TheDefault.Is.OfConcreteType<ChemicalDrugsManualRepository>();
            // Drug manual pair.
            this.ForRequestedType<IChemicalDrugsManualService>().TheDefault.Is.OfConcreteType<ChemicalDrugsManualService>();
            //产品目录
            this.ForRequestedType<IChemialCatalogRepository>().TheDefault.Is.OfConcreteType<ChemialCatalogRepository>();
            // Catalog pair, using the IChemialCatalogRepository and IChemialCatalogService
            // interfaces under those exact names.
            this.ForRequestedType<IChemialCatalogService>().TheDefault.Is.OfConcreteType<ChemialCatalogService>();

            //访问者统计信息
            this.ForRequestedType<IVisitor>().TheDefault.Is.OfConcreteType<VisitorRepository>();

            //账号
            this.ForRequestedType<IAccountRepository>().TheDefault.Is.OfConcreteType<AccountRepository>();
            // Account pair; IVisitor just above maps straight to a repository class with no
            // service interface beside it.
            this.ForRequestedType<IAccountService>().TheDefault.Is.OfConcreteType<AccountService>();
            //询价管理
            this.ForRequestedType<Com.ZenmeTro.Commodity.ChemicalPrice.IInquiryRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Commodity.Repository.ChemicalPrice.InquiryRepository>();
            // The repository line above uses full namespaces, which keep that mapping bound to one
            // exact type no matter which other namespaces this file imports.
            this.ForRequestedType<IInquiryService>().TheDefault.Is.OfConcreteType<InquiryService>();
            // Any class that asks for IEmailService is given SMTPService.
            this.ForRequestedType<IEmailService>().TheDefault.Is.OfConcreteType<SMTPService>();
            // Inquiry package-unit repository, mapped without a service interface beside it.
            this.ForRequestedType<IPackAgeUnitOfInquiryProductRepository>().TheDefault.Is.OfConcreteType<PackAgeUnitOfInquiryProductRepository>();

            this.ForRequestedType<IChemicalSpectrumModelRepository>().TheDefault.Is.OfConcreteType<ChemicalSpectrumModelRepository>();
            // Spectrum pair.
            this.ForRequestedType<IChemicalSpectrumService>().TheDefault.Is.OfConcreteType<ChemicalSpectrumService>();

            this.ForRequestedType<IMemberRepository>().TheDefault.Is.OfConcreteType<MemberRepository>();
            // The member service interface and implementation are fully qualified from
            // Com.ZenmeTro.Service.Member and Com.ZenmeTro.Service.Services.Member, while the
            // repository above uses its imported short name.
            this.ForRequestedType<Com.ZenmeTro.Service.Member.IMemberService>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Service.Services.Member.MemberService>();

            // Recipient address and invoice services; their repositories are mapped two lines
            // below rather than beside them.
            this.ForRequestedType<IGoodsRecipientAddressService>().TheDefault.Is.OfConcreteType<GoodsRecipientAddressService>();
            this.ForRequestedType<IInvoiceService>().TheDefault.Is.OfConcreteType<InvoiceService>();
            this.ForRequestedType<IGoodsRecipientAddressRepository>().TheDefault.Is.OfConcreteType<GoodsRecipientAddressRepository>();
            this.ForRequestedType<IInvoiceRepository>().TheDefault.Is.OfConcreteType<InvoiceRepository>();

            //询价相关
            ///询价单
            this.ForRequestedType<IInquiryManagerRepository>().TheDefault.Is.OfConcreteType<InquiryManagerRepository>();
            // Inquiry task service, listed with the inquiry manager repository above and the task
            // contract repository below.
            this.ForRequestedType<ITaskOfInquiryService>().TheDefault.Is.OfConcreteType<TaskOfInquiryService>();
            this.ForRequestedType<ITaskOfInquiryContractRepository>().TheDefault.Is.OfConcreteType<TaskOfInquiryContractRepository>();
            
            // Invoice type group for inquiries, service first, then repository.
            this.ForRequestedType<IInvoiceTypeOfInquiryService>().TheDefault.Is.OfConcreteType<InvoiceTypeOfInquiryService>();
            this.ForRequestedType<IInvoiceTypeOfInquiryRepository>().TheDefault.Is.OfConcreteType<InvoiceTypeOfInquiryRepository>();
            
            // Delivery way group; consumers must request IDelieryWayOfInquiryService and
            // IDelieryWayRepository under exactly these names to get a mapping.
            this.ForRequestedType<IDelieryWayOfInquiryService>().TheDefault.Is.OfConcreteType<DelieryWayOfInquiryService>();
            this.ForRequestedType<IDelieryWayRepository>().TheDefault.Is.OfConcreteType<DelieryWayRepository>();
            ///询价报价单
            this.ForRequestedType<IQuotationContractOfInquiryTaskRepository>().TheDefault.Is.OfConcreteType<QuotationContractOfInquiryTaskRepository>();
            
            this.ForRequestedType<IPurchaseOrderService>().TheDefault.Is.OfConcreteType<PurchaseOrderService>();
            // Purchase order repository, qualified to the Com.ZenmeTro.Transaction.Purchase
            // interface and the Transaction.Repository implementation.
            this.ForRequestedType<Com.ZenmeTro.Transaction.Purchase.IPurchaseOrderRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Transaction.Repository.PurchaseOrderRepository>();

            this.ForRequestedType<IDeliveryCompanyService>().TheDefault.Is.OfConcreteType<DeliveryCompanyService>();
            // Delivery company repository, qualified the same way into the Transaction namespaces.
            this.ForRequestedType<Com.ZenmeTro.Transaction.IDeliveryCompanyRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Transaction.Repository.DeliveryCompanyRepository>();
            this.ForRequestedType<IProductCbnumberService>().TheDefault.Is.OfConcreteType<ProductCbnumberService>();
            // Product CB number repository from the Com.ZenmeTro.Product namespaces.
            this.ForRequestedType<Com.ZenmeTro.Product.IProductCbnumberRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Product.Repository.ProductCbnumberRepository>();
            this.ForRequestedType<ISaleOrderService>().TheDefault.Is.OfConcreteType<SaleOrderService>();
            // Sales order repository, again from the Transaction namespaces.
            this.ForRequestedType<Com.ZenmeTro.Transaction.Sales.ISaleOrderRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Transaction.Repository.SaleOrderRepository>();

            this.ForRequestedType<IResourceOfProductService>().TheDefault.Is.OfConcreteType<ResourceOfProductService>();
            // Product resource repository, bound to the interface in Com.ZenmeTro.Inquiry.Inquiry.
            this.ForRequestedType<Com.ZenmeTro.Inquiry.Inquiry.IResourceOfProductRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Inquiry.Repository.Inquiry.ResourceOfProductRepository>();

            this.ForRequestedType<IPaymentInstructService>().TheDefault.Is.OfConcreteType<PaymentInstructService>();
            // Payment instruction repository from Com.ZenmeTro.Transaction.FI.
            this.ForRequestedType<Com.ZenmeTro.Transaction.FI.IPaymentInstructRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Transaction.Repository.PaymentInstructRepository>();

            // Auto task assignment service, listed beside the inquiry contract repository.
            this.ForRequestedType<IAutoAssignTaskService>().TheDefault.Is.OfConcreteType<AutoAssignTaskService>();
            this.ForRequestedType<Com.ZenmeTro.Inquiry.Inquiry.IInquiryContractRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Inquiry.Repository.Inquiry.InquiryContractRepository>();


            this.ForRequestedType<Com.ZenmeTro.Service.Member.IPurchaseHelperContactService>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Service.Services.Member.PurchaseHelperContactService>();
            // Purchase helper contact pair, with both sides fully qualified.
            this.ForRequestedType<Com.ZenmeTro.Member.IPurchaseHelperContactRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Member.Repository.PurchaseHelperContactRepository>();
            
            this.ForRequestedType<Com.ZenmeTro.Service.Member.IPersonalInfoService>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Service.Services.Member.PersonalInfoService>();
            // Personal info pair.
            this.ForRequestedType<Com.ZenmeTro.Member.IPersonalInfoRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Member.Repository.PersonalInfoRepository>();


            this.ForRequestedType<Com.ZenmeTro.Service.Member.ICollectionsAccountService>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Service.Services.Member.CollectionsAccountService>();
            // Collections account pair.
            this.ForRequestedType<Com.ZenmeTro.Member.ICollectionsAccountRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Member.Repository.CollectionsAccountRepository>();

            this.ForRequestedType<Com.ZenmeTro.Service.Member.IMarketingCouponService>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Service.Services.Member.MarketingCouponService>();
            // Marketing coupon pair.
            this.ForRequestedType<Com.ZenmeTro.Member.IMarketingCouponRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Member.Repository.MarketingCouponRepository>();

            // Activity service: the interface comes from the imports, and the implementation is
            // fully qualified to Com.ZenmeTro.Service.Services.
            this.ForRequestedType<IActivityService>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Service.Services.ActivityService>();
            // Activity repository, the last mapping; new mappings can go anywhere in this
            // constructor because position has no effect.
            this.ForRequestedType<Com.ZenmeTro.Activity.IActivityServiceRepository>().TheDefault.Is.OfConcreteType<Com.ZenmeTro.Activity.Repository.ActivityServiceRepository>();
        }
    }
}
