/*
 * Parses the XML of an Apple plist into an ordered list of key-value pairs. It reads the first
 * dict element and recurses into nested dicts through the private constructor. ILogicDataStorage
 * declares loading either from a parsed PList or from a path.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace PelbeLor.Library.Data {
	public interface ILogicDataStorage {
		void Load(PList plist);
		void Load(string path);
	}

	/// <summary>
	/// The top dictionary of an Apple plist, its keys in file order; a value is a string, an int or a
	/// nested PList.
	/// </summary>
	public class PList : IEnumerable<KeyValuePair<string, object>> {
		List<KeyValuePair<string, object>> m_entries = new List<KeyValuePair<string, object>>();

		public PList(XmlReader reader) {
			// Skips ahead to the first dict element, past the plist root element.
			reader.ReadToFollowing("dict");
			ReadDict(reader);
		}

		PList() {
		}

		public object this[string key] {
			// Linear search: a missing key finds the default pair and so gives null, and a
			// duplicate key gives its first value.
			get { return m_entries.Find(entry => entry.Key == key).Value; }
		}

		void ReadDict(XmlReader reader) {
			// An empty <dict/> has no end tag, so a single Read moves past it.
			if (reader.IsEmptyElement) {
				reader.Read();
				return;
			}
			reader.Read();
			// Each pass reads a key element and then its value element; the loop stops at the
			// dict's end tag, which the last Read consumes.
			while (reader.MoveToContent() == XmlNodeType.Element) {
				string key = reader.ReadElementContentAsString();
				reader.MoveToContent();
				m_entries.Add(new KeyValuePair<string, object>(key, ReadValue(reader)));
			}
			reader.Read();
		}

		static object ReadValue(XmlReader reader) {
			switch (reader.Name) {
			case "dict":
				PList dict = new PList();
				dict.ReadDict(reader);
				return dict;
			case "integer":
				return reader.ReadElementContentAsInt();
			default:
				// Every tag other than dict and integer comes back as the element's text.
				return reader.ReadElementContentAsString();
			}
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() {
			return m_entries.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
