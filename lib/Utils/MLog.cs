using System;
using System.IO;

namespace Com.ZenmeTro.Utils
{
    /// <summary>
    /// 访问日志, 按天写入 log\MLog\yyyyMMdd.txt
    /// </summary>
    public class MLog
    {
        private static readonly object Locker = new object();

        public static void AddLog(LogInfo info, string remark)
        {
            string dic = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "MLog");
            lock (Locker)
            {
                Directory.CreateDirectory(dic);
                File.AppendAllText(Path.Combine(dic, DateTime.Now.ToString("yyyyMMdd") + ".txt"),
                    string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), info.Module, info.TwoModule, info.LogType, info.PageUrl,
                        info.CBNumber, info.IP, info.KeyValue1, info.KeyValue2, remark) + Environment.NewLine);
            }
        }
    }
}
