/*
 * Writes an object's public property values to XML and reads them back into an existing object.
 * Save names the root element with the object's ToString result and writes one child element per
 * property. Load accepts a document only when its root name equals that same string. It then sets
 * each writable property whose name matches a child element. Both path overloads open a file
 * stream and hand it to the stream overloads, which do the work.
 */
using System;
using System.Xml;
using System.Reflection;
using System.IO;

namespace SDK.Serializer
{
    public sealed class XmlSerializer
    {
        public static void Save(object data, string path)
        {
            if (data == null) return;
            if (path == null) return;
            if (path.Length == 0) return;
            // FileMode.Create truncates an existing file, so an earlier save is replaced in full.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                Save(data, fs);
            }
        }

        public static void Save(object data, Stream stream)
        {
            if (data == null) return;
            if (stream == null) return;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            settings.IndentChars = "  ";
            using (XmlWriter xw = XmlWriter.Create(stream, settings))
            {
                xw.WriteStartDocument();
                // Load compares the root name with data.ToString() again, so a type whose ToString
                // varies loads nothing back.
                xw.WriteStartElement(data.ToString());
                //获取所有的属性
                foreach (PropertyInfo pi in data.GetType().GetProperties())
                {
                    xw.WriteStartElement(pi.Name);
                    // Each property value goes through XmlWriter.WriteValue, so a type it cannot
                    // write throws out of Save; a null value leaves the element empty.
                    object value = pi.GetValue(data, null);
                    if (value != null)
                    {
                        xw.WriteValue(value);
                    }
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndDocument();
            }
        }

        public static void Load(object data, string path)
        {
            if (data == null) return;
            if (path == null) return;
            if (path.Length == 0) return;
            // A missing file returns silently and leaves every property of data as it was.
            if (!File.Exists(path)) return;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                Load(data, fs);
            }
        }

        public static void Load(object data, Stream stream)
        {
            if (data == null) return;
            if (stream == null) return;
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by the XML are not fetched.
            doc.XmlResolver = null;
            try
            {
                // Any exception up to the swallowing catch ends loading quietly, so properties set
                // before it keep their new values.
                doc.Load(stream);
                XmlElement em = doc.DocumentElement;
                if (em == null) return;
                //根节点名称不同，不加载       
                if (em.Name != data.ToString()) return;
                //获得所有子节点
                foreach (XmlNode node in em.ChildNodes)
                {
                    // Text or comment children cast to null and are skipped by LoadOne.
                    LoadOne(data, node as XmlElement);
                }
            }
            catch (Exception) { }
        }

        private static void LoadOne(object data, XmlElement em)
        {
            if (data == null) return;
            if (em == null) return;
            //获得属性
            PropertyInfo pi = data.GetType().GetProperty(em.Name);
            if (pi == null) return;
            if (!pi.CanWrite) return;
            object obj = Converter.String2Object.Encode(em.InnerText, pi.PropertyType);
            // A null conversion result leaves the property at its current value.
            if (obj == null) return;
            pi.SetValue(data, obj, null);
        }

    }
}
