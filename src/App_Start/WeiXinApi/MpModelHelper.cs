/*
 * Turns a flat XML message into a typed model. The XML is loaded into a DataSet, and AutoMapper's
 * static Mapper converts the first row of the first table to T, which needs a DataRow-to-T map
 * configured elsewhere.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;

namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 微信公众号模型帮助类
    /// </summary>
    public class MpModelHelper
    {

        /// <summary>
        /// 从xml字符串中提取模型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static T FromXml<T>(string xml) where T : class,new()
        {
            try
            {
                DataSet ds = new DataSet();
                ds.ReadXml(XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
                DataRow dr = ds.Tables[0].Rows[0];
                return AutoMapper.Mapper.Map<DataRow, T>(dr);
            }
            catch (Exception)
            {
                // Empty or malformed XML, a DTD, a table with no rows or a failed mapping all end
                // here, so the caller gets null instead of an exception.
                return null;
            }
        }
    }
}
