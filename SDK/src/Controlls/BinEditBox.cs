/*
 * Draws a byte array as rows of 16 bytes in three columns beneath a header line: an eight-digit
 * hex address, the hex bytes, and their characters. Setting Data resets the vertical scroll bar,
 * whose value is the first row shown, and invalidates the control. Painting then renders, into an
 * off-screen buffer, the rows from that value down to the client height. The wheel and the scroll
 * bar move the same value and repaint. Mouse down and up capture the mouse while one button is
 * held.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;



namespace SDK.Controlls
{
	/// <summary>
	/// 
	/// 先頭アドレス  データ(16進数)            データ(テキスト)
	/// [固定幅32bit]  [固定幅8bit [_] 固定16個]
	/// ffffffff__00.00.ff.ff.ff.ff.ff.ff.ff.ff.ff.ff.ff.ff.ff.ff.ff
	/// aaaaaaaa__fd.f8.f3.a5.f4.08.01.da.com
	/// 
	/// </summary>
	public partial class BinEditBox : UserControl
	{
		
		#region 固定値

		// フィールド幅ピクセル数
		private const Int32 FIELD_WIDTH_ADDRESS  = 100;
		private const Int32 FIELD_WIDTH_DATAHEX  = 400;

		// フィールド位置
		private const Int32 FIELD_POSX_ADDRESS   = 0;
		/// <summary>
		/// Column x positions in pixels: addresses at 0, hex bytes at 100 and text at 500.
		/// </summary>
		private const Int32 FIELD_POSX_DATAHEX   = FIELD_POSX_ADDRESS + FIELD_WIDTH_ADDRESS;
		private const Int32 FIELD_POSX_DATATEXT  = FIELD_POSX_DATAHEX + FIELD_WIDTH_DATAHEX;


		#endregion


		#region private

		/// <summary>
		/// Bytes on show, kept by reference as assigned; null shows only the headers.
		/// </summary>
		private Byte[] data_;
		/// <summary>
		/// Button that began the current capture, or None when no button is held.
		/// </summary>
		private MouseButtons capture_button_;

		private enum SelectMode { None, Binary, Text }
		private SelectMode select_mode_;
		private Int32 select_addr_top_;
		private Int32 select_addr_end_;

		/// <summary>
		/// Font for every column; its height is the row pitch used in painting, and Dispose
		/// releases it.
		/// </summary>
		private Font font_system_ = new Font("MS Gothic", 11.0f);

		#endregion


		#region プロパティ

		/// <summary>
		/// バイナリ
		/// </summary>
		public Byte[] Data {
			get { return data_; }
			set
			{		
				data_ = value;
				// Every assignment, even of the same array or null, sends the view back to the
				// first row and repaints.
				ScrollBarReset();
			}
		}

		/// <summary>
		/// バイナリデータのバイト数
		/// </summary>
		public Int32 DataLength
		{
			get
			{
				// A null array counts as empty, so paint ranges start and end at 0.
				if (data_ == null) {
					return 0;
				}
				return data_.Length;
			}
		}

		#endregion



		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BinEditBox()
		{
			this.InitializeComponent();


			// The wheel scrolls one row per event through BinEditBox_MouseWheel.
			this.MouseWheel += new MouseEventHandler(BinEditBox_MouseWheel);
		}

		private void ScrollBarReset()
		{
			Int32 max = 0;
			if (data_ != null) {
				// One scroll step per 16-byte row; 40 bytes give a last row 2, rows starting at 0,
				// 16 and 32, and 32 bytes a last row 1.
				max = (data_.Length - 1) / 16;
			}

			// The bar reaches Maximum minus LargeChange plus one, so Maximum is raised by the
			// LargeChange of 3 less one to let it reach the last row.
			VScrollBar.Minimum = 0;
			VScrollBar.Maximum = max + 3 - 1;
			// Starts again at the first row.
			VScrollBar.Value = 0;
			VScrollBar.SmallChange = 1;
			VScrollBar.LargeChange = 3;
			// With 16 bytes or fewer there is one row and the bar is disabled.
			VScrollBar.Enabled = (0 < max);

			this.Invalidate();
		}

		private void BinEditBox_Paint(object sender, PaintEventArgs e)
		{
			Rectangle r = this.ClientRectangle;

			// Everything is drawn into an off-screen buffer and copied to the screen in one step
			// by Render.
			BufferedGraphics buf = BufferedGraphicsManager.Current.Allocate(e.Graphics, r);

			// First byte on show: a scroll value of 2 gives byte 32.
			var row_first = VScrollBar.Value * 16;
			// Rows that fit are the client height divided by the font height, truncated; with a
			// height of 15 that is 513 / 15 = 34 rows or 544 bytes, so from byte 32 the end is
			// min(576, DataLength).
			var row_end = Math.Min(row_first + r.Height / (Int32)font_system_.GetHeight() * 16, this.DataLength);

			// Background first, then each column drawn over it.
			DrawInitialize( buf.Graphics, r);
			DrawAddress(    buf.Graphics, r, row_first, row_end);
			DrawDataBin(    buf.Graphics, r, row_first, row_end);
			DrawDataText(   buf.Graphics, r, row_first, row_end);

			buf.Render(e.Graphics);
			buf.Dispose();
		}

		private void DrawInitialize(Graphics graphics, Rectangle region)
		{
			graphics.FillRectangle(SystemBrushes.Window, region);
		}

		private void DrawAddress(Graphics graphics, Rectangle region, Int32 addr_top, Int32 addr_end)
		{
			StringBuilder s1 = new StringBuilder();
			// The header takes the first line, so address lines line up with the data rows, which
			// start one font height lower.
			s1.AppendLine("ADDRESS");
			for (Int32 i = addr_top; i < addr_end; i+=16) {
				// Eight uppercase hex digits; address 32 prints as 00000020.
				s1.AppendLine(String.Format("{0:X8}", i));
			}

			graphics.DrawString(s1.ToString(), font_system_, Brushes.Gray, 0.0f, 0.0f);
			graphics.DrawString("+0 +1 +2 +3 +4 +5 +6 +7 +8 +9 +A +B +C +D +E +F", font_system_, Brushes.Gray, FIELD_POSX_DATAHEX, 0.0f);
			graphics.DrawString("0123456789ABCDEF", font_system_, Brushes.Gray, FIELD_POSX_DATATEXT, 0.0f);
		}

		private void DrawDataBin(Graphics graphics, Rectangle region, Int32 addr_top, Int32 addr_end)
		{
			if (data_ == null) {
				return;
			}

			StringBuilder s1 = new StringBuilder(data_.Length * 3);

			for (Int32 i = addr_top; i < addr_end; i++) {
				// Line break before each multiple of 16 except the first byte, so a range from 32
				// breaks before 48, 64 and so on.
				if (i > addr_top && 0 == i % 16) {
					s1.AppendLine();
				}

				// Two uppercase hex digits and a trailing space per byte.
				s1.AppendFormat("{0:X2} ", data_[i]);
			}

			Brush fgcolor = Brushes.Black;
			// Drawn one line down, below the header.
			Single offset = font_system_.GetHeight();
			
			graphics.DrawString(s1.ToString(), font_system_, fgcolor, FIELD_POSX_DATAHEX, offset);
		}

		private void DrawDataText(Graphics graphics, Rectangle region, Int32 addr_top, Int32 addr_end)
		{
			if (data_ == null) {
				return;
			}

			StringBuilder s1 = new StringBuilder(data_.Length  + 1);

			for (Int32 i = addr_top; i < addr_end; i += 16) {
				// The bound shortens the last row: with 40 bytes the row at 32 has 8 characters.
				for (Int32 j = 0; j < Math.Min(16, addr_end - i); j++) {
					// Each byte becomes the character with the same code, so 0x41 is 'A' and 0xE9
					// is 'é'; control codes 0x00–0x1F and 0x7F–0x9F are drawn as spaces.
					Char ch = (Char)data_[i + j];
					if (Char.IsControl(ch)) {
						ch = ' ';
					}
					    
					s1.Append(ch);
				}

				s1.AppendLine();
			}

			Brush fgcolor = Brushes.Black;
			Single offset = font_system_.GetHeight();
			
			graphics.DrawString(s1.ToString(), font_system_, fgcolor, FIELD_POSX_DATATEXT, offset);
		}

		private void VScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			// The bar has already taken its new value; repainting reads it.
			this.Invalidate();
		}

		private void BinEditBox_MouseDown(object sender, MouseEventArgs e)
		{
			// A second button pressed while one is held is ignored.
			if (capture_button_ != MouseButtons.None) {
				return;
			}

			capture_button_ = e.Button;
			this.Capture = true;
		}

		private void BinEditBox_MouseUp(object sender, MouseEventArgs e)
		{
			// Only releasing the button that started the capture ends it.
			if (capture_button_ != e.Button) {
				return;
			}

			capture_button_ = MouseButtons.None;
			this.Capture = false;
		}

		private void BinEditBox_MouseWheel(object sender, MouseEventArgs e)
		{
			Int32 val = VScrollBar.Value;
			// Any negative delta moves down one row and any other delta up one row, whatever its
			// size.
			Int32 delta = e.Delta < 0 ? 1 : -1;
			val += delta;
			val = Math.Max(val, VScrollBar.Minimum);
			// Upper bound is the last reachable value, Maximum - LargeChange + 1, which
			// ScrollBarReset makes the last row: 40 bytes give Maximum 4 and a top value of 2.
			val = Math.Min(val, VScrollBar.Maximum - VScrollBar.LargeChange + 1);

			VScrollBar.Value = val;

			this.Invalidate();
		}

	}
}
