/*
 * Contract that Database implements: a stored procedure into a DataSet, or text SQL into one
 * DataTable.
 */
using System.Collections.Generic;
using System.Data;

namespace Com.ZenmeTro.MDatabase
{
    public interface IDatabase
    {
        DataSet ExecuteProcedureReturnDataSet(string procedureName, List<MDbParameter> parameters);

        DataTable GetTableBySql(string sql, List<MDbParameter> parameters);
    }
}
