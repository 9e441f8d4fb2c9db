/*
 * Serializes a message model into the flat XML reply format by reflecting over the public
 * properties of its runtime type, so derived models need no serialization code of their own. ToXml
 * wraps the fragment built by PopulateXmlNode in an xml root, and PopulateXmlNode calls itself for
 * each article in a ReturnArticle[] property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;

namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 微信公众号推送的消息
    /// </summary>
    public abstract class MpXmlBaseModel
    {
        /// <summary>
        /// Writes an element for each readable, non-null public property of typeObj: int and long
        /// as plain text, strings inside CDATA, and ReturnArticle[] as Articles with one item per
        /// element. Other types are skipped, and the order follows GetProperties. Example: Content
        /// "hi" and CreateTime 5 give
        /// &lt;Content&gt;&lt;![CDATA[hi]]&gt;&lt;/Content&gt;&lt;CreateTime&gt;5&lt;/CreateTime&gt;.
        /// </summary>
        public string PopulateXmlNode(object typeObj)
        {
            Type t = typeObj.GetType();
            PropertyInfo[] pis = t.GetProperties();
            string strReturn = "";
            //遍历该类型的每个属性
            foreach (PropertyInfo pi in pis)
            {
                string strName = pi.Name;
                object value = pi == null || !pi.CanRead ? null : pi.GetValue(typeObj, null);
                if (value == null)
                    continue;
                Type valueType = value.GetType();
                if (valueType == typeof(long) || valueType == typeof(int))
                {
                    strReturn = strReturn + "<" + strName + ">" + (value == null ? null : value.ToString()) +
                                "</" + strName + ">";
                }
                else if (valueType == typeof(string))
                {
                    strReturn = strReturn + "<" + strName + "><![CDATA[" + (value == null ? null : value.ToString()) +
                                "]]></" + strName + ">";
                }
                else if (valueType.GetInterface("System.Collections.ICollection") != null)
                {
                    // Only this exact array type qualifies, so a List<ReturnArticle> passes the
                    // ICollection test but writes nothing.
                    if (valueType == typeof(ReturnArticle[]))
                    {
                        strReturn += "<Articles>";
                        var list = value as Array;
                        foreach (var obj in list)
                        {
                            strReturn += "<item>";
                            strReturn += PopulateXmlNode(obj);
                            strReturn += "</item>";
                        }
                        strReturn += "</Articles>";
                    }
                }
                else
                    continue;
            }
            return strReturn;
        }

        public string ToXml()
        {
            string result = "<xml>";
            result += PopulateXmlNode(this);
            result += "</xml>";
            return result;
        }
    }
}
