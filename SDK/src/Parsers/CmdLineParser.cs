/*
 * Splits a command line into tokens on whitespace, treating text within single or double quotes as
 * one token with the quotes removed. Leading and trailing space is trimmed, and null or blank text
 * gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;



namespace SDK.Parsers
{
	public sealed class CmdLineParser
	{

		#region 固定値

		/// <summary>
		/// Either quote opens a block that only the same quote closes, so the other quote stays
		/// literal inside it.
		/// </summary>
		private static readonly char[] CODELIST_BLOCK = new char[] { '\'', '"' };
		
		#endregion


		public static String[] Parse(String text)
		{
			if (text == null) {
				return null;
			}

			// 前後のスペースはトリミングする
			text = text.Trim();
			if (text.Length == 0) {
				return null;
			}

			List<String> tokens = new List<String>();

			StringBuilder item = new StringBuilder();

			// トークンのブロック中
			Boolean inblock = false;
			Char blockstart = (Char)0;

			foreach (Char ch in text) {
				if (inblock) {
					// ブロック終文字を検出
					if (ch == blockstart) {
						// A closing quote always ends a token, so '' yields an empty string token.
						tokens.Add(item.ToString());
						item.Clear();
						// Text right after a closing quote starts a new token: "a"b gives a and b.
						inblock = false;
					}
					else {
						// ブロック中なので無条件に登録
						item.Append(ch);
					}
				}
				else {
					// ブロック開始文字を検出
					if (Array.IndexOf(CODELIST_BLOCK, ch) >= 0) {
						// ブロック開始文字に遭遇した時点で
						// トークンが作られていたら
						if (item.Length > 0) {
							// A quote also ends a token in progress: abc"d e" gives abc and d e.
							tokens.Add(item.ToString());
							item.Clear();
						}

						// ブロック開始
						inblock = true;
						blockstart = ch;
					}
					    // スペース検出
					else if (Char.IsWhiteSpace(ch)) {
						// スペース検出時、
						// 作成しているトークンがあれば
						// トークン作成を完了
						if (item.Length > 0) {
							tokens.Add(item.ToString());
							item.Clear();
						}
					}
					// 未分類
					else {
						item.Append(ch);
					}
				}
			}

			// Whatever is left is kept, including the text of a block with no closing quote.
			if (item.Length > 0) {
				tokens.Add(item.ToString());
				item.Clear();
			}

			return tokens.ToArray();
		}
	}
}
