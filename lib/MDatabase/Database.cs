/*
 * Runs SQL Server commands against a connection string looked up once by name in the config
 * connectionStrings section. Both public methods go through Fill, which opens a fresh connection
 * per call, binds each MDbParameter and loads every result set into a DataSet. GetTableBySql keeps
 * only the first table.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System;

namespace Com.ZenmeTro.MDatabase
{
    /// <summary>
    /// 按连接名（connectionStrings）访问SQL Server
    /// </summary>
    public class Database : IDatabase
    {
        private readonly string _connectionString;

        public Database(string connectionName)
        {
            _connectionString = ConfigurationManager.ConnectionStrings[connectionName].ConnectionString;
        }

        private DataSet Fill(string commandText, CommandType commandType, List<MDbParameter> parameters)
        {
            DataSet ds = new DataSet();
            using (SqlConnection connection = new SqlConnection(_connectionString))
            using (SqlCommand command = new SqlCommand(commandText, connection))
            {
                command.CommandType = commandType;
                foreach (MDbParameter parameter in parameters)
                {
                    // A null value becomes DBNull.Value, because a parameter whose Value is null
                    // is treated as not supplied and the command fails.
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                }
                new SqlDataAdapter(command).Fill(ds);
            }
            return ds;
        }

        public DataSet ExecuteProcedureReturnDataSet(string procedureName, List<MDbParameter> parameters)
        {
            return Fill(procedureName, CommandType.StoredProcedure, parameters);
        }

        public DataTable GetTableBySql(string sql, List<MDbParameter> parameters)
        {
            // Throws when the SQL produces no result set, since Tables is then empty.
            return Fill(sql, CommandType.Text, parameters).Tables[0];
        }
    }
}
