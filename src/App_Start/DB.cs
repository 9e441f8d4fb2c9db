/*
 * Static helpers that build SQL Server commands from the ZenmeTroDB connection string and either
 * wrap them in a data adapter or run them for their side effects. Each call makes its own
 * connection. The adapter overloads leave opening and closing to the adapter when the caller fills
 * from it, while ExecuteNoQuery opens and closes the connection itself.
 */
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace  Com.ZenmeTro.M.WebStore.App_Start
{
    public class DB
    {
        /// <summary>
        /// Private constructor, so the class is used only through its static methods.
        /// </summary>
        private DB()
        {
        }

        private static SqlCommand GetSqlCommand(string cmdText, CommandType commandType, params SqlParameter[] parameters)
        {
            // Every command gets a new connection built from the ZenmeTroDB connection string; a
            // missing entry throws here.
            SqlCommand cmd = new SqlCommand(cmdText, new SqlConnection(ConfigurationManager.ConnectionStrings["ZenmeTroDB"].ConnectionString));
            cmd.CommandType = commandType;
            // parameters is null only when a caller passes null explicitly; an omitted params list
            // arrives as an empty array.
            if (parameters != null)
            {
                foreach (SqlParameter parameter in parameters)
                {
                    cmd.Parameters.Add(parameter);
                }
            }

            return cmd;
        }

        /// <summary>
        /// The overload without a command type treats cmdText as a stored procedure name.
        /// </summary>
        public static SqlDataAdapter GetSqlDataAdapter(string cmdText, params SqlParameter[] parameters)
        {
            SqlCommand cmd = GetSqlCommand(cmdText, CommandType.StoredProcedure, parameters);
            return new SqlDataAdapter(cmd);
        }

        public static SqlDataAdapter GetSqlDataAdapter(string cmdText,CommandType commandType, params SqlParameter[] parameters)
        {
            SqlCommand cmd = GetSqlCommand(cmdText, commandType, parameters);
            return new SqlDataAdapter(cmd);
        }

        public static void ExecuteNoQuery(string cmdText, CommandType commandType, params SqlParameter[] parameters)
        {
            SqlCommand cmd = GetSqlCommand(cmdText, commandType, parameters);

            try
            {
                // GetSqlCommand always supplies a new connection, so this check simply opens it.
                if (cmd.Connection.State == ConnectionState.Closed)
                {
                    cmd.Connection.Open();
                }

                cmd.ExecuteNonQuery();
            }
            finally
            {
                // Closing in finally releases the connection even when ExecuteNonQuery throws.
                if (cmd.Connection.State == ConnectionState.Open)
                {
                    cmd.Connection.Close();
                }
            }
        }
    }
}
