/*
 * Shows packets as rows of a list view, one numbered row per packet, with columns chosen by the
 * view's Property and a context menu that copies one field of the selected rows. Binary input
 * packets first go through a parser kept for each owning gate, built from the delimiter pattern
 * typed in the toolbar. Each packet the parser yields becomes a row. Clearing the screen or
 * changing the pattern drops every parser, so the next packet for a gate starts a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SDK.Controlls;
using SDK.Converter;
using SDK.General;
using SDK.Packets;
using Application.Controllers;

namespace Application.Views.Packet
{
	/// <summary>
	/// パケットモニタビューのコントロールです。
	/// </summary>
	public class Control : VDK.ViewControl
	{
		/// <summary>パケット構造体の容量(byte)は 128KB です。</summary>
		private const int PACKET_CAPACITY_SIZE = 131072;


		/// <summary>
		/// 受信データの区切り解析器 (ゲートごと)
		/// </summary>
		private Dictionary<Guid, PacketParser> parsers_ = new Dictionary<Guid, PacketParser>();

		/// <summary>
		/// 行の通し番号
		/// </summary>
		private ulong packet_no_;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private SDK.Controlls.ListViewEx LView_Packet;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripLabel Label_DMCode;
		private System.Windows.Forms.ToolStripTextBox TBox_DMCode;
		private System.Windows.Forms.ContextMenuStrip CMenu_PacketView;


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
			this.InitializeComponent();
			this.InitializeColumns();
			this.InitializeContextMenu();
			this.InitializeDelimitterPattern();
		}


		// 表示する列を初期化します。
		private void InitializeColumns()
		{
			var lang = Singleton<ContLocale>.Instance.Language;
			var prop = this.GetProperty<Property>();

			// The number column always comes first, and the others follow their Show flags in this
			// order; NewItem must use the same order so each cell lands under its header.
			this.LView_Packet.Columns.Add(lang.PacketV_Header_No, 60);
			this.AddColumn(prop.ShowAlias, lang.PacketV_Header_Alias, 80);
			this.AddColumn(prop.ShowTime, lang.PacketV_Header_Time, 150);
			this.AddColumn(prop.ShowSource, lang.PacketV_Header_Src, 120);
			this.AddColumn(prop.ShowDestination, lang.PacketV_Header_Dst, 120);
			this.AddColumn(prop.ShowDataLength, lang.PacketV_Header_Data_Len, 60);
			this.AddColumn(prop.ShowDataMain, lang.PacketV_Header_Data_Main, 300);
			this.AddColumn(prop.ShowDataSub, lang.PacketV_Header_Data_Sub, 200);
		}

		private void AddColumn(bool show, string text, int width)
		{
			if (show)
			{
				this.LView_Packet.Columns.Add(text, width);
			}
		}

		// コピーメニューを初期化します。
		private void InitializeContextMenu()
		{
			var lang = Singleton<ContLocale>.Instance.Language;

			this.AddCopyMenu(lang.PacketV_CMenu_Copy_GateID, packet => packet.Owner.ToString());
			this.AddCopyMenu(lang.PacketV_CMenu_Copy_Alias, packet => AliasText(packet));
			this.AddCopyMenu(lang.PacketV_CMenu_Copy_Time, packet => TimeText(packet));
			this.AddCopyMenu(lang.PacketV_CMenu_Copy_Src, packet => packet.SouceInfo);
			this.AddCopyMenu(lang.PacketV_CMenu_Copy_Dst, packet => packet.DestInfo);
			this.AddCopyMenu(lang.PacketV_CMenu_Copy_Data_Len, packet => packet.BinData.Count().ToString());
			this.AddCopyMenu(lang.PacketV_CMenu_Copy_Data_Utf8, packet => Encoding.UTF8.GetString(packet.BinData.ToArray()));
			this.AddCopyMenu(lang.PacketV_CMenu_Copy_Data_HexText, packet => Text2Binary.Decode(packet.BinData));
		}

		private void AddCopyMenu(string text, Func<PacketObject, string> field)
		{
			var item = new ToolStripMenuItem(text);
			// The lambda captures field, so each menu item copies its own column.
			item.Click += (sender, e) => this.CopyField(field);
			this.CMenu_PacketView.Items.Add(item);
		}

		// 区切りコードを初期化します。
		private void InitializeDelimitterPattern()
		{
			this.Label_DMCode.Text = Singleton<ContLocale>.Instance.Language.PacketV_DMCode;
			// Setting Text raises TextChanged, whose handler writes the same pattern back to the
			// property and clears the parsers.
			this.TBox_DMCode.Text = this.GetProperty<Property>().DelimitterPattern;
			this.parsers_.Clear();
		}


		/// <summary>
		/// Input binary data is cut at the delimiter code of each gate; other packets are shown
		/// whole.
		/// </summary>
		public override void OnPacketInput(IEnumerable<PacketObject> packets)
		{
			var items = new List<ListViewItem>();

			foreach (var packet in packets)
			{
				if (packet.DataType == DataType.Binary && packet.Direction == Direction.Input)
				{
					// The gate's parser may yield any number of packets from one input, and each
					// one becomes its own row.
					foreach (var p in this.LoadParser(packet.Owner).Parse(packet))
					{
						items.Add(this.NewItem(p));
					}
				}
				else
				{
					items.Add(this.NewItem(packet));
				}
			}

			// When there is nothing to add, the list is left untouched, which also keeps Count - 1
			// below from being -1.
			if (items.Count == 0)
			{
				return;
			}

			// BeginUpdate and EndUpdate hold off redrawing while the whole batch is added.
			this.LView_Packet.BeginUpdate();
			this.LView_Packet.Items.AddRange(items.ToArray());
			this.LView_Packet.EndUpdate();

			if (Singleton<ContProfile>.Instance.AppState.AutoScrollState)
			{
				this.LView_Packet.EnsureVisible(this.LView_Packet.Items.Count - 1);
			}
		}

		public override void OnScreenClear()
		{
			this.LView_Packet.Items.Clear();
			// Numbering restarts at 1, and every parser is dropped along with the rows.
			this.packet_no_ = 0;
			this.parsers_.Clear();
		}


		private PacketParser LoadParser(Guid owner)
		{
			PacketParser parser;

			if (!this.parsers_.TryGetValue(owner, out parser))
			{
				// Each gate gets its own parser, built once from the current pattern and kept
				// until the next clear, so the data of one gate never reaches another gate's
				// parser.
				parser = new PacketParser(Text2Binary.Encode(this.GetProperty<Property>().DelimitterPattern));
				this.parsers_[owner] = parser;
			}

			return parser;
		}

		// 指定したパケットの行を作成します。
		private ListViewItem NewItem(PacketObject packet)
		{
			var prop = this.GetProperty<Property>();
			// The pre-increment makes the first row number 1 after construction or OnScreenClear.
			var item = new ListViewItem((++this.packet_no_).ToString());

			item.Tag = packet;
			if (prop.ShowAlias)
			{
				item.SubItems.Add(AliasText(packet));
			}
			if (prop.ShowTime)
			{
				item.SubItems.Add(TimeText(packet));
			}
			if (prop.ShowSource)
			{
				item.SubItems.Add(packet.SouceInfo);
			}
			if (prop.ShowDestination)
			{
				item.SubItems.Add(packet.DestInfo);
			}
			if (prop.ShowDataLength)
			{
				item.SubItems.Add(packet.BinData.Count().ToString());
			}
			if (prop.ShowDataMain)
			{
				// Binary packets show the text from Text2Binary.Decode; other types show TextData.
				item.SubItems.Add((packet.DataType == DataType.Binary) ? Text2Binary.Decode(packet.BinData) : packet.TextData);
			}
			if (prop.ShowDataSub)
			{
				item.SubItems.Add(DrawText(packet.BinData));
			}

			// Messages are green, binary input is blue and binary output is red; any other data
			// type keeps the default colour.
			switch (packet.DataType)
			{
				case DataType.Message:
					item.ForeColor = System.Drawing.Color.Green;
					break;
				case DataType.Binary:
					item.ForeColor = (packet.Direction == Direction.Input) ? System.Drawing.Color.Blue : System.Drawing.Color.Red;
					break;
			}

			return item;
		}

		private static string AliasText(PacketObject packet)
		{
			var gate = Singleton<ContGate>.Instance.FindGate(packet.Owner);

			return (gate != null) ? gate.Alias : "";
		}

		private static string TimeText(PacketObject packet)
		{
			return packet.Time.ToString("yyyy/MM/dd HH:mm:ss.fff");
		}

		// 表示できないバイトは '.' で印字します。
		private static string DrawText(IEnumerable<byte> data)
		{
			var str = new StringBuilder();

			foreach (var item in data)
			{
				// Only printable ASCII from 0x20 to 0x7E is kept, so bytes 0x41 and 0x0A give
				// "A.".
				str.Append((item >= 0x20 && item < 0x7F) ? (char)item : '.');
			}

			return str.ToString();
		}


		// 選択した行の指定した項目をクリップボードにコピーします。
		private void CopyField(Func<PacketObject, string> field)
		{
			var lines = new List<string>();

			foreach (ListViewItem item in this.LView_Packet.SelectedItems)
			{
				// Rows whose Tag holds no PacketObject are skipped.
				var packet = item.Tag as PacketObject;
				if (packet != null)
				{
					lines.Add(field(packet));
				}
			}

			// With no lines, the clipboard is left as it was, because Clipboard.SetText rejects an
			// empty string.
			if (lines.Count == 0)
			{
				return;
			}

			// A null field, such as a missing source, joins as an empty line.
			System.Windows.Forms.Clipboard.SetText(string.Join(Environment.NewLine, lines));
		}


		private void TBox_DMCode_TextChanged(object sender, System.EventArgs e)
		{
			// The new code applies to packets that arrive after it; partial matches are dropped.
			this.GetProperty<Property>().DelimitterPattern = this.TBox_DMCode.Text;
			this.parsers_.Clear();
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
		/// Sets up the layout: the list view fills the content panel under a toolbar that holds the
		/// delimiter label and text box, and the list view's context menu is CMenu_PacketView.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.LView_Packet = new SDK.Controlls.ListViewEx();
			this.CMenu_PacketView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.Label_DMCode = new System.Windows.Forms.ToolStripLabel();
			this.TBox_DMCode = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.LView_Packet);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(449, 353);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(449, 379);
			this.toolStripContainer1.TabIndex = 0;
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			// 
			// LView_Packet
			// 
			this.LView_Packet.ContextMenuStrip = this.CMenu_PacketView;
			this.LView_Packet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LView_Packet.Font = new System.Drawing.Font("Courier New", 9F);
			this.LView_Packet.FullRowSelect = true;
			this.LView_Packet.HideSelection = false;
			this.LView_Packet.Location = new System.Drawing.Point(0, 0);
			this.LView_Packet.Name = "LView_Packet";
			this.LView_Packet.Size = new System.Drawing.Size(449, 353);
			this.LView_Packet.TabIndex = 0;
			this.LView_Packet.View = System.Windows.Forms.View.Details;
			// 
			// CMenu_PacketView
			// 
			this.CMenu_PacketView.Name = "CMenu_PacketView";
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.Label_DMCode,
				this.TBox_DMCode});
			this.toolStrip1.Location = new System.Drawing.Point(3, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(300, 26);
			this.toolStrip1.TabIndex = 0;
			// 
			// Label_DMCode
			// 
			this.Label_DMCode.Name = "Label_DMCode";
			// 
			// TBox_DMCode
			// 
			this.TBox_DMCode.Name = "TBox_DMCode";
			this.TBox_DMCode.Size = new System.Drawing.Size(120, 26);
			// Mono lays a tool strip text box out at its minimum size, which is none by default.
			this.TBox_DMCode.TextBox.MinimumSize = new System.Drawing.Size(120, 0);
			this.TBox_DMCode.TextChanged += new System.EventHandler(this.TBox_DMCode_TextChanged);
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
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
