/*
 * Converts between text and bytes. Encode reads pairs of hex digits and quoted strings into a byte
 * array. The two Decode overloads print bytes as uppercase hex pairs separated by single spaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;



namespace SDK.Converter
{
	public sealed class Text2Binary
	{
		#region 固定値

		/// <summary>
		/// Hex digit set; lowercase input is matched after upper-casing, and a digit's index is its
		/// value.
		/// </summary>
		private static readonly String CODELIST_DIG = "0123456789ABCDEF";
		/// <summary>
		/// Either quote opens a text run, which only the same quote closes.
		/// </summary>
		private static readonly String CODELIST_TEXT = "'\"";

		#endregion


		#region パブリックメソッド

		public static Byte[] Encode(String text)
		{
			if (text == null) {
				return null;
			}

			// Empty input gives null, as null input does, while input with no digits or quotes
			// gives an empty array.
			if (text.Length == 0) {
				return null;
			}

			List<Byte> data = new List<Byte>();

			Byte value_dig = 0;
			Byte count = 0;
			Boolean coding = false;
			Char enclosing = (Char)0;
			StringBuilder text_build = new StringBuilder();

			foreach (Char ch in text) {	
 
				// エンコードモードじゃないとき
				if (enclosing == 0) {
					Char ch2 = Char.ToUpper(ch);

					// 16進数として使える文字なら
					if (CODELIST_DIG.Contains(ch2)) {
						// Shifts the pending low nibble up and appends the new digit, so '1' then
						// 'F' gives 0x1F.
						value_dig = (Byte)((((Byte)(value_dig << 4)) & 0xF0) | (Byte)CODELIST_DIG.IndexOf(ch2));

						// 2文字 以上で16進数処理
						if (++count > 1) {
							// The second digit completes a byte; characters that are neither
							// digits nor quotes are skipped and do not split a pair, so "A B"
							// gives 0xAB.
							coding = true;
						}
					}
					// エンクロージャー ならエンコード開始
					else if (CODELIST_TEXT.Contains(ch2)) {
						// A quote flushes a single pending digit as a byte of its own, so F'x'
						// gives 0x0F then 'x'.
						coding = true;
						enclosing = ch2;
					}

					// 16進数化
					if (coding) {
						if (count > 0) {
							// Emit the finished byte and reset for the next pair.
							data.Add(value_dig);
							value_dig = 0;
							count = 0;
						}

						coding = false;
					}

				}
				// エンコードモードの時、
				// エンクロージャで終了する
				else if (ch == enclosing) {
					if (text_build.Length > 0) {
						// Quoted text is stored as UTF-8; an empty pair of quotes adds nothing.
						data.AddRange(Encoding.UTF8.GetBytes(text_build.ToString()));
						text_build.Clear();
					}

					enclosing = (Char)0;
				}
				// エンコード文字をもりもりと溜め込む
				else {
					// Inside quotes every character is kept, including spaces, digits and the
					// other quote.
					text_build.Append(ch);
				}
			}

			// 最終文字 16進数化処理
			if (enclosing == 0) {
				// A lone trailing digit becomes a byte: ABC gives 0xAB, 0x0C.
				if (count > 0) {
					data.Add(value_dig);
				}
			}
			// 最終文字 テキストエンコード処理
			else {
				// A quote left open still has its text encoded.
				if (text_build.Length > 0) {
					data.AddRange(Encoding.UTF8.GetBytes(text_build.ToString()));
					text_build.Clear();
				}
			}

			return data.ToArray();
		}

		public static String Decode(Byte[] data, Int32 offset, Int32 length)
		{
			if (data == null) {
				return "";
			}

			if (data.Length == 0) {
				return "";
			}

			if (offset < 0) {
				offset = 0;
			}

			// A negative length means to the end of the array.
			if (length < 0) {
				length = data.Length;
			}

			// lengthを 妥当な値に設定
			length = Math.Min(data.Length - offset, length);

			// Length has been cut to what lies after offset: for {0x0A, 0x1F, 0xFF}, offset 1 and
			// length 5 give 2 bytes and "1F FF".
			StringBuilder text = new StringBuilder(length * "FF ".Length);

			// デコード実行
			for (Int32 i = 0; offset < data.Length && i < length; i++, offset++) {
				// Spaces go only between bytes, with none trailing.
				if (i > 0) {
					text.Append(' ');
				}

				text.Append(data[offset].ToString("X2"));
			}

			return text.ToString();
		}

		public static String Decode(IEnumerable<Byte> data)
		{
			if (data == null) {
				return "";
			}

			// The sequence is enumerated for both Count calls and again by the loop, so a lazy
			// source is produced up to three times.
			if (data.Count() == 0) {
				return "";
			}

			StringBuilder text = new StringBuilder(data.Count() * "FF ".Length);

			Boolean appended = false;
			foreach (Byte b in data) {
				if (appended) {
					text.Append(' ');
				}
				else {
					appended = true;
				}
				text.Append(b.ToString("X2"));
			}

			return text.ToString();
		}


		#endregion
	}
}
