/*
 * Converts objects to and from XML text with XmlSerializer. Deserialize reads a string into the
 * given type and wraps any failure in an exception that carries the input and a byte-order-mark
 * check. Serialize writes UTF-8 text with no namespace declarations, can prune empty leaf
 * elements, and then puts the caller's encoding name in the declaration. The Encoding arguments
 * only affect that check and that label; the text itself is always handled as a .NET string.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using System.Text;



namespace BaseUtilsNew
{

    /// <summary>
    /// xml序列化与反序列化
    /// </summary>
    public class XMLHelper
    {
        /// <summary> 
        ///XML格式的字符串转换为对象。
        /// </summary>
        /// <param name="Xml">XML格式的字符串</param>
        /// <param name="ThisType">对象的类型</param>
        /// <returns>返回转换后的对象，出错时返回null</returns>
        public static object Deserialize(string Xml, Type ThisType, Encoding encoding = null)
        {
            // Null or empty input returns null without building a serializer; any other parse
            // failure throws.
            if (string.IsNullOrEmpty(Xml))
            {
                return null;
            }

            if (encoding == null)
                encoding = Encoding.UTF8;

            XmlSerializer SerializeThis = new XmlSerializer(ThisType);
            object reval;
            try
            {
                using (StringReader r = new StringReader(Xml))
                {
                    // Reading from a StringReader ignores the encoding named in the XML
                    // declaration.
                    reval = SerializeThis.Deserialize(r);
                }
            }
            catch (Exception ex)
            {
                bool containsEncodingHeader = false;
                if (Xml != null)
                {
                    // Tests whether the text starts with the encoding's preamble decoded as UTF-8,
                    // and only reports the result in the message.
                    if (Xml.StartsWith(Encoding.UTF8.GetString(encoding.GetPreamble()), StringComparison.Ordinal))
                    {
                        containsEncodingHeader = true;
                    }
                }
                throw new ApplicationException(string.Format("Couldn't parse XML: '{0}'; Contains BOM: {1}; Type: {2}.", Xml, containsEncodingHeader, ThisType.FullName), ex);
            }

            return reval;
        }

        /// <summary>
        /// 实体类转换xml
        /// </summary>
        /// <param name="ObjectToSerialize"></param>
        /// <returns></returns>
        public static string Serialize(object ObjectToSerialize, Encoding encoding = null)
        {
            // Defaults to removing empty elements.
            return Serialize(ObjectToSerialize, true, encoding);
        }

        /// <summary>
        /// 实体类转换xml  带是否移除xml默认为空的节点
        /// </summary>
        /// <param name="ObjectToSerialize"></param>
        /// <param name="encoding"></param>
        /// <param name="isRemoveEmptyNodes">是否移除xml默认为空的节点</param>
        /// <returns></returns>
        public static string Serialize(object ObjectToSerialize, bool isRemoveEmptyNodes, Encoding encoding = null)
        {
            string xmlString = null;
            if (encoding == null)
                encoding = Encoding.UTF8;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());

                XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();

                // One empty prefix-to-namespace pair stops the serializer from writing the xsi and
                // xsd declarations on the root.
                xmlSerializerNamespaces.Add(string.Empty, string.Empty);



                using (MemoryStream memoryStream = new MemoryStream())
                {

                    // Writes UTF-8 without a BOM, so the bytes are decoded below as UTF-8 whatever
                    // encoding the caller names.
                    XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false));

                    xmlTextWriter.Formatting = Formatting.None;




                    xmlSerializer.Serialize(xmlTextWriter, ObjectToSerialize, xmlSerializerNamespaces);


                    xmlTextWriter.Flush();

                    xmlTextWriter.Close();

                    xmlString = Encoding.UTF8.GetString(memoryStream.ToArray());
                }


            }
            catch (Exception ex)
            {
                throw new ApplicationException("Couldn't Serialize Object:" + ObjectToSerialize.GetType().Name, ex);

            }
            // The serializer wrote a declaration into the text, so doc.Declaration can be
            // relabelled below.
            XDocument doc = XDocument.Parse(xmlString);
            if (isRemoveEmptyNodes)
            {
                //删除空节点
                doc.Root.Descendants().Where(e => (e.IsEmpty || string.IsNullOrWhiteSpace(e.Value)) && !e.HasAttributes && !e.HasElements).Remove();
            }
            // Only the label changes: UTF-8 becomes "utf-8", and the returned string is still a
            // .NET string.
            doc.Declaration.Encoding = encoding.HeaderName;
            // doc.ToString() leaves out the declaration and indents the output, so the declaration
            // is added back in front, and the result is indented despite Formatting.None.
            string xml = doc.Declaration.ToString() + doc.ToString();
            return xml;

        }
    }

}
