/*
 * Runs actions in the background without waiting for them, either at once through a delegate's
 * BeginInvoke or on a task after a delay.
 */
using System;
using System.Threading.Tasks;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    public class AsynHelper
    {
        /// <summary>
        /// 异步
        /// </summary>
        /// <param name="cmd"></param>
        public static void Invoke(Action cmd)
        {
           cmd.BeginInvoke(null, null);
        }
        /// <summary>
        /// 异步延时
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="waitMinutes"></param>
        public static void InvokeTask(Action cmd, int waitMinutes)
        {
            // checked turns overflow into an OverflowException. For example, 5 minutes gives
            // 300000 ms, while anything above 35791 minutes throws.
            var ts = checked(waitMinutes * 60 * 1000);
            InvokeTaskSeconds(cmd, ts);
        }
        public static void InvokeTaskSeconds(Action cmd, int waitMilliseconds)
        {
           Task.Factory.StartNew(() =>
            {
                // Negative delays are clamped to zero. Exceptions from cmd stay inside the task
                // and never reach the caller.
                if (waitMilliseconds < 0)
                    waitMilliseconds = 0;
                System.Threading.Thread.Sleep(waitMilliseconds);
                cmd.Invoke();
            });
        }
    }
}
