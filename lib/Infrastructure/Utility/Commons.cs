using System;

namespace Com.ZenmeTro.Infrastructure.Utility
{
    public static class Commons
    {
        public static string GetUrlPassKey(string user, string value)
        {
            throw new NotImplementedException();
        }
    }
}
