/*
 * Builds the same two-level catalog as DEIndexChemicalCatalog, but with type "E" at the root.
 * GetChemicalCatalog runs LP_MT_ChemBookProductMainClassUnicode_ByParentMCID with parent 0, turns
 * each returned row into a ChemicalCatalogViewModel, and fills its Chemicals by calling
 * GetChemicals with that row's MCID and Type. GetChemicals runs the same procedure and maps each
 * row to a name and CB number. Each query makes its own connection, which the adapter opens and
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// Static class; GetChemicalCatalog is its only public entry point.
    /// </summary>
    public static class JPIndexChemicalCatalog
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
            // "E" is the only value that separates this root query from the one in
            // DEIndexChemicalCatalog.
            myComm.Parameters["@Type"].Value = "E";

          

            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(myComm);
            DataTable docTable = new DataTable();
            // The adapter opens and closes myConn around this Fill; nothing else touches the
            // connection.
            sqlDataAdapter.Fill(docTable);
            DataRowCollection rowCollection = docTable.Rows;
            // Sized to the row count; an empty result yields an empty list.
            IList<ChemicalCatalogViewModel> chemilcalClassifies = new List<ChemicalCatalogViewModel>(rowCollection.Count);
            foreach (DataRow dataRow in rowCollection)
            {
                ChemicalCatalogViewModel classify = new ChemicalCatalogViewModel();
                classify.Name = dataRow["MCName"].ToString();
                // Type is read from the row rather than reused as "E", and this read value is what
                // the child query receives.
                classify.Type = dataRow["Type"].ToString();
                classify.Id = dataRow["MCID"].ToString();

                // Each category adds a round trip: with 10 categories the procedure runs 11 times.
                classify.Chemicals = GetChemicals(classify.Name, classify.Id, classify.Type);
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
            // id is text but the parameter is Int; conversion happens at execution and fails for
            // non-numeric text.
            myComm.Parameters["@ParentMCID"].Value = id;

            myComm.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar, 10));
            // The child query reuses the parent row's Type value.
            myComm.Parameters["@Type"].Value = type;

            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(myComm);
            DataTable docTable = new DataTable();
            sqlDataAdapter.Fill(docTable);
            DataRowCollection rowCollection = docTable.Rows;
            IList<ChemicalSummaryOfCatalogViewModel> chemilcalClassifies = new List<ChemicalSummaryOfCatalogViewModel>(rowCollection.Count);
            foreach (DataRow dataRow in rowCollection)
            {
                ChemicalSummaryOfCatalogViewModel classify = new ChemicalSummaryOfCatalogViewModel();
                // Null columns come back as empty strings via ToString.
                classify.Name = dataRow["MCName"].ToString();
                classify.CBNumber = dataRow["Compare_TEXT"].ToString();
                chemilcalClassifies.Add(classify);
            }

            return chemilcalClassifies;
        }
    }
}
