/*
 * The visit-counting contract, an immutable request carrying the client IP, and a static holder
 * for one shared IVisitor. InitilizeVisitorServiceFactory must run before GetVisitorService
 * returns anything but null.
 */
namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 访问者统计
    /// </summary>
    public interface IVisitor
    {
        int GetVisitorCount(VisitorRequest request);
    }

    public class VisitorRequest
    {
        public VisitorRequest(string ip)
        {
            this.IP = ip;
        }

        public string IP { get; private set; }
    }

    public static class VisitorFactory
    {
        private static IVisitor _visitor;

        public static void InitilizeVisitorServiceFactory(IVisitor visitor)
        {
            _visitor = visitor;
        }

        public static IVisitor GetVisitorService()
        {
            return _visitor;
        }
    }
}
