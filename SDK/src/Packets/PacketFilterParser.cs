/*
 * Turns a filter expression into a PacketFilter. Parse splits the text with CmdLineParser, and
 * ParseRule walks the tokens. A logical operator word closes the current object, and a relation
 * word sets its operator. A name whose first dot-separated part matches a registered module starts
 * a new object, and any other token is passed to the current object as a value. Any token out of
 * place, or an object that rejects its input, makes the whole parse return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SDK.Parsers;



namespace SDK.Packets
{
	public sealed class PacketFilterParser
	{
		#region 固定値

		/// <summary>
		/// スコープトークン
		/// </summary>
		private static readonly Char[] CODELIST_SCOPE = new Char[] { '.' };

		#endregion

		#region private

		/// <summary>
		/// Word for each logical and relation operator, matched exactly and case-sensitively
		/// against tokens.
		/// </summary>
		private Dictionary<LogicalOperator, String> rsvwords_lop_ = new Dictionary<LogicalOperator, String>();
		private Dictionary<RelationOperator, String> rsvwords_rop_ = new Dictionary<RelationOperator, String>();

		private List<PacketFilterModule> modules_ = new List<PacketFilterModule>();

		#endregion


		public PacketFilterParser()
		{
			rsvwords_lop_[LogicalOperator.And] = "and";
				rsvwords_lop_[LogicalOperator.Or] = "or";

			rsvwords_rop_[RelationOperator.Equal] = "==";
				rsvwords_rop_[RelationOperator.Unequal] = "!=";
				rsvwords_rop_[RelationOperator.Greater] = ">";
				rsvwords_rop_[RelationOperator.Less] = "<";
				rsvwords_rop_[RelationOperator.GreaterEqual] = ">=";
				rsvwords_rop_[RelationOperator.LessEqual] = "<=";
		}

		

		private IEnumerable<String> ReserveWords
		{
			get
			{
				List<String> reservedwords = new List<String>();
				reservedwords.AddRange(rsvwords_lop_.Values);
				reservedwords.AddRange(rsvwords_rop_.Values);

				// Longest words first; with the defaults, "and" leads, then the two-character
				// words, then ">" and "<".
				reservedwords.Sort((left, right) => right.Length - left.Length);

				return reservedwords;
			}
		}

		public void SetLogicalOperatorWord(LogicalOperator op, String word)
		{
			if (word == null) {
				return;
			}

			if (word.Length == 0) {
				return;
			}

			// Replaces the word for op; a null or empty word is ignored and the old word stays.
			rsvwords_lop_[op] = word;
		}

		public void SetRelationOperatorWord(RelationOperator op, String word)
		{
			if (word == null) {
				return;
			}

			if (word.Length == 0) {
				return;
			}

			rsvwords_rop_[op] = word;
		}

		private LogicalOperator SearchLogicalOperator(String word)
		{
			if (word == null) {
				return LogicalOperator.None;
			}

			if (word.Length == 0) {
				return LogicalOperator.None;
			}

			// Exact match on the whole token, so with the defaults "AND" is not an operator.
			foreach (var item in this.rsvwords_lop_) {
				if (item.Value == word) {
					return item.Key;
				}
			}

			return LogicalOperator.None;
		}

		private RelationOperator SearchRelationOperator(String word)
		{
			if (word == null) {
				return RelationOperator.None;
			}

			if (word.Length == 0) {
				return RelationOperator.None;
			}

			foreach (var item in this.rsvwords_rop_) {
				if (item.Value == word) {
					return item.Key;
				}
			}

			return RelationOperator.None;
		}

		public void AddModule(PacketFilterModule module)
		{
			if (module == null) {
				return;
			}

			modules_.Add(module);
		}

		private PacketFilterObject CreateObject(String name)
		{
			if (name == null) {
				return null;
			}

			if (name.Length == 0) {
				return null;
			}

			// For example, a.b.c picks module a and passes the scope b, c.
			var names = name.Split(CODELIST_SCOPE);
			if (names == null) {
				return null;
			}

			if (names.Length == 0) {
				return null;
			}

			var first = names.First();
			// The first registered module whose Name equals the first part.
			var module = modules_.Find(mod => mod.Name == first);
			if (module == null) {
				return null;
			}

			var obj = module.CreateObject();
			if (obj == null) {
				return null;
			}

			// A single-part name gets no scope call; a scope the object rejects makes the name
			// unusable.
			if (names.Length > 1 && !obj.SetupScope(names.Skip(1))) {
				return null;
			}

			return obj;
		}

		/// <summary>
		/// フィルタ解析
		/// </summary>
		public PacketFilter Parse(String exp)
		{
			// Null or blank text tokenizes to null and so parses to null.
			return ParseRule(CmdLineParser.Parse(exp));
		}

		/// <summary>
		/// 検索式パース
		/// </summary>
		private PacketFilter ParseRule(IEnumerable<String> tokens)
		{
			if (tokens == null) {
				return null;
			}

			if (tokens.Count() == 0) {
				return null;
			}

			// 結果
			var filter = new PacketFilter();
			// 演算対象
			PacketFilterObject op_target = null;

			// 演算子
			var oplogic = LogicalOperator.Or;

			LogicalOperator op;
			RelationOperator rel;

			PacketFilterObject obj;

			// For a.b == 1 or c: a.b makes an object, == sets Equal, 1 becomes its value, or adds
			// it with the starting Or, and c starts a new object that is added with Or after the
			// loop.
			foreach (var t in tokens) {

				// 論理演算子検索
				if ((op = this.SearchLogicalOperator(t))
					!= LogicalOperator.None) {
					if (op_target == null) {
						return null;
					}
					// An object must report IsStable before an operator word can close it.
					if (!op_target.IsStable) {
						return null;
					}
					// 論理演算子登録
					filter.Add(op_target, oplogic);
					op_target = null;
					// The operator is kept for the next object, which is added with it; the first
					// object uses the starting Or.
					oplogic = op;
				}
				// 比較演算子検索
				else if ((rel = this.SearchRelationOperator(t))
						!= RelationOperator.None) {
					// A relation word with no object before it is an error.
					if (op_target == null) {
						return null;
					}
					if (!op_target.SetupOperator(rel)) {
						return null;
					}
				}
				else if ((obj = this.CreateObject(t)) != null) {
					// Two names in a row with no logical word between them are an error, including
					// a value that happens to match a module name.
					if (op_target != null) {
						return null;
					}

					op_target = obj;
				}
				else {
					// Anything else is a value for the current object; quoted tokens reach the
					// same checks, since CmdLineParser drops the quotes.
					if (op_target == null) {
						return null;
					}

					if (!op_target.SetupValue(t)) {
						return null;
					}
				}
			}

			// A trailing logical word leaves no object here, and the parse fails.
			if (op_target == null) {
				return null;
			}

			if (!op_target.IsStable) {
				return null;
			}

			// 論理演算子登録
			filter.Add(op_target, oplogic);

			return filter;
		}
	}
}
