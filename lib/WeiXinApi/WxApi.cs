using System;

namespace Com.ZenmeTro.WeiXinApi
{
    public static class WxApi
    {
        public static string SendInquiryTempleteMessage(string openid, string templateId, string url, string topColor, string miniProgram, string first, string keyword1, string keyword2, string keyword3, string keyword4, string remark)
        {
            throw new NotImplementedException();
        }
    }
}
