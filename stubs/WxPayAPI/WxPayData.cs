// Stands in for WxPayData of the WeChat Pay SDK (WxPayAPI, NJKK merchant copy): the ordered
// parameter set sent to and read from the WeChat Pay API as <xml> messages.
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace WxPayAPI
{
    /// <summary>
    /// ToXml puts every value, null included, in CDATA, where the SDK writes ints bare and throws
    /// on a null value; FromXml also skips the SDK's sign check.
    /// </summary>
    public class WxPayData
    {
        private readonly SortedDictionary<string, object> m_values = new SortedDictionary<string, object>();

        public void SetValue(string key, object value)
        {
            m_values[key] = value;
        }

        public object GetValue(string key)
        {
            object value;
            m_values.TryGetValue(key, out value);
            return value;
        }

        public string ToXml()
        {
            StringBuilder xml = new StringBuilder("<xml>");
            foreach (KeyValuePair<string, object> pair in m_values)
            {
                xml.Append("<" + pair.Key + "><![CDATA[" + pair.Value + "]]></" + pair.Key + ">");
            }
            return xml.Append("</xml>").ToString();
        }

        public void FromXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlNode node in doc.FirstChild.ChildNodes)
            {
                m_values[node.Name] = node.InnerText;
            }
        }

        public string ToJson()
        {
            StringBuilder json = new StringBuilder("{");
            foreach (KeyValuePair<string, object> pair in m_values)
            {
                json.Append((json.Length > 1 ? "," : "") + "\"" + pair.Key + "\":\"" + (pair.Value + "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
            }
            return json.Append("}").ToString();
        }
    }
}
