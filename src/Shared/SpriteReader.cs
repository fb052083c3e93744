using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace SpriteReader
{
	/// <summary>
	/// A property list read from an Apple plist XML file: dict gives a PList, string a string,
	/// true/false a bool, integer an int, real a float and array a List of object.
	/// </summary>
	public class PList : Dictionary<string, object>
	{
		public void Load(string file)
		{
			using (Stream stream = Toy_Blast.Activity1._instance.Assets.Open(file))
			{
				Load(stream);
			}
		}

		public void Load(Stream stream)
		{
			Clear();
			Fill(this, XDocument.Load(stream).Root.Element("dict"));
		}

		// A dict holds key elements, each followed by its value element.
		static void Fill(PList dict, XElement element)
		{
			List<XElement> items = new List<XElement>(element.Elements());
			for (int i = 0; i + 1 < items.Count; i += 2)
			{
				dict[items[i].Value] = Value(items[i + 1]);
			}
		}

		static object Value(XElement element)
		{
			switch (element.Name.LocalName)
			{
			case "dict":
				PList dict = new PList();
				Fill(dict, element);
				return dict;
			case "array":
				List<object> array = new List<object>();
				foreach (XElement item in element.Elements())
				{
					array.Add(Value(item));
				}
				return array;
			case "true":
				return true;
			case "false":
				return false;
			case "integer":
				return int.Parse(element.Value, CultureInfo.InvariantCulture);
			case "real":
				return float.Parse(element.Value, CultureInfo.InvariantCulture);
			default:
				return element.Value;
			}
		}
	}

	/// <summary>
	/// One frame of a sprite sheet, from a rect string "{{x,y},{w,h}}". A rotated frame is stored
	/// turned a quarter clockwise in the sheet, so its source swaps width and height and it is
	/// drawn turned back by -90 degrees. The two last flags are not used by the frame.
	/// </summary>
	public class SpriteFrame
	{
		public Rectangle _source;
		public float angle;
		public Vector2 center;

		public SpriteFrame(string rect, bool rotated, bool flag1, bool flag2)
		{
			string[] numbers = rect.Split(new char[] { '{', '}', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int[] values = new int[numbers.Length];
			for (int i = 0; i < numbers.Length; i++)
			{
				values[i] = (int)float.Parse(numbers[i], CultureInfo.InvariantCulture);
			}
			_source = rotated ? new Rectangle(values[0], values[1], values[3], values[2]) : new Rectangle(values[0], values[1], values[2], values[3]);
			angle = rotated ? MathHelper.ToRadians(-90) : 0;
			center = new Vector2(_source.Width / 2f, _source.Height / 2f);
		}
	}
}
