/*
 * Saves objects to XML and loads them from XML with XmlSerializer, by file path or by stream.
 * Saving returns silently on a null or empty path or a null object, and lets serializer errors
 * through. Loading returns null for a bad path, a missing file, or any error while reading.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;



namespace SDK.General
{
	public sealed class Serializer
	{
		public static void Save(String path, Object obj)
		{
			if (path == null) {
				return;
			}

			if (path.Length == 0) {
				return;
			}

			if (obj == null) {
				return;
			}

			String directory_path = Path.GetDirectoryName(path);
			// Creates missing parent folders; a bare file name has none to create.
			if (!String.IsNullOrEmpty(directory_path) && !Directory.Exists(directory_path)) {
				Directory.CreateDirectory(directory_path);
			}

			// The object is serialized in memory first, so a failure leaves an existing file as it
			// was.
			using (MemoryStream memory = new MemoryStream()) {
				Save(memory, obj);
				File.WriteAllBytes(path, memory.ToArray());
			}
		}

		public static void Save(System.IO.Stream stream, Object obj)
		{
			if (stream == null) {
				return;
			}

			if (obj == null) {
				return;
			}

			// An error reaches the caller.
			XmlSerializer xmlserial = new XmlSerializer(obj.GetType());
			// Serialized with the object's runtime type, so Load must be given that type.
			xmlserial.Serialize(stream, obj);
		}

		public static Object Load(String path, Type type)
		{
			if (path == null) {
				return null;
			}

			if (path.Length == 0) {
				return null;
			}

			// A missing file gives null, the same as a file that fails to read.
			if (!File.Exists(path)) {
				return null;
			}

			using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				return Load(file, type);
			}
		}

		public static Object Load(System.IO.Stream stream, Type type)
		{
			if (stream == null) {
				return null;
			}

			try {
				XmlSerializer xmlserial = new XmlSerializer(type);
				XmlReaderSettings settings = new XmlReaderSettings();
				// DTDs are refused and no external resources are resolved while reading.
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(stream, settings)) {
					return xmlserial.Deserialize(reader);
				}
			}
			catch (Exception) {
				// Every failure, including a type mismatch, comes back as null.
				return null;
			}
		}
	}
}
