// Stands in for WxPayData of the WeChat Pay SDK (WxPayAPI_LNKK, LNKK merchant copy of the same SDK).
namespace WxPayAPI_LNKK
{
    public class WxPayData : WxPayAPI.WxPayData
    {
    }
}
