/*
 * JSON result that wraps a payload in a fixed envelope: just before serialising, it replaces Data
 * with an object holding Code, Msg and DataObj. The parameterless constructor starts Code at -1.
 * Only the four-argument constructor can allow GET requests, which JsonResult otherwise refuses.
 */
using System;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 通用json接口返回
    /// </summary>
    public class CommonJsonResult : JsonResult
    {
        public int Code { get; set; }
        public string Msg { get; set; }
        public Object DataObj { get; set; }
        public CommonJsonResult()
        {
            Code = -1;
        }

        public CommonJsonResult(int code, string msg)
        {
            Code = code;
            Msg = msg;
        }
        public CommonJsonResult(int code, string msg, Object dataObj, bool isRequestAllowGet = false)
        {
            Code = code;
            Msg = msg;
            DataObj = dataObj;
            if (isRequestAllowGet) JsonRequestBehavior = JsonRequestBehavior.AllowGet;
        }


        public override void ExecuteResult(ControllerContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            // Any Data set earlier is overwritten, so the payload must go in DataObj.
            Data = new { Code, Msg, DataObj };
            base.ExecuteResult(context);
        }
    }
}
