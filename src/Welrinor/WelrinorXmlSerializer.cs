/*
 * Generic helpers that turn an object into an XML string with XmlSerializer and read one back,
 * logging each call through WelrinorLog.Dbg.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace Welrinor {
	public class WelrinorXmlSerializer {
		public WelrinorXmlSerializer ()
		{
			
		}

		public static string Serialize<T>(T obj)
		{
			var xmlSerializer = new XmlSerializer(typeof(T));
			var strBuilder = new StringBuilder();
			// Disposing the writer ends serialization before the builder is read for the logged
			// size and the result.
			using (var writer = new StringWriter(strBuilder))
				xmlSerializer.Serialize(writer, obj);
			
			WelrinorLog.Dbg ("[success] Xml Serializing object "+obj.GetType ().ToString ()+ " size: "+strBuilder.Length );
			return strBuilder.ToString ();
		}

		public static T Deserialize<T>(string objString)
		{
			WelrinorLog.Dbg ("Xml De Serializing object of "+typeof (T).ToString());
			var xmlSerializer = new XmlSerializer(typeof(T));
			var settings = new XmlReaderSettings();
			// With no resolver, the reader does not fetch external resources that the XML refers
			// to, such as external DTDs.
			settings.XmlResolver = null;
			T obj;
			using (var reader = new StringReader(objString))
			using (var xmlReader = XmlReader.Create(reader, settings))
				obj = (T)xmlSerializer.Deserialize(xmlReader);
			
			return obj;
		}
	}
}
