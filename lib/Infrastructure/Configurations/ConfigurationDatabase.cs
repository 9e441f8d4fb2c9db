/*
 * Holds the connectionStrings name that the repositories here pass to
 * DatabaseFactory.CreateDatabase.
 */
namespace Com.ZenmeTro.Infrastructure.Configurations
{
    public static class ConfigurationDatabase
    {
        /// <summary>
        /// 默认数据库连接（connectionStrings中的名称）
        /// </summary>
        public const string DefaultDatabase = "ZenmeTroDB";
    }
}
