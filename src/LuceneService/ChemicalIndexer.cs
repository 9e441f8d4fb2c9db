/*
 * Rebuilds four Lucene indexes from one product query. Build loads every product with its lowest
 * series number and name into a DataTable. Write then puts that table into the directory named by
 * each setting, one document per product. The indexes differ only in which localized name joins
 * the English name in MainText, and the English index adds none.
 */
using System;
using System.Data;
using System.IO;
using System.Configuration;
using Com.ZenmeTro.M.WebStore.App_Start;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.Util;

namespace Com.ZenmeTro.M.WebStore.LuceneService
{
    /// <summary>
    /// 从化学品表写 Search.Index 读的 Lucene 索引（每种语言一个目录，见 LuceneIndexDirectory* 设置）：
    /// 搜索字段 MainText（CB号、CAS、该语言名称和英文名），存储字段 CBNumber, ProdEName, ProdCName,
    /// ProdJPName, CAS, MW, MF, MDLNumber, StructureUrl, SeriesNumber, SeriesName。
    /// </summary>
    public static class ChemicalIndexer
    {
        public static int Build()
        {
            DataTable dt = new DataTable();
            // Each MIN subquery runs on its own, so for a product in several series the number and
            // name can come from different series; with no series both are DBNull.
            DB.GetSqlDataAdapter("SELECT p.CBNumber, p.ProdCName, p.ProdEName, p.ProdJPName, p.ProdDEName, p.CAS, p.MW, p.MF, p.MDLNumber, p.StructureUrl, " +
                "(SELECT MIN(sp.SeriesNumber) FROM telvalio.dbo.TelvaLioSeriesProduct sp WHERE sp.CBNumber=p.CBNumber) AS SeriesNumber, " +
                "(SELECT MIN(s.SeriesName) FROM telvalio.dbo.TelvaLioSeriesProduct sp JOIN telvalio.dbo.TelvaLioSeries s ON s.SeriesNumber=sp.SeriesNumber WHERE sp.CBNumber=p.CBNumber) AS SeriesName " +
                "FROM chembook.dbo.ChemBookProduct p ORDER BY p.CBNumber", CommandType.Text).Fill(dt);
            Write("LuceneIndexDirectory", dt, "ProdCName");
            Write("LuceneIndexDirectoryEN", dt, null);
            Write("LuceneIndexDirectoryJP", dt, "ProdJPName");
            Write("LuceneIndexDirectoryDE", dt, "ProdDEName");
            // Returns the product count, which is also the number of documents in each index.
            return dt.Rows.Count;
        }

        private static void Write(string setting, DataTable dt, string nameColumn)
        {
            // A relative setting value is taken under the application base directory, while an
            // absolute value replaces it in Path.Combine.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings[setting]);
            using (FSDirectory dir = FSDirectory.Open(path))
            using (IndexWriter writer = new IndexWriter(dir, new IndexWriterConfig(LuceneVersion.LUCENE_48, new StandardAnalyzer(LuceneVersion.LUCENE_48)) { OpenMode = OpenMode.CREATE }))
            {
                foreach (DataRow row in dt.Rows)
                {
                    Document doc = new Document();
                    foreach (string field in new[] { "CBNumber", "ProdEName", "ProdCName", "ProdJPName", "CAS", "MW", "MF", "MDLNumber", "StructureUrl", "SeriesNumber", "SeriesName" })
                    {
                        // DBNull becomes an empty string. ProdDEName is not stored and only feeds
                        // the German MainText.
                        doc.Add(new StoredField(field, row[field].ToString()));
                    }
                    // For the JP index, "CB001", "1-23-4", "NameJ" and "NameE" give "CB001 1-23-4
                    // NameJ NameE".
                    string mainText = row["CBNumber"] + " " + row["CAS"] + " " + (nameColumn == null ? "" : row[nameColumn] + " ") + row["ProdEName"];
                    doc.Add(new TextField("MainText", mainText, Field.Store.NO));
                    writer.AddDocument(doc);
                }
                writer.Commit();
            }
        }
    }
}
