/*
 * Fixed int result codes: zero means success, and negative values mean error or duplicate.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 接口返回码
    /// </summary>
    public static class ResultCode
    {
        public const int Success = 0;
        public const int Error = -1;
        public const int Duplicate = -2;
    }
}
