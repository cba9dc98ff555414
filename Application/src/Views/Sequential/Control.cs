/*
 * Shows packets as one running text stream in a read-only rich text box, either in hex or as
 * characters, and starts a new line each time the bytes match a user-set line-feed pattern. The
 * view mode and the pattern are stored in the Sequential Property; the constructor loads them into
 * the tool strip, and the combo box and text box handlers write any changes back. OnPacketInput
 * renders each packet through DrawPacket, DrawData and DrawDataOne. The pattern matcher keeps its
 * position in fields, so a pattern split across two packets still matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SDK;
using SDK.Converter;
using SDK.General;
using SDK.Packets;
using Application.Controllers;

namespace Application.Views.Sequential
{
	/// <summary>
	/// 順次パケット監視ビューのコントロールです。
	/// </summary>
	public class Control : VDK.ViewControl
	{
		/// <summary>パケット構造体の容量(byte)は 128KB です。</summary>
		private const int PACKET_CAPACITY_SIZE = 131072;


		/// <summary>
		/// Line-feed pattern bytes encoded from the property text; when this is null or empty, no
		/// line breaks are inserted.
		/// </summary>
		private byte[] lf_code_data_;
		/// <summary>
		/// Number of leading pattern bytes matched so far; this count carries across bytes, packets
		/// and calls.
		/// </summary>
		private int lf_code_chkpos_;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.RichTextBox TBox_Packet;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripLabel Label_LFCode;
		private System.Windows.Forms.ToolStripTextBox TBox_LFCode;
		private System.Windows.Forms.ToolStripComboBox CBox_ViewMode;
		private System.Windows.Forms.ToolStripLabel Label_ViewMode;
		private System.Windows.Forms.ContextMenuStrip CMenu_PacketView;
		private System.Windows.Forms.ToolStripMenuItem CMenu_Copy;


		/// <summary>
		/// <see cref="PACKET_CAPACITY_SIZE"/> を取得します。
		/// </summary>
		public override ulong PacketCapacitySize
		{
			get { return PACKET_CAPACITY_SIZE; }
		}


		/// <summary>
		/// コントロールを初期化します。
		/// </summary>
		public Control(VDK.ViewProperty viewp)
			: base(viewp)
		{
			// InitializeComponent must run first, because the two methods after it use the
			// controls it creates.
			this.InitializeComponent();
			this.InitializeDataViewMode();
			this.InitializeLineFeedPattern();

			// 3 は文字数でなくバイト数のため。
			// カレントデータ量に負荷を懸けないためなので、
			// 正しい指標ではないが、一律 128KB とする。

			this.TBox_Packet.MaxLength = PACKET_CAPACITY_SIZE * 3;
			this.TBox_Packet.LanguageOption = RichTextBoxLanguageOptions.UIFonts;
		}


		// データ表示モードを初期化します。
		private void InitializeDataViewMode()
		{
			this.Label_ViewMode.Text = Singleton<ContLocale>.Instance.Language.SequentialV_ViewMode;

			// SelectedItem is then set to a bare DataViewMode, not an item; the entry is found
			// through the DataViewModeItem.Equals override.
			var items = new[]
			{
				new DataViewModeItem(Sequential.DataViewMode.Binary),
				new DataViewModeItem(Sequential.DataViewMode.Ascii),
			};

			this.CBox_ViewMode.BeginUpdate();
			this.CBox_ViewMode.Items.AddRange(items);
			this.CBox_ViewMode.SelectedItem = this.GetProperty<Property>().DataViewMode;
			this.CBox_ViewMode.EndUpdate();
		}

		// 解析バイナリコードを初期化します。
		private void InitializeLineFeedPattern()
		{
			this.Label_LFCode.Text = Singleton<ContLocale>.Instance.Language.SequentialV_LFCode;
			// Setting the text also raises TBox_LFCode_TextChanged, which writes the same pattern
			// back and re-encodes it.
			this.TBox_LFCode.Text = this.GetProperty<Property>().LineFeedPattern;
			this.lf_code_data_ = Text2Binary.Encode(this.GetProperty<Property>().LineFeedPattern);
			this.lf_code_chkpos_ = 0;
		}


		/// <remarks>
		/// ツールストリップ(select 項目)からデータ表示形式を選択します。
		/// </remarks>
		private void CBox_ViewMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			var item = this.CBox_ViewMode.SelectedItem as DataViewModeItem;

			// Returns early when the selection is cleared, so the stored mode stays as it was.
			if (item == null)
			{
				return;
			}

			this.GetProperty<Property>().DataViewMode = item.Mode;
		}


		public override void OnPacketInput(IEnumerable<PacketObject> packets)
		{
			// 最後のテキスト出力から出力を延長する形で出力しない限り、
			// 編集位置矛盾エラーが発生することがあるらしい。
			// パケットが出力される度にカーソルが末尾にあったかどうかを
			// コードで判定してもいいのだが、とにかく数が増え過ぎると
			// レスポンスが大変に鈍化してしまい、キャプチャ失敗 という
			// 結果になる。

			var l_pos = this.TBox_Packet.SelectionStart;
			var l_len = this.TBox_Packet.SelectionLength;

			// Moves the caret to the end, so each SelectionColor set in the Draw methods applies
			// to the text appended next.
			this.TBox_Packet.SelectionStart = this.TBox_Packet.TextLength;

			foreach (var itm in packets)
			{
				this.TBox_Packet.AppendText(this.DrawPacket(itm));
			}

			// AutoScroll

			if (Singleton<ContProfile>.Instance.AppState.AutoScrollState)
			{
				this.TBox_Packet.HideSelection = false;
			}
			else
			{
				// Without auto-scroll, this restores the user's earlier selection, so the appended
				// text does not move it.
				this.TBox_Packet.SelectionStart = l_pos;
				this.TBox_Packet.SelectionLength = l_len;
			}
		}

		public override void OnScreenClear()
		{
			// Only the text is cleared; a partial match held in lf_code_chkpos_ carries on into
			// later data.
			this.TBox_Packet.Clear();
		}


		// 指定したパケット情報を印字します。
		private string DrawPacket(PacketObject packet)
		{
			// Only binary input is drawn as data and messages are drawn in green; any other
			// packet, such as binary output, adds nothing.
			if (packet.DataType == DataType.Binary && packet.Direction == Direction.Input)
			{
				return this.DrawData(packet.BinData, this.GetProperty<Property>().DataViewMode);
			}
			else if (packet.DataType == DataType.Message)
			{
				return this.DrawMessage(packet.TextData);
			}
			else
			{
				return "";
			}
		}


		// 指定したメッセージ情報を印字します。
		private string DrawMessage(string text)
		{
			this.TBox_Packet.SelectionColor = System.Drawing.Color.Green;
			return text;
		}


		// 指定したデータ情報を印字します。
		private string DrawData(IEnumerable<byte> data, DataViewMode mode)
		{
			switch (mode)
			{
				case DataViewMode.Binary:
					this.TBox_Packet.SelectionColor = System.Drawing.Color.Blue;
					break;
				case DataViewMode.Ascii:
					this.TBox_Packet.SelectionColor = System.Drawing.Color.Red;
					break;
			}

			// Binary mode writes two hex digits and a space for each byte, so 4 bytes give "01 02
			// 0A FF " in 12 characters.
			var str = new StringBuilder(data.Count() * 3);

			foreach (var item in data)
			{
				str.Append(this.DrawDataOne(item, mode));
			}

			return str.ToString();
		}

		// 指定したデータを印字します。
		private string DrawDataOne(byte data, DataViewMode mode)
		{
			StringBuilder str = new StringBuilder(3);

			try
			{
				switch (mode)
				{
					case DataViewMode.Binary:
						str.AppendFormat("{0:X2} ", data);
						break;
					case DataViewMode.Ascii:
						// The byte becomes the char with the same code, so 0x41 gives 'A' and
						// bytes from 0x80 up map to U+0080 through U+00FF.
						str.Append((char)data);
						break;
				}
			}
			catch (System.Exception)
			{
				// Ignore.
			}

			// 改行コード

			if (this.lf_code_data_ != null && this.lf_code_data_.Length > 0)
			{
				// With the pattern 0D 0A, the input 0D 0D 0A goes to position 1, stays at 1
				// because the second 0D restarts the match, then reaches 2 and ends the line.
				if (this.lf_code_data_[this.lf_code_chkpos_] == data)
				{
					this.lf_code_chkpos_++;
				}
				else
				{
					if (this.lf_code_data_[0] == data)
					{
						this.lf_code_chkpos_ = 1;
					}
					else
					{
						this.lf_code_chkpos_ = 0;
					}
				}

				// The newline is added after the byte that completes the pattern, so the pattern
				// bytes stay visible at the end of the line.
				if (this.lf_code_chkpos_ >= this.lf_code_data_.Length)
				{
					this.lf_code_chkpos_ = 0;
					str.AppendLine();
				}
			}

			return str.ToString();
		}


		// クリップボードコピー
		private void CMenu_Copy_Click(object sender, System.EventArgs e)
		{
			if (this.TBox_Packet.SelectionLength == 0)
			{
				return;
			}

			// Clipboard.SetText rejects an empty string, which is why an empty selection returns
			// before this call.
			System.Windows.Forms.Clipboard.SetText(this.TBox_Packet.SelectedText);
		}


		private void TBox_LFCode_TextChanged(object sender, System.EventArgs e)
		{
			this.GetProperty<Property>().LineFeedPattern = this.TBox_LFCode.Text;
			this.lf_code_data_ = Text2Binary.Encode(this.GetProperty<Property>().LineFeedPattern);
			// Resets the match, so a partial match against the old pattern does not count toward
			// the new one.
			this.lf_code_chkpos_ = 0;
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Designer layout; the constructor later replaces the MaxLength set here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.TBox_Packet = new System.Windows.Forms.RichTextBox();
			this.CMenu_PacketView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.CMenu_Copy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.Label_ViewMode = new System.Windows.Forms.ToolStripLabel();
			this.CBox_ViewMode = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.Label_LFCode = new System.Windows.Forms.ToolStripLabel();
			this.TBox_LFCode = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.CMenu_PacketView.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.TBox_Packet);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(449, 353);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(449, 379);
			this.toolStripContainer1.TabIndex = 0;
			this.toolStripContainer1.Text = "toolStripContainer1";
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			// 
			// TBox_Packet
			// 
			this.TBox_Packet.BackColor = System.Drawing.SystemColors.Window;
			this.TBox_Packet.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.TBox_Packet.ContextMenuStrip = this.CMenu_PacketView;
			this.TBox_Packet.DetectUrls = false;
			this.TBox_Packet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TBox_Packet.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.TBox_Packet.Location = new System.Drawing.Point(0, 0);
			this.TBox_Packet.MaxLength = 131071;
			this.TBox_Packet.Name = "TBox_Packet";
			this.TBox_Packet.ReadOnly = true;
			this.TBox_Packet.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.TBox_Packet.Size = new System.Drawing.Size(449, 353);
			this.TBox_Packet.TabIndex = 0;
			this.TBox_Packet.Text = "";
			// 
			// CMenu_PacketView
			// 
			this.CMenu_PacketView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.CMenu_Copy});
			this.CMenu_PacketView.Name = "CMenu_PacketView";
			this.CMenu_PacketView.Size = new System.Drawing.Size(113, 26);
			// 
			// CMenu_Copy
			// 
			this.CMenu_Copy.Name = "CMenu_Copy";
			this.CMenu_Copy.Size = new System.Drawing.Size(112, 22);
			this.CMenu_Copy.Text = "コピー";
			this.CMenu_Copy.Click += new System.EventHandler(this.CMenu_Copy_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.Label_ViewMode,
				this.CBox_ViewMode,
				this.toolStripSeparator1,
				this.Label_LFCode,
				this.TBox_LFCode});
			this.toolStrip1.Location = new System.Drawing.Point(3, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(400, 26);
			this.toolStrip1.TabIndex = 0;
			// 
			// Label_ViewMode
			// 
			this.Label_ViewMode.Name = "Label_ViewMode";
			this.Label_ViewMode.Size = new System.Drawing.Size(68, 23);
			this.Label_ViewMode.Text = "表示モード";
			// 
			// CBox_ViewMode
			// 
			this.CBox_ViewMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CBox_ViewMode.Name = "CBox_ViewMode";
			this.CBox_ViewMode.Size = new System.Drawing.Size(100, 26);
			this.CBox_ViewMode.SelectedIndexChanged += new System.EventHandler(this.CBox_ViewMode_SelectedIndexChanged);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 26);
			// 
			// Label_LFCode
			// 
			this.Label_LFCode.Name = "Label_LFCode";
			this.Label_LFCode.Size = new System.Drawing.Size(68, 23);
			this.Label_LFCode.Text = "改行コード";
			// 
			// TBox_LFCode
			// 
			this.TBox_LFCode.Name = "TBox_LFCode";
			this.TBox_LFCode.Size = new System.Drawing.Size(120, 26);
			// Mono lays a tool strip text box out at its minimum size, which is none by default.
			this.TBox_LFCode.TextBox.MinimumSize = new System.Drawing.Size(120, 0);
			this.TBox_LFCode.TextChanged += new System.EventHandler(this.TBox_LFCode_TextChanged);
			// 
			// Control
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer1);
			this.Name = "Control";
			this.Size = new System.Drawing.Size(449, 379);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.CMenu_PacketView.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Combo box entry that shows a localized name for a mode; an unknown mode falls back to
		/// its enum name.
		/// </summary>
		private sealed class DataViewModeItem
		{
			private DataViewMode mode_;


			public DataViewModeItem(DataViewMode mode)
			{
				this.mode_ = mode;
			}


			public DataViewMode Mode
			{
				get { return this.mode_; }
			}


			public override string ToString()
			{
				switch (this.mode_)
				{
					case DataViewMode.Binary: return Singleton<ContLocale>.Instance.Language.SequentialV_ViewMode_Binary;
					case DataViewMode.Ascii: return Singleton<ContLocale>.Instance.Language.SequentialV_ViewMode_Ascii;
					default: return this.mode_.ToString();
				}
			}

			/// <summary>
			/// Matching a bare DataViewMode value is what lets CBox_ViewMode.SelectedItem be set
			/// directly from the stored mode.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (obj is DataViewMode)
				{
					return this.mode_ == (DataViewMode)obj;
				}
				else
				{
					return base.Equals(obj);
				}
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}
	}
}
