using System;
using System.Collections.Generic;



namespace SDK.Packets
{
	/// <summary>
	/// Filled in order: optional scope, then operator, then value, then IsStable confirms
	/// completeness.
	/// </summary>
	public abstract class PacketFilterObject
	{
		#region 抽象メソッド

		/// <summary>
		/// 入力値 状態チェック
		/// </summary>
		protected abstract Boolean OnStableCheck();

		/// <summary>
		/// 入力初期フェーズ：範囲設定
		/// </summary>
		protected abstract Boolean OnSetupScope(IEnumerable<String> names);

		/// <summary>
		/// 入力フェーズ：演算子設定
		/// </summary>
		protected abstract Boolean OnSetupOperator(RelationOperator op);

		/// <summary>
		/// 入力フェーズ：値設定
		/// </summary>
		protected abstract Boolean OnSetupValue(String value);
		

		/// <summary>
		/// 条件判定
		/// </summary>
		protected abstract Boolean OnFiltering(PacketObject packet);

		#endregion


		#region パブリックメソッド

		/// <summary>
		/// 入力値 状態チェック
		/// </summary>
		public Boolean IsStable
		{
			get
			{
				// The parser rejects an expression whose term is not stable when a logical
				// operator or the end is reached.
				return OnStableCheck();
			}
		}

		/// <summary>
		/// 入力初期フェーズ：範囲設定
		/// </summary>
		public Boolean SetupScope(IEnumerable<String> names)
		{
			return OnSetupScope(names);
		}

		/// <summary>
		/// 入力フェーズ：演算子設定
		/// </summary>
		public Boolean SetupOperator(RelationOperator op)
		{
			return OnSetupOperator(op);
		}

		/// <summary>
		/// 入力フェーズ：値設定
		/// </summary>
		public Boolean SetupValue(String value)
		{
			return OnSetupValue(value);
		} 
		

		/// <summary>
		/// 条件判定
		/// </summary>
		public Boolean Filtering(PacketObject packet)
		{
			return OnFiltering(packet);
		}

		#endregion
	}
}
