/*
 * A reply body whose defaults, Code 0 and Msg "success", mark success; both have public setters.
 */
namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 通用成功返回
    /// </summary>
    public class SuccessResult
    {
        public int Code { get; set; }
        public string Msg { get; set; }

        public SuccessResult()
        {
            Code = 0;
            Msg = "success";
        }
    }
}
