/*
 * Reads a two-level product catalog through the stored procedure
 * LP_MT_ChemBookProductMainClassUnicode_ByParentMCID. GetChemicalCatalog calls it with parent 0
 * and type "F" to get category rows, then for each row calls GetChemicals, which runs the same
 * procedure with that row's MCID and Type to get its entries. The result is a list of
 * ChemicalCatalogViewModel, each carrying its entries in Chemicals. Every query makes its own
 * connection, which the adapter opens and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// Non-static class with only static members; its methods are called on the type.
    /// </summary>
    public class DEIndexChemicalCatalog
    {
        public static IList<ChemicalCatalogViewModel> GetChemicalCatalog()
        {
            String m_strConn = ConfigurationManager.ConnectionStrings["ZenmeTroDB"].ConnectionString;

            SqlConnection myConn = new SqlConnection(m_strConn);
            SqlCommand myComm = new SqlCommand("LP_MT_ChemBookProductMainClassUnicode_ByParentMCID", myConn);
            myComm.CommandType = CommandType.StoredProcedure;
            myComm.Parameters.Add(new SqlParameter("@ParentMCID", SqlDbType.Int, 8));
            myComm.Parameters["@ParentMCID"].Value = 0;

            myComm.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar, 10));
            myComm.Parameters["@Type"].Value = "F";

            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(myComm);
            DataTable docTable = new DataTable();
            // Fill opens the closed connection and closes it again when done.
            sqlDataAdapter.Fill(docTable);
            DataRowCollection rowCollection = docTable.Rows;
            // Capacity is set to the row count; no rows gives an empty list, not null.
            IList<ChemicalCatalogViewModel> chemilcalClassifies = new List<ChemicalCatalogViewModel>(rowCollection.Count);
            foreach (DataRow dataRow in rowCollection)
            {
                ChemicalCatalogViewModel classify = new ChemicalCatalogViewModel();
                // A database null in any of these columns becomes an empty string through
                // ToString.
                classify.Name = dataRow["MCName"].ToString();
                classify.Type = dataRow["Type"].ToString();
                classify.Id = dataRow["MCID"].ToString();

                // One extra procedure call per category: three categories cost four calls in
                // total.
                classify.Chemicals = GetChemicals(classify.Name,classify.Id,classify.Type);
                chemilcalClassifies.Add(classify);
            }

            return chemilcalClassifies;
        }

        private static IList<ChemicalSummaryOfCatalogViewModel> GetChemicals(string name, string id, string type)
        {
            String m_strConn = ConfigurationManager.ConnectionStrings["ZenmeTroDB"].ConnectionString;

            SqlConnection myConn = new SqlConnection(m_strConn);
            SqlCommand myComm = new SqlCommand("LP_MT_ChemBookProductMainClassUnicode_ByParentMCID", myConn);
            myComm.CommandType = CommandType.StoredProcedure;
            myComm.Parameters.Add(new SqlParameter("@ParentMCID", SqlDbType.Int, 8));
            // The string Id goes into an Int parameter and is converted when the command runs, so
            // it must hold integer text.
            myComm.Parameters["@ParentMCID"].Value = id;

            myComm.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar, 10));
            // Children are requested with the parent row's own Type value, not the fixed "F" of
            // the root call.
            myComm.Parameters["@Type"].Value = type;

            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(myComm);
            DataTable docTable = new DataTable();
            sqlDataAdapter.Fill(docTable);
            DataRowCollection rowCollection = docTable.Rows;
            IList<ChemicalSummaryOfCatalogViewModel> chemilcalClassifies = new List<ChemicalSummaryOfCatalogViewModel>(rowCollection.Count);
            foreach (DataRow dataRow in rowCollection)
            {
                ChemicalSummaryOfCatalogViewModel classify = new ChemicalSummaryOfCatalogViewModel();
                classify.Name = dataRow["MCName"].ToString();
                // The Compare_TEXT column supplies the entry's CBNumber.
                classify.CBNumber = dataRow["Compare_TEXT"].ToString(); 
                chemilcalClassifies.Add(classify);
            }

            return chemilcalClassifies;
        }
    }
}
