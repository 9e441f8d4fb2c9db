// Stands in for Tencent.WXBizMsgCrypt, WeChat's message encryption sample class. The site only
// constructs it with the account's token, EncodingAESKey and AppID (its messages arrive in plain
// mode), so this keeps those values and nothing more.
namespace Tencent
{
    public class WXBizMsgCrypt
    {
        private readonly string m_sToken;
        private readonly string m_sEncodingAESKey;
        private readonly string m_sAppID;

        public WXBizMsgCrypt(string sToken, string sEncodingAESKey, string sAppID)
        {
            m_sToken = sToken;
            m_sEncodingAESKey = sEncodingAESKey;
            m_sAppID = sAppID;
        }
    }
}
