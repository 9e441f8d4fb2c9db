/*
 * Appends timestamped title and content entries to text logs under the application base directory,
 * with one folder per given name, a subfolder per four-digit year and one file per month.
 */
using System;
using System.Web;
using System.IO;


namespace Com.ZenmeTro.M.WebStore.App_Start
{
    public class LogHelper
    {
        #region log
        /// <summary>
        /// 参数
        /// </summary>
        public static string[] PayMode = new string[2] { "alipay", "wxpay" };

        /// <summary>
        /// 支付异常日志
        /// 文件夹名字固定，文件按月区分
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="content"></param>
        public static void WriteLogForFolder(string folderName, string title, string content)
        {
            // The path is built from the base directory, then log, the folder name and the current
            // year.
            string dic = System.AppDomain.CurrentDomain.BaseDirectory + "\\log\\" + folderName + "\\" + DateTime.Now.ToString("yyyy");
            if (!Directory.Exists(dic))
            {
                Directory.CreateDirectory(dic);
            }
            // The file name is the year and month, so all entries from one month go into the same
            // file.
            string strFile = dic + "\\" + DateTime.Now.ToString("yyyyMM") + ".txt";
            if (!File.Exists(strFile))
            {
                // File.Create returns an open stream, and closing it at once releases the file
                // before AppendText opens it.
                File.Create(strFile).Close();
            }
            StreamWriter ssw = File.AppendText(strFile);
            // Each entry is framed by a dashed header holding the time and an END footer.
            ssw.WriteLine("------------------" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "--------------------");
            ssw.WriteLine("title");
            ssw.WriteLine(title);
            ssw.WriteLine("content");
            ssw.WriteLine(content);
            ssw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ssw.WriteLine("------------------END--------------------");
            ssw.Flush();
            ssw.Close();
        }
        #endregion
    }

}
