using System;
using Com.ZenmeTro.Infrastructure.Utility;

namespace Com.ZenmeTro.Infrastructure.Repository
{
    public class VisitorRepository : IVisitor
    {
        public int GetVisitorCount(VisitorRequest request)
        {
            throw new NotImplementedException();
        }
    }
}
