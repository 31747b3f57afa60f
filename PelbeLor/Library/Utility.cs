using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace PelbeLor.Library {
	public static class Utility {
		public static string BytesToBase64String(byte[] bytes) {
			return Convert.ToBase64String(bytes);
		}

		/// <summary>
		/// Text that is not base64 gives no bytes.
		/// </summary>
		public static byte[] Base64StringToBytes(string text) {
			try {
				return Convert.FromBase64String(text);
			}
			catch (FormatException) {
				return new byte[0];
			}
		}
	}

	/// <summary>
	/// Binary XML of a data contract; a [Serializable] class keeps all its fields.
	/// </summary>
	public static class BinaryUtil<T> where T : class {
		static readonly DataContractSerializer s_serializer = new DataContractSerializer(typeof(T));

		public static byte[] Serialize(T data) {
			using (MemoryStream stream = new MemoryStream()) {
				using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(stream)) {
					s_serializer.WriteObject(writer, data);
				}
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Bytes it cannot read give null.
		/// </summary>
		public static T Deserialize(byte[] bytes) {
			try {
				using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(bytes, XmlDictionaryReaderQuotas.Max)) {
					return (T)s_serializer.ReadObject(reader);
				}
			}
			catch (Exception e) when (e is SerializationException || e is XmlException) {
				return null;
			}
		}
	}
}
