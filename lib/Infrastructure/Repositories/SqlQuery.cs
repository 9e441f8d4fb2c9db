using System;
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Infrastructure.Repositories
{
    /// <summary>
    /// 执行带参数的 SQL 文本（参数以 名称, 值 成对给出）
    /// </summary>
    internal static class SqlQuery
    {
        public static DataSet DataSet(string sql, params object[] nameValues)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = Command(db, sql, nameValues))
            {
                return db.ExecuteDataSet(cmd);
            }
        }

        public static DataTable Table(string sql, params object[] nameValues)
        {
            return DataSet(sql, nameValues).Tables[0];
        }

        public static object Scalar(string sql, params object[] nameValues)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = Command(db, sql, nameValues))
            {
                return db.ExecuteScalar(cmd);
            }
        }

        public static int NonQuery(string sql, params object[] nameValues)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = Command(db, sql, nameValues))
            {
                return db.ExecuteNonQuery(cmd);
            }
        }

        private static DbCommand Command(Database db, string sql, object[] nameValues)
        {
            DbCommand cmd = db.GetSqlStringCommand(sql);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                object value = nameValues[i + 1];
                DbType type = value is long ? DbType.Int64 : value is int ? DbType.Int32 : value is decimal ? DbType.Decimal : value is float ? DbType.Double
                    : value is bool ? DbType.Boolean : value is DateTime ? DbType.DateTime : DbType.String;
                db.AddInParameter(cmd, (string)nameValues[i], type, value ?? DBNull.Value);
            }
            return cmd;
        }
    }
}
