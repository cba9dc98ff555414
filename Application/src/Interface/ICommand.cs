using System.Collections.Generic;
using Application.Modules;

namespace Application.Interface
{
	/// <summary>
	/// コマンドの実装に必要なインタフェースを提供します。
	/// </summary>
	interface ICommand
	{
		/// <summary>
		/// コマンド名を返します。
		/// </summary>
		string Name
		{
			// The name a command is looked up or shown by.
			get;
		}


		/// <summary>
		/// コマンド実行内容を記述します。
		/// </summary>
		/// <param name="gates">ゲートオブジェクト列</param>
		/// <param name="param">実行時引数</param>
		void Exec
			(
			IEnumerable<MdGate> gates,
			string param
			);
	}
}
