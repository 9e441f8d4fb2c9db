/*
 * Holds the Alipay app settings: RSA2 signing in UTF-8, the gateway at the AlipayHost setting plus
 * "/gateway.do", and a reply key from the AlipayPublicKey setting, both read when the class is
 * first used.
 */
using System.Configuration;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// 支付宝（NJKK）接入配置；网关地址取自设置 AlipayHost，支付宝公钥取自设置 AlipayPublicKey
    /// </summary>
    public static class AlipayConfig
    {
        public static string app_id = "2018000000000001";
        public static string gatewayUrl = ConfigurationManager.AppSettings["AlipayHost"] + "/gateway.do";
        public static string private_key = "";
        public static string alipay_public_key = ConfigurationManager.AppSettings["AlipayPublicKey"];
        public static string sign_type = "RSA2";
        public static string charset = "UTF-8";
    }
}
