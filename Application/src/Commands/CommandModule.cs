using System.Collections.Generic;
using Application.Modules;

namespace Application.Commands
{
	/// <summary>
	/// コマンドの種類を提供します。
	/// </summary>
	internal abstract class CommandModule
	{
		/// <summary>
		/// コマンド名を返します。
		/// </summary>
		public abstract string Name
		{
			get;
		}

		/// <summary>
		/// コマンドの実行インスタンスを作成します。
		/// </summary>
		/// <param name="gates">ゲートオブジェクト列</param>
		/// <param name="args">実行時引数</param>
		/// <returns>実行インスタンス、引数が不正な場合は null</returns>
		public abstract CommandInstance NewInstance(IEnumerable<MdGate> gates, string args);
	}
}
