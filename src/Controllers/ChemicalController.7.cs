using Com.ZenmeTro.M.WebStore.WebBase;

namespace Com.ZenmeTro.M.WebStore.Controllers {

    public partial class ChemicalController : BaseController {
    }
}
