/*
 * A success reply that adds a payload, keeping the Code and Msg defaults of SuccessResult.
 */
namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 带数据的成功返回
    /// </summary>
    public class DataResult<T> : SuccessResult
    {
        public T Data { get; set; }

        public DataResult(T data)
        {
            Data = data;
        }
    }
}
