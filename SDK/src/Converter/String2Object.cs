/*
 * Converts strings to values of a few fixed types and converts values back to strings. Encode
 * parses Int32, UInt32, Single, Double, Boolean, String and Color, and returns null for null input
 * or any other type; Decode writes a Color in HTML form and anything else with ToString.
 */
using System;



namespace SDK.Converter
{
	public sealed class String2Object
	{
		public static Object Encode(String value, Type type)
		{
			if (value == null) {
				return null;
			}

			// The Parse methods throw on text they cannot read rather than returning null.
			if (type == typeof(Int32)) {
				return Int32.Parse(value);
			}
			else if (type == typeof(UInt32)) {
				return UInt32.Parse(value);
			}
			else if (type == typeof(Single)) {
				return Single.Parse(value);
			}
			else if (type == typeof(Double)) {
				return Double.Parse(value);
			}
			else if (type == typeof(Boolean)) {
				return Boolean.Parse(value);
			}
			else if (type == typeof(String)) {
				return value;
			}
			else if (type == typeof(System.Drawing.Color)) {
				// Accepts HTML color text such as #FF0000, or a color name.
				return System.Drawing.ColorTranslator.FromHtml(value);
			}

			return null;
		}

		public static String Decode(Object value)
		{
			if (value == null) {
				return null;
			}

			if (value is System.Drawing.Color) {
				// HTML form, which ColorTranslator.FromHtml in Encode reads back.
				return System.Drawing.ColorTranslator.ToHtml((System.Drawing.Color)value);
			}

			return value.ToString();
		}
	}
}
