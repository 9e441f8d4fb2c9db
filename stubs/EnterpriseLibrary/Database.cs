// Stand-in for Enterprise Library Data (Microsoft.Practices.EnterpriseLibrary.Data, not served by
// the package registry): a Database named after a <connectionStrings> entry, over System.Data.SqlClient,
// with the members the code calls.
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string name)
        {
            // Always builds a SQL Server database, whatever the entry's providerName says;
            // Enterprise Library chooses the provider from that attribute.
            return new Database(ConfigurationManager.ConnectionStrings[name].ConnectionString);
        }
    }

    public class Database
    {
        private readonly string _connectionString;

        public Database(string connectionString)
        {
            _connectionString = connectionString;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            return new SqlCommand(query) { CommandType = CommandType.Text };
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new SqlCommand(storedProcedureName) { CommandType = CommandType.StoredProcedure };
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Value = value ?? System.DBNull.Value;
            command.Parameters.Add(parameter);
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet ds = new DataSet();
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                command.Connection = connection;
                new SqlDataAdapter((SqlCommand)command).Fill(ds);
            }
            return ds;
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteScalar();
            }
        }
    }
}
