/*
 * Wraps a dictionary so that reading a missing key builds a value with the supplied function,
 * stores it and returns it.
 */
namespace UtilsLib {
	using System;
	using System.Collections;
	using System.Collections.Generic;

	public class DictionaryDefault<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>> {
		private readonly Func<TKey, TValue> DefaultValueConstructor;
		private readonly Dictionary<TKey, TValue> Dictionary = new Dictionary<TKey, TValue>();

		public DictionaryDefault(Func<TKey, TValue> defaultValueConstructor) {
			this.DefaultValueConstructor = defaultValueConstructor;
		}

		public IEnumerable<TKey> Keys {
			get { return this.Dictionary.Keys; }
		}

		public IEnumerable<TValue> Values {
			get { return this.Dictionary.Values; }
		}
		
		/// <summary>
		/// The type argument only constrains the caller; the lookup is the same as Get(key).
		/// </summary>
		public TValue Get<TChild>(TKey key) where TChild : TKey {
			return this.Get(key);
		}

		/// <summary>
		/// On a miss the constructor function runs once for that key and its result is kept, so
		/// later calls return the same stored value and the key then shows up in Keys and in
		/// enumeration.
		/// </summary>
		public TValue Get(TKey key) {
			var value = default(TValue);
			if (Dictionary.TryGetValue(key, out value)) {
				return value;
			}
			value = DefaultValueConstructor(key);
			Dictionary.Add(key, value);
			return value;
		}

		public void Set(TKey key, TValue value) {
			Dictionary[key] = value;
		}

		public void Clear() {
			this.Dictionary.Clear();
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
			return this.Dictionary.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		public bool ContainsKey(TKey key) {
			return Dictionary.ContainsKey(key);
		}

		/// <summary>
		/// Removing an absent key does nothing.
		/// </summary>
		public void Remove(TKey key) {
			if (Dictionary.ContainsKey(key)) {
				Dictionary.Remove(key);
			}
		}
	}
}
