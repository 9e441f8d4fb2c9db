/*
 * Finds CB numbers by full-text search of the MainText field in a Lucene 4.8 index. The index
 * folder is named by an appSettings key and resolved against the application base directory. The
 * text is escaped before parsing, so query-syntax characters are searched literally. Results come
 * back in score order, at most max of them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Util;

namespace Com.ZenmeTro.Product.Repository
{
    /// <summary>
    /// 在化学品索引（字段 MainText，存储 CBNumber）中全文搜索，得到CB号
    /// </summary>
    public static class LuceneIndexSearch
    {
        public static string[] SearchCbNumbers(string settingKey, string text, int max)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings[settingKey]);
            List<string> result = new List<string>();
            // Blank text or a missing index folder gives an empty array rather than an exception.
            if (string.IsNullOrWhiteSpace(text) || !System.IO.Directory.Exists(path)) return result.ToArray();
            using (var dir = Lucene.Net.Store.FSDirectory.Open(path))
            using (var reader = DirectoryReader.Open(dir))
            {
                IndexSearcher searcher = new IndexSearcher(reader);
                QueryParser parser = new QueryParser(LuceneVersion.LUCENE_48, "MainText", new StandardAnalyzer(LuceneVersion.LUCENE_48));
                Query query = parser.Parse(QueryParserBase.Escape(text));
                foreach (ScoreDoc sd in searcher.Search(query, max).ScoreDocs)
                {
                    // A hit without a stored CBNumber adds null to the result.
                    result.Add(searcher.Doc(sd.Doc).Get("CBNumber"));
                }
            }
            return result.ToArray();
        }
    }
}
