// Stands in for WxPayApi of the WeChat Pay SDK (WxPayAPI, NJKK merchant copy): posts a request
// <xml> to the WeChat Pay API (host from the appSetting WxPayApiHost) and reads the <xml> answer.
using System.Configuration;
using System.Net;
using System.Text;

namespace WxPayAPI
{
    public static class WxPayApi
    {
        public static void Post(string path, string mchId, WxPayData request, WxPayData response)
        {
            request.SetValue("mch_id", mchId);
            request.SetValue("nonce_str", System.Guid.NewGuid().ToString("N"));
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                response.FromXml(client.UploadString(ConfigurationManager.AppSettings["WxPayApiHost"] + path, request.ToXml()));
            }
        }
    }
}
