/*
 * A ListView with double buffering turned on in its constructor, so redrawing does not flicker.
 */
using System.Windows.Forms;



namespace SDK.Controlls
{
	public sealed class ListViewEx : ListView
	{
		#region コンストラクタ

		public ListViewEx()
		{
			// ダブルバッファ
			this.DoubleBuffered = true;
		}

		#endregion
	}
}
