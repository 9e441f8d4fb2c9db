/*
 * Lets a visitor ask to join an authorization identified by id and code. Index renders the page
 * with both values, and Authorization forwards them with the client IP to the account service and
 * returns its string unchanged.
 */
using Com.ZenmeTro.Service.ViewModels;
using System;
using System.Net;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Entities;
using Newtonsoft.Json;

namespace Com.ZenmeTro.M.WebStore.Areas.Ajax.Controllers
{
    public class RequestAuthorizationController : Controller
    {
        private readonly IAccountService accountService;

        public RequestAuthorizationController( IAccountService _accountService)
        {
            accountService = _accountService;
        }

        public ActionResult Index(int id, string code)
        {
            ViewBag.id = id;
            ViewBag.code = code;

          
            return View();
        }

        /// <summary>
        /// 请求加入授权
        /// </summary>
        public ActionResult Authorization(int id, string code)
        {
           


            // UserHostAddress is the immediate peer, so behind a proxy this is the proxy's
            // address.
            var ip = Request.UserHostAddress;
            string result= accountService.RequestAuthorizationLargeStockSet(id,code,ip);
            return Content(result);
        }

        
    }
}
