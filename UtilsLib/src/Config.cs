/*
 * Parses text of key=value lines into a map from each key to all of its values, in file order.
 */
namespace UtilsLib {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class Config {
		public readonly Dictionary<string, List<string>> Dictionary = new Dictionary<string, List<string>>();

		public Config() {
		}

		/// <summary>
		/// Lines split on '\n' and a trailing '\r' is removed from the value only; lines with no
		/// '=' or with more than one '=' are skipped, and keys are not trimmed, so "a=" stores an
		/// empty value under "a".
		/// </summary>
		public Config(string fileText) {
			Dictionary = new Dictionary<string, List<string>>();
			var lines = fileText.Split('\n');
			foreach (var line in lines) {
				var args = line.Split('=');
				const int configLength = 2;
				if (args.Length == configLength) {
					if (args[1].Length > 0 && args[1].Last() == '\r') {
						args[1] = args[1].Substring(0, args[1].Length - 1);
					}
					
					if (!Dictionary.ContainsKey(args[0])) {
						Dictionary.Add(args[0], new List<string>());
					}
					Dictionary[args[0]].Add(args[1]);
				}
			}
		}
	}
}
