/*
 * Wraps keyword matches in text for display. The keyword goes through the same StandardAnalyzer
 * that ChemicalIndexer uses for MainText, and its tokens form one case-insensitive regular
 * expression.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Analysis.TokenAttributes;
using Lucene.Net.Util;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// 关键词高亮：把关键词切分成词（原用盘古分词，这里用 Lucene 的 StandardAnalyzer），
    /// 文本中出现的每个词（不分大小写）包上 preTag / postTag。
    /// </summary>
    public static class PanGuExtend
    {
        public static string HighLight(string text, string keyword, string preTag, string postTag)
        {
            // Empty text or an empty keyword returns the text untouched, null included.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(keyword))
            {
                return text;
            }
            List<string> words = new List<string>();
            using (Analyzer analyzer = new StandardAnalyzer(LuceneVersion.LUCENE_48))
            using (TokenStream stream = analyzer.GetTokenStream("MainText", keyword))
            {
                ICharTermAttribute term = stream.AddAttribute<ICharTermAttribute>();
                stream.Reset();
                while (stream.IncrementToken())
                {
                    words.Add(term.ToString());
                }
                stream.End();
            }
            // A keyword made only of punctuation or English stop words yields no tokens, so the
            // text comes back unchanged.
            if (words.Count == 0)
            {
                return text;
            }
            // Longer words come first because .NET alternation takes the first branch that matches
            // at a position. For "acid acidity" the pattern is "acidity|acid", so "Acidity"
            // becomes one tagged run.
            string pattern = string.Join("|", words.Distinct().OrderByDescending(w => w.Length).Select(Regex.Escape));
            return Regex.Replace(text, pattern, m => preTag + m.Value + postTag, RegexOptions.IgnoreCase);
        }
    }
}
