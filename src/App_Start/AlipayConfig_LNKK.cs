/*
 * Has the same fields as AlipayConfig for a second app. Only the app id and the public key
 * setting, AlipayPublicKey_LNKK, differ, while the gateway host is shared.
 */
using System.Configuration;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// 支付宝（LNKK）接入配置；网关地址取自设置 AlipayHost，支付宝公钥取自设置 AlipayPublicKey_LNKK
    /// </summary>
    public static class AlipayConfig_LNKK
    {
        public static string app_id = "2018000000000002";
        public static string gatewayUrl = ConfigurationManager.AppSettings["AlipayHost"] + "/gateway.do";
        public static string private_key = "";
        public static string alipay_public_key = ConfigurationManager.AppSettings["AlipayPublicKey_LNKK"];
        public static string sign_type = "RSA2";
        public static string charset = "UTF-8";
    }
}
