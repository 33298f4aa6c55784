/*
 * Defines a base for binary serializers of a family of types derived from T, where each derived
 * converter lists its concrete types and registers one writer and one reader per type. Every
 * message is a four-byte global label, then a one-byte type id, then the body produced by that
 * type's writer. Deserialize checks the label, maps the id back to a type and hands the reader to
 * the registered reader function. The protected Write and Read helpers pair up so that lists and
 * dictionaries are written as a count followed by their items.
 */
namespace UtilsLib {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	public abstract class BinaryConverter<T> {
		/// <summary>
		/// Written at the start of every message; Deserialize rejects any message whose label
		/// differs.
		/// </summary>
		private readonly int GlobalLabel;

		private readonly Dictionary<byte, Type> ByteToType = new Dictionary<byte, Type>();
		private readonly Dictionary<Type, byte> TypeToByte = new Dictionary<Type, byte>();
		private readonly Dictionary<Type, Action<BinaryWriter, object>> WriterDictionary = new Dictionary<Type, Action<BinaryWriter, object>>();
		private readonly Dictionary<Type, Func<BinaryReader, T>> ReaderDictionary = new Dictionary<Type, Func<BinaryReader, T>>();

		/// <summary>
		/// Type ids follow the order of typeList, starting at 0; a type listed twice makes Add
		/// throw.
		/// </summary>
		protected BinaryConverter(int globalLabel, params Type[] typeList) {
			GlobalLabel = globalLabel;
			byte i = 0;
			foreach (var t in typeList) {
				ByteToType.Add(i, t);
				TypeToByte.Add(t, i);
				i++;
			}
			// The abstract registration runs before the derived constructor body, so it cannot
			// rely on state set there; every listed type must end up with both a writer and a
			// reader, or construction fails.
			this.AddReaderWriter();
				foreach (var type in typeList) {
					if (!WriterDictionary.ContainsKey(type) || !ReaderDictionary.ContainsKey(type)) {
						throw new Exception(string.Format("Undefined readerWriter for type {0}", type.Name));
					}
				}
		}

		/// <summary>
		/// Registering the same P twice throws from Dictionary.Add; the writer is stored untyped
		/// and cast back to P when called.
		/// </summary>
		public void AddReaderWriter<P>(Action<BinaryWriter, P> writerAction, Func<BinaryReader, T> readerFunc) where P : T {
			WriterDictionary.Add(typeof(P), (binaryWriter, obj) => writerAction(binaryWriter, (P)obj));
			ReaderDictionary.Add(typeof(P), readerFunc);
		}

		protected abstract void AddReaderWriter();

		/// <summary>
		/// The stream's position is left just after the written data, so a caller reading it must
		/// seek back first.
		/// </summary>
		public MemoryStream Serialize(T obj) {
			var stream = new MemoryStream();
			this.Serialize(obj, new BinaryWriter(stream));
			return stream;
		}

		public void Serialize(T obj, BinaryWriter writer) {
			// Matching uses IsInstanceOfType, so an object of a derived type is written under a
			// registered base type's id.
			if (!TypeToByte.Any(t => t.Key.IsInstanceOfType(obj))) {
				throw new Exception(string.Format("Can not serialize type '{0}'. Write code to {1}.", obj.GetType().Name, GetType().Name));
			}
			// If several registered types match, the first one the dictionary enumerates is used.
			var keyValuePair = TypeToByte.FirstOrDefault(t => t.Key.IsInstanceOfType(obj));
			var b = keyValuePair.Value;
			var type = keyValuePair.Key;
			// The label is written as a little-endian Int32, matching the byte order ReadInt
			// decodes.
			writer.Write(GlobalLabel);
			writer.Write(b);
			WriterDictionary[type](writer, obj);
		}

		public MemoryWriter GetMemoryWriter(T obj) {
			return new MemoryWriter(memoryStream => {
										this.Serialize(obj, memoryStream);
									});
		}

		public T Deserialize(byte[] data) {
			return this.Deserialize(new BinaryReader(new MemoryStream(data)));
		}


		public T Deserialize(BinaryReader reader) {
			// The label is read byte by byte through ReadInt, not ReadInt32; for non-negative
			// values both give the same result.
			var globalLabel = ReadInt(reader);
			if (globalLabel != GlobalLabel) {
				throw new Exception(string.Format("Message global label is {0} but expected {1}", globalLabel, GlobalLabel));
			}
			var b = reader.ReadByte();
			if (!ByteToType.ContainsKey(b)) {
				throw new Exception(string.Format("Can not deserialize message. Write code to {0}.", GetType().Name));
			}
			var type = ByteToType[b];
			return ReaderDictionary[type](reader);
		}

		protected void Write(BinaryWriter writer, string text) {
			writer.Write(text);
		}

		protected void Write(BinaryWriter writer, long value) {
			writer.Write(value);
		}

		protected void Write(BinaryWriter writer, List<int> list) {
			writer.Write(list.Count);
			foreach (var i in list) {
				writer.Write(i);
			}
		}

		protected void Write(BinaryWriter writer, List<string> list) {
			writer.Write(list.Count);
			foreach (var i in list) {
				writer.Write(i);
			}
		}

		protected void Write(BinaryWriter writer, Dictionary<int, int> dictionary) {
			writer.Write(dictionary.Count);
			foreach (var i in dictionary) {
				writer.Write(i.Key);
				writer.Write(i.Value);
			}
		}

		protected string ReadString(BinaryReader reader) {
			return reader.ReadString();
		}

		protected long ReadLong(BinaryReader reader) {
			return reader.ReadInt64();
		}

		protected bool ReadBool(BinaryReader reader) {
			return reader.ReadBoolean();
		}

		/// <summary>
		/// Rebuilds a little-endian int from four bytes; for bytes 1, 2, 0, 0 the result is
		/// ((0*256+0)*256+2)*256+1 = 513.
		/// </summary>
		protected int ReadInt(BinaryReader reader) {
			byte b1 = reader.ReadByte();
			byte b2 = reader.ReadByte();
			byte b3 = reader.ReadByte();
			byte b4 = reader.ReadByte();
			return ((b4*256 + b3)*256 + b2)*256 + b1;
		}

		/// <summary>
		/// Reads the count written by Write(List&lt;int&gt;) and then that many ints; a count of 0
		/// gives an empty list.
		/// </summary>
		protected List<int> ReadListInt(BinaryReader reader) {
			var count = this.ReadInt(reader);
			var list = new List<int>();
			foreach (var i in Enumerable.Range(0, count)) {
				list.Add(this.ReadInt(reader));
			}
			return list;
		}

		protected List<string> ReadListString(BinaryReader reader) {
			var count = this.ReadInt(reader);
			var list = new List<string>();
			foreach (var i in Enumerable.Range(0, count)) {
				list.Add(this.ReadString(reader));
			}
			return list;
		}

		/// <summary>
		/// Keys and values alternate after the count; a repeated key would make Add throw.
		/// </summary>
		protected Dictionary<int, int> ReadDictionary(BinaryReader reader) {
			var count = this.ReadInt(reader);
			var dictionary = new Dictionary<int, int>();
			foreach (var i in Enumerable.Range(0, count)) {
				var key = this.ReadInt(reader);
				var value = this.ReadInt(reader);
				dictionary.Add(key, value);
			}
			return dictionary;
		}
	}
}
