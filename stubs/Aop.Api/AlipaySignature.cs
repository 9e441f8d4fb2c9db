// Stands in for Aop.Api.Util.AlipaySignature of the Alipay SDK: RSACheckV1 checks the sign of the
// parameters Alipay returned by asking the gateway stand-in (appSetting AlipayHost, /alipay/verify)
// whether it issued that sign for those parameters under the app whose Alipay public key is given.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;

namespace Aop.Api.Util
{
    public class AlipaySignature
    {
        public static bool RSACheckV1(IDictionary<string, string> parameters, string publicKeyPem, string charset, string signType, bool keyFromFile)
        {
            NameValueCollection form = new NameValueCollection();
            foreach (var pair in parameters)
            {
                form.Add(pair.Key, pair.Value);
            }
            form.Add("public_key", publicKeyPem);
            using (WebClient client = new WebClient())
            {
                return Encoding.UTF8.GetString(client.UploadValues(ConfigurationManager.AppSettings["AlipayHost"] + "/alipay/verify", form)) == "true";
            }
        }
    }
}
