using System;
using VDK;
using SDK.General;
using Application.Controllers;

namespace Application.Views.Packet
{
	/// <summary>
	/// パケットモニタビューを提供します。
	/// </summary>
	/// <remarks>
	/// シリアルパケットを表示するビューです。
	/// </remarks>
	internal sealed class Driver : ViewDriver
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="viewm">ビューマネージャオブジェクト</param>
		public Driver(ViewManager viewm)
			: base(viewm, new Guid("26654B65-AB35-467D-978F-C94D02DA82E9"), typeof(Property))
		{
		}


		/// <summary>
		/// ビューの名前を返します。
		/// </summary>
		/// <returns>ビューの名前</returns>
		public override string ToString()
		{
			// The view name comes from the current locale.
			return Singleton<ContLocale>.Instance.Language.View_Packet;
		}


		/// <summary>
		/// ビューコントロールを生成します。
		/// </summary>
		/// <returns>ビュークラスインスタンスを格納する<see cref="ViewControl"/></returns>
		public override VDK.ViewControl NewControl()
		{
			// This creates a new control bound to this driver's ViewProperty.
			return new Control(ViewProperty);
		}
	}
}
