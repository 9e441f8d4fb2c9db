using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Infrastructure.Repository
{
    /// <summary>
    /// 参数化 SQL 查询（默认库），参数按 名称,值,名称,值… 传入
    /// </summary>
    public static class DbQuery
    {
        public static DataSet Run(string sql, params object[] nameValues)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    db.AddInParameter(cmd, (string)nameValues[i], nameValues[i + 1] is int ? DbType.Int32 : DbType.String, nameValues[i + 1]);
                }
                return db.ExecuteDataSet(cmd);
            }
        }

        public static DataTable Table(string sql, params object[] nameValues)
        {
            return Run(sql, nameValues).Tables[0];
        }
    }
}
