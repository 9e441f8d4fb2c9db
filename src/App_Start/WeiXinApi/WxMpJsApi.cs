/*
 * Computes the values a page needs to configure the WeChat JS-SDK. The constructor strips the URL
 * fragment, makes a 16-character nonce and a seconds timestamp, and signs them last, because Sign
 * reads all three. The getters return these fixed values.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 微信公众平台JsApi方法类
    /// </summary>
    public class WxMpJsApi
    {
        private string CurrentUrl; //当前网页的URL，不包含#及其后面部分
        private string NonceStr; //随机字符串
        private string Timestamp; //时间戳
        private string Signature; //微信签名


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="url">当前页面地址</param>
        public WxMpJsApi(string url)
        {
            CurrentUrl = GetSafeUrl(url);
            NonceStr = CreateNonceStr(16);
            // Whole seconds since the Unix epoch, measured from DateTime.Now on the local clock.
            Timestamp = (Convert.ToInt64(DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds)).ToString();
            Sign();
        }

        public string GetUrl()
        {
            return CurrentUrl;
        }

        public string GetNonceStr()
        {
            return NonceStr;
        }

        public string GetTimestamp()
        {
            return Timestamp;
        }

        public string GetSignature()
        {
            return Signature;
        }

        public string GetAppID()
        {
            return "YOUR_WX_APP_ID";
        }

        private string GetSafeUrl(string url)
        {
            // Cuts at the last '#', so "a.html#top" becomes "a.html". A '#' at index 0 leaves the
            // URL unchanged.
            if (url.LastIndexOf('#') > 0)
                return url.Substring(0, url.LastIndexOf('#'));
            return url;
        }

        private string CreateNonceStr(int length = 16)
        {
            String chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            String str = "";
            Random rad = new Random();
            for (int i = 0; i < length; i++)
            {
                str += chars[rad.Next(chars.Length)];
            }
            return str;
        }

        /// <summary>
        /// Takes SHA-1 of the ticket, nonce, timestamp and URL joined as query pairs in this fixed
        /// order. BitConverter's dashed hex is turned into 40 lowercase hex digits.
        /// </summary>
        private void Sign()
        {
            String str = string.Format("jsapi_ticket={0}&noncestr={1}&timestamp={2}&url={3}",
                WxMpConfig.WXJsApiTicket, NonceStr, Timestamp, CurrentUrl);
            byte[] buffer = Encoding.UTF8.GetBytes(str);
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            byte[] Hash = sha1.ComputeHash(buffer);
            sha1.Clear();
            str = BitConverter.ToString(Hash);
            str = str.Replace("-", "");
            str = str.ToLower();
            Signature = str;
        }


    }
}
