/*
 * Downloads a URL to a local file only when the response declares an image content type, creating
 * the target directory first. Any failure, whether from the network or the file system, returns
 * false instead of throwing.
 */
using System;
using System.IO;
using System.Net;

namespace Com.ZenmeTro.Infrastructure
{
    /// <summary>
    /// 图片帮助类
    /// </summary>
    public static class ImgHelper
    {
        /// <summary>
        /// 下载图片到本地
        /// </summary>
        public static bool DownLoadImgToLocal(string url, string localPath)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (WebResponse response = request.GetResponse())
                {
                    // A non-image response, such as a text/html page, is rejected before any file
                    // is created.
                    if (!response.ContentType.StartsWith("image", StringComparison.OrdinalIgnoreCase))
                        return false;
                    string dir = Path.GetDirectoryName(localPath);
                    // A bare file name has an empty directory part, so nothing is created for it.
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                        Directory.CreateDirectory(dir);
                    using (Stream stream = response.GetResponseStream())
                    using (FileStream file = File.Create(localPath))
                    {
                        stream.CopyTo(file);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
