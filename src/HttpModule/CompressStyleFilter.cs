/*
 * A response filter stream that keeps everything written in memory. On each Flush it decodes the
 * buffer with the response encoding, removes whitespace that lies only between ">" and the next
 * "<", and writes the result to the inner stream.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Com.ZenmeTro.M.WebStore.HttpModule
{
    /// <summary>
    /// 输出过滤：去掉标签之间的空白后再写出页面
    /// </summary>
    public class CompressStyleFilter : Stream
    {
        private readonly Stream _inner;
        private readonly Encoding _encoding;
        private readonly MemoryStream _buffer = new MemoryStream();

        public CompressStyleFilter(Stream inner, HttpContextBase context)
        {
            _inner = inner;
            // Read once here, so a later change to Response.ContentEncoding is not applied.
            _encoding = context.Response.ContentEncoding;
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        /// <summary>
        /// Length counts only bytes still pending, and Position is a plain value that nothing here
        /// updates.
        /// </summary>
        public override long Length { get { return _buffer.Length; } }
        public override long Position { get; set; }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _buffer.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            if (_buffer.Length > 0)
            {
                // Whitespace is removed only within one flush, so a gap split across two flushes
                // stays; "<li>\n  <a>" becomes "<li><a>".
                string html = Regex.Replace(_encoding.GetString(_buffer.ToArray()), @">\s+<", "><");
                byte[] bytes = _encoding.GetBytes(html);
                _inner.Write(bytes, 0, bytes.Length);
                _buffer.SetLength(0);
            }
            _inner.Flush();
        }

        public override void Close()
        {
            // Flushing first makes sure buffered output reaches the inner stream before it is
            // closed.
            Flush();
            _inner.Close();
        }

        public override int Read(byte[] buffer, int offset, int count) { throw new System.NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
        public override void SetLength(long value) { throw new System.NotSupportedException(); }
    }
}
