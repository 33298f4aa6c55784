/*
 * Splits a string into tokens: each read returns the next run of non-whitespace characters and
 * skips the whitespace after it, with int and float helpers and exact-token checks. TryReadString
 * saves the position first and returns to it when the token doesn't match.
 */
using System;
using CategoryTheoryLib;

namespace StateMachineDataLib
{
	public class StringParser
	{
		readonly string Content;
		int Position;
		int PositionLabel = -1;

		public StringParser(string content)
		{
			Content = content;
		}

		public Index1<TCategoryObject> ReadIndex<TCategoryObject>()
		{
			int value = ReadInt ();
			return new Index1<TCategoryObject> (value);
		}

		public int ReadInt()
		{
			string text = ReadString ();
			return int.Parse (text);
		}

		public float ReadFloat()
		{
			string text = ReadString ();
			return float.Parse (text, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns an empty string at the end of input or when the position sits on whitespace,
		/// e.g. at the very start of ' a'.
		/// </summary>
		public string ReadString()
		{
			int begin = Position;
			while (begin < Content.Length && !EmptyChar (Content [begin])) {
				begin++;
			}
			string text = Content.Substring (Position, begin - Position);
			while (begin < Content.Length && EmptyChar (Content [begin])) {
				begin++;
			}
			Position = begin;
			return text;
		}

		public void ReadString(string pattern)
		{
			string text = ReadString ();
			if (text != pattern) {
				throw new Exception (string.Format ("Pattern mistmatch. Expected '{0}', received '{1}'", pattern, text));
			}
		}

		public bool TryReadString(string pattern)
		{
			SetLabel ();
			string text = ReadString ();
			if(text == pattern) {
				return true;
			}
			BackToLabel ();
			return false;
		}

		public bool EndOfFile()
		{
			return Position >= Content.Length;
		}

		static bool EmptyChar(char c)
		{
			// Spaces and all control characters, meaning anything at or below U+0020, separate
			// tokens.
			return c <= ' ';
		}

		void SetLabel()
		{
			PositionLabel = Position;
		}

		void BackToLabel()
		{
			if (PositionLabel == -1) {
				throw new Exception ();
			}
			Position = PositionLabel;
			PositionLabel = -1;
		}
	}
}
