/*
 * Stores language data as XML: a root "language" element with a name attribute and one "item"
 * element per public field of DbLanguage, holding the field's name and its string value. Saving
 * walks DbLanguage's fields by reflection. Loading sets back only the fields whose names match an
 * item that has both attributes. Each instance is bound to one file path: it reads the display
 * name at construction and loads the data into a DbLanguage only on request. Equals accepts a
 * plain string and compares it with the display name, so an instance can be matched against a
 * stored name.
 */
namespace Application.Modules
{
    using System;
    using System.Xml;
    using Application.Database;
    using System.Reflection;
    using System.IO;

    /// <summary>
    /// 言語モジュールです。
    /// </summary>
    internal sealed class MdLanguage
    {
        /// <summary>
        /// データ名を取得します。
        /// </summary>
        public string DataName
        {
            get { return this.data_name_; }
        }

        /// <summary>
        /// ファイルパスを取得します。
        /// </summary>
        public string FilePath
        {
            get { return this.file_path_; }
        }

        /// <summary>
        /// 文字列形式を取得します。
        /// </summary>
        public override string ToString()
        {
            // Lists that hold these instances show them by their display name.
            return this.DataName;
        }

        /// <summary>
        /// 指定したオブジェクトと、現在のオブジェクトが等しいかを判定します。
        /// </summary>
        /// <param name="obj">比較対象オブジェクト</param>
        public override bool Equals(object obj)
        {
            if (obj is string)
            {
                // The comparison is ordinal and case-sensitive. Any argument that is not a string
                // falls back to reference equality.
                return ((string)obj == this.data_name_);
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// このオブジェクトのハッシュ値を返します。
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// ファイルに言語データを保存します。
        /// </summary>
        /// <param name="path">保存ファイルパス</param>
        /// <param name="language">言語データ</param>
        public static void Save(string path, string name, DbLanguage language)
        {
            // Any missing argument returns without writing and without creating or touching the
            // file.
            if (path     == null ||
                path     .Length == 0 ||
                name     == null ||
                name     .Length == 0 ||
                language == null)
            {
                return;
            }

            // FileMode.Create replaces an existing file entirely, so no old items survive the
            // save.
            using (var stream = new FileStream(path, FileMode.Create))
            {
                SaveXml(stream, name, language);
            }
        }

        /// <summary>
        /// XMLに言語データを保存します。
        /// </summary>
        /// <param name="stream">保存ストリーム</param>
        /// <param name="language">言語データ</param>
        private static void SaveXml(Stream stream, string name, DbLanguage language)
        {
            var settings = new XmlWriterSettings();
            // Keeps the XML declaration and indents nested elements by two spaces.
            settings.OmitXmlDeclaration = false;
            settings.Indent             = true;
            settings.IndentChars        = "  ";

            using (var writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(XML_TAG);
                writer.WriteStartAttribute(XML_NAME);
                writer.WriteValue(name);
                writer.WriteEndAttribute();

                // 言語データを上から順に保存する.
                foreach (var field in typeof(DbLanguage).GetFields())
                {
                    SaveItem(writer, field.Name, field.GetValue(language) as string);
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// XMLに特定情報を保存します。
        /// </summary>
        /// <param name="writer">XML書込み</param>
        /// <param name="name">項目名</param>
        /// <param name="value">項目値</param>
        private static void SaveItem(XmlWriter writer, string name, string value)
        {
            // Writes one element in the form item name="field" data="value".
            writer.WriteStartElement(XML_ITEM);
            writer.WriteStartAttribute(XML_ITEM_NAME);
            writer.WriteValue(name);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute(XML_ITEM_DATA);
            writer.WriteValue(value);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        /// <summary>
        /// ファイルから言語のファイル名を読込みます。
        /// </summary>
        /// <param name="path">読込みパス</param>
        public static string LoadName(string path)
        {
            // Null or missing paths give an empty name.
            if (path == null)
            {
                return "";
            }

            if (!File.Exists(path))
            {
                return "";
            }

            // The file name without its extension is the fallback. For example, lang1.xml without
            // a name attribute gives "lang1".
            string name    = Path.GetFileNameWithoutExtension(path);
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;

                using (var reader = XmlReader.Create(stream, settings))
                {
                    // The whole document is read, and each "language" element that carries a name
                    // attribute overwrites the name, so the last one wins. Malformed XML throws an
                    // XmlException out of this loop.
                    while (reader.Read())
                    {
                        if (reader.Name == XML_TAG)
                        {
                            if (reader.MoveToAttribute(XML_NAME))
                            {
                                name = reader.Value;
                            }
                        }
                    }
                }
            }

            return name;
        }

        /// <summary>
        /// ファイルから言語データを読込みます。
        /// </summary>
        /// <param name="path">読込みパス</param>
        /// <param name="language">言語データ出力先</param>
        public static void LoadData(string path, DbLanguage language)
        {
            // Each invalid input returns quietly and leaves the target DbLanguage unchanged.
            if (language == null)
            {
                return;
            }

            if (path == null)
            {
                return;
            }

            if (!File.Exists(path))
            {
                return;
            }

            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                LoadDataXml(stream, language);
            }
        }

        /// <summary>
        /// XMLから言語データを読込みます。
        /// </summary>
        /// <param name="stream">読込みストリーム</param>
        /// <param name="language">言語データ出力先</param>
        private static void LoadDataXml(Stream stream, DbLanguage language)
        {
            var settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;

            using (var reader = XmlReader.Create(stream, settings))
            {
                while (reader.Read())
                {
                    // Every start element is handed on, and LoadDataItem ignores those that are
                    // not "item" elements.
                    if (reader.IsStartElement())
                    {
                        LoadDataItem(reader, language);
                    }
                }
            }
        }

        /// <summary>
        /// XMLから特定情報を取得します。
        /// </summary>
        /// <param name="reader">XML読込み</param>
        /// <param name="language">言語データ出力先</param>
        private static void LoadDataItem(XmlReader reader, DbLanguage language)
        {
            if (reader.Name != XML_ITEM)
            {
                return;
            }

            string name  = null;
            string value = null;

            if (reader.MoveToAttribute(XML_ITEM_NAME))
            {
                name = reader.Value;
            }
            if (reader.MoveToAttribute(XML_ITEM_DATA))
            {
                value = reader.Value;
            }

            // An item missing either attribute is skipped, so its field keeps whatever value it
            // had before loading.
            if (name == null)
            {
                return;
            }

            if (value == null)
            {
                return;
            }

            // GetField finds only public fields, by exact, case-sensitive name, so unknown keys
            // are ignored. The fields are expected to be strings, because the value is assigned as
            // a string.
            var field = typeof(DbLanguage).GetField(name);
            if (field == null)
            {
                return;
            }

            // Writes straight into the given DbLanguage object, so a load layered over defaults
            // leaves any untranslated fields at their defaults.
            field.SetValue(language, value);
        }

        /// <summary>
        /// MdLanguageクラスの新しいインスタンスを構築します。
        /// </summary>
        /// <param name="path">ファイルパス</param>
        public MdLanguage(string path)
        {
            // The file is opened during construction to read its name. A path that is missing at
            // that moment gives an empty DataName.
            this.file_path_ = path;
            this.data_name_ = LoadName(path);
        }

        /// <summary>
        /// 存在するかどうかを取得します。
        /// </summary>
        public bool Exists
        {
            // Checked on every read, so the result follows the file being added or removed later.
            get { return File.Exists(this.FilePath); }
        }

        /// <summary>
        /// データを読込みます。
        /// </summary>
        /// <param name="language">言語データ出力先</param>
        public void LoadData(DbLanguage language)
        {
            // Loads from the path stored at construction and uses the same checks as the static
            // overload.
            LoadData(this.file_path_, language);
        }

        // XMLタグ情報
        private const string XML_TAG       = "language"; // タグ名
        /// <summary>
        /// XML_NAME and XML_ITEM_NAME share the text "name" but apply to different elements.
        /// </summary>
        private const string XML_NAME      = "name";     // タグの属性「name」
        private const string XML_ITEM      = "item";     // タグ名
        private const string XML_ITEM_NAME = "name";     // アイテムの属性「name」
        private const string XML_ITEM_DATA = "data";     // タグの属性「data」

        // 変数
        private string      file_path_;   // ファイルパス
        private string      data_name_;   // データ名
    }
}
