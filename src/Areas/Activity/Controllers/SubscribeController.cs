/*
 * Serves the Activity area's Subscribe page: Index returns its default view with no model, through
 * ActivityBaseController.
 */
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.M.WebStore.WebBase;
using System;
using System.Web;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.Activity.Controllers
{
    public class SubscribeController : ActivityBaseController
    {
        //
        // GET: /Activity/Subscribe/

        public ActionResult Index()
        {
            return View();
        }

    }
}
