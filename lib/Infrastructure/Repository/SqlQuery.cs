using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Infrastructure.Repository
{
    /// <summary>
    /// 在默认库(chembook)上执行SQL, 参数按 名称,值 成对传入 (int 为 Int32, 其他为 String)
    /// </summary>
    public static class SqlQuery
    {
        public static DataSet Query(string sql, params object[] parameters)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                for (int i = 0; i < parameters.Length; i += 2)
                {
                    db.AddInParameter(cmd, (string)parameters[i], parameters[i + 1] is int ? DbType.Int32 : DbType.String, parameters[i + 1]);
                }
                return db.ExecuteDataSet(cmd);
            }
        }
    }
}
