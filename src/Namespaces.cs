// Namespaces that the first commit's using lines name, though none of the types it calls lives there.
namespace Com.ZenmeTro.M.WebStore.App_Helper { }
namespace Com.ZenmeTro.Service.IOC { }
namespace Com.ZenmeTro.M.WebStore.Areas.Activity.Controllers { }
namespace Com.ZenmeTro.MDatabase.Model { }
namespace Com.ZenmeTro.M.WebStore.Helpers { }
namespace Com.ZenmeTro.Service.ServiceBase { }
namespace Com.ZenmeTro.Service.ViewModels.Shopping { }
namespace Com.ZenmeTro.MDatabase.DataSetTableAdapters { }
namespace Com.ZenmeTro.M.WebStore.LuceneService { }
namespace Com.ZenmeTro.M.WebStore.Extend { }
namespace Com.ZenmeTro.M.Model { }
namespace Com.ZenmeTro.Service.Entities { }
namespace Com.ZenmeTro.Utility { }
namespace Com.ZenmeTro.Infrastructure.Enum { }
