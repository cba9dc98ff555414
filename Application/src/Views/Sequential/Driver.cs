using System;
using VDK;
using SDK.General;
using Application.Controllers;

namespace Application.Views.Sequential
{
	/// <summary>
	/// 順次パケット監視ビューを提供します。
	/// </summary>
	internal sealed class Driver : ViewDriver
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="viewm">ビューマネージャオブジェクト</param>
		public Driver(ViewManager viewm)
			: base(viewm, new Guid("76306371-94F4-4CCD-8B88-63FBD45FEC4F"), typeof(Property))
		{
		}


		/// <summary>
		/// ビューの名前を返します。
		/// </summary>
		/// <returns>ビューの名前</returns>
		public override string ToString()
		{
			// The name shown in the view list comes from the current locale.
			return Singleton<ContLocale>.Instance.Language.View_Sequential;
		}


		/// <summary>
		/// ビューコントロールを生成します。
		/// </summary>
		/// <returns>ビュークラスインスタンスを格納する<see cref="ViewControl"/></returns>
		public override VDK.ViewControl NewControl()
		{
			// Each call makes a new control over the shared ViewProperty.
			return new Control(ViewProperty);
		}
	}
}
