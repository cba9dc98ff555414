/*
 * Holds a list of filter objects, each tagged with the logical operator that joins it to the ones
 * before it, and evaluates them left to right against a packet. There is no precedence: a or b and
 * c gives (a or b) and c.
 */
using System;
using System.Collections.Generic;



namespace SDK.Packets
{
	public sealed class PacketFilter
	{
		#region private

		/// <summary>
		/// フィルタ入力情報
		/// </summary>
		private sealed class FilterInfo
		{
			private PacketFilterObject obj_;
			private LogicalOperator op_;

			public FilterInfo(PacketFilterObject obj, LogicalOperator op)
			{
				obj_ = obj;
				op_ = op;
			}

			public PacketFilterObject Object {
				get { return obj_; }
			}

			public LogicalOperator Operator {
				get { return op_; }
			}
		}

		// フィルタ配列
		private List<FilterInfo> filters_ = new List<FilterInfo>();


		#endregion

		
		#region コンストラクタ

		public PacketFilter()
		{
			
		}
		#endregion


		#region internal メソッド

		internal void Add(PacketFilterObject obj, LogicalOperator op)
		{
			if (obj == null) {
				return;
			}

			// Null objects are ignored; the parser adds one entry per object in expression order,
			// the first with Or.
			filters_.Add(new FilterInfo(obj, op));
		}
		
		#endregion

		#region パブリックメソッド

		/// <summary>
		/// フィルタリング実行
		/// </summary>
		public Boolean Filtering(PacketObject packet)
		{
			if (filters_ == null) {
				return true;
			}

			// An empty filter accepts every packet.
			if (filters_.Count == 0) {
				return true;
			}

			// フィルタ結果
			Boolean result = false;

			// 全フィルタを適用
			foreach (FilterInfo info in filters_) {
				switch (info.Operator) {
					case LogicalOperator.Or:
						// Result starts false, so the first Or entry yields that filter's own
						// result; once result is true, later Or entries are not evaluated.
						result = result || info.Object.Filtering(packet);
						break;

					case LogicalOperator.And:
						// Once result is false, And entries are not evaluated.
						result = result && info.Object.Filtering(packet);
						break;

					default:
						// 先頭フィルタ
						result = result || info.Object.Filtering(packet);
						break;
				}
			}

			return result;
		}

		#endregion
	}
}
