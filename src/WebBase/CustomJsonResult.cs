/*
 * JSON result whose body is an object of a boolean Code and a Msg, built into Data just before
 * JsonResult serialises it. A null Msg is sent as an empty string.
 */
using System;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 自定义Json返回
    /// </summary>
    public class CustomJsonResult : JsonResult
    {

        public bool Code { get; set; }
        public object Msg { get; set; }
        public CustomJsonResult()
        {
            Code = false;
        }

        public CustomJsonResult(bool code, object msg = null)
        {
            Code = code;
            Msg = msg ?? "";
        }


        public override void ExecuteResult(ControllerContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            // The setter can put null back into Msg after construction, so it is replaced with ""
            // again here.
            if (Msg == null)
                Msg = "";
            Data = new { Code, Msg };
            base.ExecuteResult(context);
        }
    }
}
