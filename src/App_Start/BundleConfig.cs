/*
 * Registers one script bundle and one style bundle, each of which wraps a single file.
 */
using System.Web.Optimization;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    public static class BundleConfig
    {
        public static void RegisterBundles(BundleCollection bundles)
        {
            bundles.Add(new ScriptBundle("~/bundles/site").Include("~/Scripts/site.js"));
            bundles.Add(new StyleBundle("~/Content/css").Include("~/Content/site.css"));
        }
    }
}
