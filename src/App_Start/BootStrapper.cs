/*
 * Sets up StructureMap's static ObjectFactory from ControllerRegistry, so SetConfiguration must
 * run before anything is resolved through ObjectFactory.
 */
using Com.ZenmeTro.M.WebStore.App_Start;
using StructureMap;
using Com.ZenmeTro.M.WebStore.Areas.Activity.Controllers;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    public static class BootStrapper
    {
        public static void SetConfiguration()
        {
            ObjectFactory.Initialize(t => t.AddRegistry<ControllerRegistry>());
        }
    }
    
}
