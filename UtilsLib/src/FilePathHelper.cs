/*
 * Splits and trims file path strings by scanning for separator characters from either end.
 */
namespace UtilsLib {
	using System.Collections.Generic;
	using System.Linq;

	public static class FilePathHelper {
		/// <summary>
		/// Cuts at the last '.' anywhere in the string, so "a.tar.gz" gives "a.tar" and a dot in a
		/// directory name also counts; with no dot, the string comes back unchanged.
		/// </summary>
		public static string RemoveExtension(this string file) {
			for (int i = file.Length - 1; i >= 0; i--) {
				if (file[i] == '.') {
					return file.Substring(0, i);
				}
			}
			return file;
		}

		/// <summary>
		/// Only '/' is treated as a separator: "a/b" gives "b", and a string without '/' is
		/// returned whole.
		/// </summary>
		public static string RemovePath(this string s) {
			foreach (var i in Enumerable.Range(0, s.Length)) {
				if (s[s.Length - 1 - i] == '/') {
					return s.Substring(s.Length - i);
				}
			}
			return s;
		}

		/// <summary>
		/// Accepts both '/' and '\\'; it throws when neither is present, which includes the empty
		/// string.
		/// </summary>
		public static string GetFileName(this string s) {
			string left;
			string right;
			if (!s.SplitRight(new HashSet<char> {
				'/',
				'\\'
			}, out left, out right)) {
				throw new System.Exception("Unable to GetPath(). (Empty path)");
			}
			return right;
		}

		/// <summary>
		/// Only '/' counts here, and the separator is put back, so "a/b/c" gives "a/b/".
		/// </summary>
		public static string GetPath(this string s) {
			string left;
			string right;
			if (!s.SplitRight('/', out left, out right)) {
				throw new System.Exception("Unable to GetPath(). (Empty path)");
			}
			return left + '/';
		}

		/// <summary>
		/// Splits at the first occurrence and drops the separator; when it is absent, both outputs
		/// are null and the result is false.
		/// </summary>
		public static bool SplitLeft(this string text, char splitter, out string left, out string right) {
			foreach (var i in Enumerable.Range(0, text.Length)) {
				if (text[i] == splitter) {
					left = text.Substring(0, i);
					right = text.Substring(i + 1);
					return true;
				}
			}
			left = null;
			right = null;
			return false;
		}

		/// <summary>
		/// Same as SplitLeft but uses the last occurrence: "a/b/c" gives "a/b" and "c".
		/// </summary>
		public static bool SplitRight(this string text, char splitter, out string left, out string right) {
			foreach (var i in Enumerable.Range(0, text.Length)) {
				int src = text.Length - 1 - i;
				if (text[src] == splitter) {
					left = text.Substring(0, src);
					right = text.Substring(src + 1);
					return true;
				}
			}
			left = null;
			right = null;
			return false;
		}

		public static bool SplitRight(this string text, HashSet<char> splitter, out string left, out string right) {
			foreach (var i in Enumerable.Range(0, text.Length)) {
				int src = text.Length - 1 - i;
				if (splitter.Contains(text[src])) {
					left = text.Substring(0, src);
					right = text.Substring(src + 1);
					return true;
				}
			}
			left = null;
			right = null;
			return false;
		}
	}
}
