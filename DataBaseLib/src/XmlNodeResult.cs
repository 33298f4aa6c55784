/*
 * Represents one parsed XML element as a tree: an optional string value, an id and a name, and an
 * ordered list of named child nodes whose names may repeat. XmlHelper builds it, and dialog
 * actions read it through Get or Exist and the typed GetValue methods, which parse with invariant
 * culture. Because it is a struct, it is copied on assignment: calling Add or a Set method on a
 * copy returned by Get leaves the node stored in the list unchanged, though a copy that shares an
 * already-created ValueDict does see children added to it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DataBaseLib
{
	public struct XmlNodeResult
	{
		public string ValueString;
		public List<KeyValuePair<string, XmlNodeResult>> ValueDict;

		public int Id;
		public string Name;

		public XmlNodeResult(int value)
		{
			ValueString = value.ToString();
			ValueDict = null;

			Id = 0;
			Name = null;
		}

		public XmlNodeResult(string value)
		{
			ValueString = value;
			ValueDict = null;

			Id = 0;
			Name = null;
		}

		public XmlNodeResult(float value)
		{
			// Written with invariant culture, as GetValueFloat parses with invariant culture, so
			// 1.5 stays "1.5" and reads back.
			ValueString = value.ToString(CultureInfo.InvariantCulture);
			ValueDict = null;

			Id = 0;
			Name = null;
		}


		public void Add(string param, XmlNodeResult value)
		{
			if (this.ValueDict == null)
			{
				// The list is created on the first Add, so a node without children keeps ValueDict
				// null, and Get on such a node throws.
				this.ValueDict = new List<KeyValuePair<string, XmlNodeResult>>();
			}

			ValueDict.Add(new KeyValuePair<string, XmlNodeResult>(param, value));
		}

		public void Add(string param, int value)
		{
			var node = new XmlNodeResult(value);
			this.Add(param, node);
		}

		public void Add(string param, float value)
		{
			var node = new XmlNodeResult(value);
			this.Add(param, node);
		}

		public void Add(string param, string value)
		{
			var node = new XmlNodeResult(value);
			this.Add(param, node);
		}

		public bool Has(string param)
		{
			return ValueDict != null && ValueDict.Any(i => i.Key == param);
		}

		public bool Exist(string param)
		{
			// Performs the same search as Has.
			return ValueDict != null && ValueDict.Any(i => i.Key == param);
		}

		public XmlNodeResult Get(string param)
		{
			if (this.ValueDict == null)
			{
				throw new Exception(string.Format("Can not get param '{0}'. Null list", param));
			}

			// A linear search returns the first entry with the key; later entries with the same
			// key are reachable only through GetList(param).
			foreach (KeyValuePair<string, XmlNodeResult> i in this.ValueDict)
			{
				if (i.Key == param)
				{
					return i.Value;
				}
			}
			throw new Exception(string.Format("There is no param '{0}'", param));
		}

		public IEnumerable<XmlNodeResult> GetList()
		{
			if (this.ValueDict == null)
			{
				// A node without children yields an empty sequence rather than throwing as Get
				// does.
				return new XmlNodeResult[0];
			}

			return this.ValueDict.Select(i => i.Value);
		}

		public IEnumerable<XmlNodeResult> GetList(string param)
		{
			if (this.ValueDict == null)
			{
				return new XmlNodeResult[0];
			}

			// The Where/Select result is lazy, so it reflects the list's contents at the time it
			// is enumerated.
			return this.ValueDict.Where(i => i.Key == param).Select(i => i.Value);
		}

		public void SetValue(string value)
		{
			this.ValueString = value;
		}

		public void SetValue(int value)
		{
			this.ValueString = value.ToString();
		}

		public void SetId(int value)
		{
			this.Id = value;
		}

		public void SetName(string value)
		{
			this.Name = value;
		}

		public int GetValueInt()
		{
			return int.Parse(this.ValueString, CultureInfo.InvariantCulture);
		}

		public float GetValueFloat()
		{
			return float.Parse(this.ValueString, CultureInfo.InvariantCulture);
		}

		public bool GetValueBool()
		{
			// Booleans are stored as integers: "0" reads as false and any other integer, such as
			// "1" or "-1", as true, while "true" throws FormatException.
			return int.Parse(this.ValueString, CultureInfo.InvariantCulture) != 0;
		}
	}
}
