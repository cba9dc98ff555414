/*
 * Holds one shared instance per type argument, created when the type is first used; Instance
 * returns it, and derived classes can replace it with Swap.
 */
using System;


namespace SDK.General
{
	public class Singleton<Type> where Type : class, new()
	{
		#region ユーティリティメソッド

		private static Type instance_ = new Type();

		/// <summary>
		/// インスタンス取得
		/// </summary>
		public static Type Instance
		{
			get
			{
				return instance_;
			}
		}

		/// <summary>
		/// インスタンス交換
		/// </summary>
		protected static void Swap(Type obj)
		{
			// A null replacement is ignored and the current instance stays.
			if (obj == null) {
				return;
			}

			instance_ = obj;
		}

		#endregion
	}
}
