/*
 * Calls the WeChat official-account HTTP API under the WeiXinApiHost setting. Each call takes the
 * global access token from WxMpConfig, which may fetch a new one first. Sending a template message
 * posts JSON and returns WeChat's reply text, and reading user info returns a model or null. Every
 * reply and failure is written to the WxMpConfig trace.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 公众号接口: 模板消息、用户信息
    /// </summary>
    public static class WxApi
    {
        /// <summary>
        /// 发送询价模板消息, 返回微信的应答
        /// </summary>
        public static string SendInquiryTempleteMessage(string openId, string templateId, string url, string miniAppId, string pagePath,
            string first, string keyword1, string keyword2, string keyword3, string keyword4, string remark)
        {
            // Built as a dictionary so that the miniprogram key is left out entirely when no mini
            // program id is given.
            var message = new Dictionary<string, object>();
            message["touser"] = openId;
            message["template_id"] = templateId;
            message["url"] = url;
            if (!string.IsNullOrEmpty(miniAppId))
            {
                message["miniprogram"] = new { appid = miniAppId, pagepath = pagePath };
            }
            // Serializes to WeChat's data shape, e.g. "first":{"value":"..."}; with default
            // Json.NET settings a null value is written as null.
            message["data"] = new
            {
                first = new { value = first },
                keyword1 = new { value = keyword1 },
                keyword2 = new { value = keyword2 },
                keyword3 = new { value = keyword3 },
                keyword4 = new { value = keyword4 },
                remark = new { value = remark }
            };
            // The token read cannot throw, since WxMpConfig catches its own failures, but it can
            // be null when no fetch has ever succeeded.
            string apiUrl = ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/message/template/send?access_token=" + WxMpConfig.WXAccessToken;
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiUrl);
                request.Method = "POST";
                request.ContentLength = data.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                }
                using (WebResponse response = request.GetResponse())
                {
                    // The body is returned as is, so an error answer from WeChat also reaches the
                    // caller as a normal string.
                    string res = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    WxMpConfig.WriteTrace("SendInquiryTempleteMessage:" + res);
                    return res;
                }
            }
            catch (Exception ex)
            {
                WxMpConfig.WriteTrace("SendInquiryTempleteMessageException" + ex.Message);
                // Any exception, including an HTTP error status raised as WebException, becomes
                // JSON with errcode -1 and the message, so callers always parse the same shape.
                return JsonConvert.SerializeObject(new { errcode = -1, errmsg = ex.Message });
            }
        }

        /// <summary>
        /// 获取用户基本信息(是否关注公众号)
        /// </summary>
        public static WeiXinUserModel GetWXUserInfo(string openId)
        {
            string url = ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/user/info?access_token=" + WxMpConfig.WXAccessToken + "&openid=" + openId + "&lang=zh_CN";
            try
            {
                string res = new WebClient { Encoding = Encoding.UTF8 }.DownloadString(url);
                WeiXinUserModel model = JsonConvert.DeserializeObject<WeiXinUserModel>(res);
                // A reply without openid, such as an error body, is traced and gives null, as any
                // exception does.
                if (model != null && !string.IsNullOrEmpty(model.openid))
                {
                    return model;
                }
                WxMpConfig.WriteTrace("GetWXUserInfoError:" + res);
            }
            catch (Exception ex)
            {
                WxMpConfig.WriteTrace("GetWXUserInfoException" + ex.Message);
            }
            return null;
        }
    }
}
