namespace Com.ZenmeTro.Infrastructure.Domain.Purchase
{
    /// <summary>
    /// 操作结果代码（CommonJsonResult 的 code）
    /// </summary>
    public enum ActionCode
    {
        Success = 0,
        Failure = -1
    }
}
