/*
 * Lets a POST rebuild every language index through ChemicalIndexer and answers in plain text with
 * the product row count, e.g. "indexed 1200".
 */
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.LuceneService;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    /// <summary>
    /// 重建搜索索引（script/start 在载入数据库后、测试在载入数据后调用）：POST /LuceneIndex/Build
    /// </summary>
    public class LuceneIndexController : Controller
    {
        [HttpPost]
        public ActionResult Build()
        {
            return Content("indexed " + ChemicalIndexer.Build());
        }
    }
}
