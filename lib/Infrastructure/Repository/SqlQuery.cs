/*
 * Runs parameterised SQL against the configured default database and returns a DataSet, its first
 * DataTable, a scalar or an affected-row count. Parameters arrive as a flat name, value, name,
 * value list. Command walks that list two at a time and picks a DbType from each value's runtime
 * type, while Query uses an Int32-or-String rule. Each call creates its own Database and disposes
 * the command after it executes.
 */
using System;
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
                // The list must have even length; with an odd one, parameters[i + 1] throws
                // IndexOutOfRangeException on the last name.
                for (int i = 0; i < parameters.Length; i += 2)
                {
                    db.AddInParameter(cmd, (string)parameters[i], parameters[i + 1] is int ? DbType.Int32 : DbType.String, parameters[i + 1]);
                }
                return db.ExecuteDataSet(cmd);
            }
        }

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
            // Assumes the SQL yields at least one result set; when there are several, only the
            // first is returned.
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

        /// <summary>
        /// 参数按值的类型 (long, int, decimal, float, bool, DateTime, 其他为 String)
        /// </summary>
        private static DbCommand Command(Database db, string sql, object[] nameValues)
        {
            DbCommand cmd = db.GetSqlStringCommand(sql);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                object value = nameValues[i + 1];
                // Checks run in order, so a long maps to Int64 and a float to Double. For example,
                // ("@Id", 5L) gives Int64, and ("@Name", null) falls through to String.
                DbType type = value is long ? DbType.Int64 : value is int ? DbType.Int32 : value is decimal ? DbType.Decimal : value is float ? DbType.Double
                    : value is bool ? DbType.Boolean : value is DateTime ? DbType.DateTime : DbType.String;
                // A null value is sent as DBNull, so the parameter becomes SQL NULL.
                db.AddInParameter(cmd, (string)nameValues[i], type, value ?? DBNull.Value);
            }
            return cmd;
        }
    }
}
