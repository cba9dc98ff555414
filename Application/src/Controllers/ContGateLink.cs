/*
 * Relays received binary data from one gate to others by alias. LinkInfos holds the link list, and
 * reading it returns an array copy. PacketTransfer takes each input binary packet and finds the
 * gate that owns it. It then sends the bytes to every gate named as the destination of each link
 * whose source alias matches that gate's alias.
 */
using System.Collections.Generic;
using System.Linq;

using SDK.Packets;
using Application.Interface;

namespace Application.Controllers
{
	/// <summary>
	/// ゲート中継コントローラです
	/// </summary>
	internal sealed class ContGateLink : SDK.General.Singleton<ContGateLink>
	{
		//--------------------------------------------------------------------------
		// 非公開フィールド
		//--------------------------------------------------------------------------

		private	List<DtLinkInfo>	links_ = new List<DtLinkInfo>();


		//--------------------------------------------------------------------------
		// プロパティ
		//--------------------------------------------------------------------------

		/// <summary>
		/// 中継設定
		/// </summary>
		public IEnumerable<DtLinkInfo> LinkInfos
		{
			// The array copy keeps callers from changing links_ through the returned sequence.
			get { return links_.ToArray(); }
			// A null value empties the list, which makes PacketTransfer return at once.
			set { links_ = (value != null)? value.ToList(): new List<DtLinkInfo>(); }
		}


		//--------------------------------------------------------------------------
		// 公開メソッド
		//--------------------------------------------------------------------------

		/// <summary>
		/// 受信したデータを、受信したゲートの別称を送信元とする中継の宛先ゲートへ送信します
		/// </summary>
		/// <param name="packets">パケットリスト</param>
		public void PacketTransfer ( IEnumerable<PacketObject> packets )
		{
			if (packets == null || links_.Count == 0)
				return;

			foreach (var packet in packets)
			{
				// Only received data is relayed, so what a gate sends is never relayed back.
				if (packet.DataType != DataType.Binary || packet.Direction != Direction.Input)
					continue;

				// A packet whose owner matches no gate is skipped.
				var gate = ContGate.Instance.FindGate(packet.Owner);
				if (gate == null)
					continue;

				// The bytes are read once per packet and the same array goes to every destination.
				var data = packet.BinData.ToArray();
				// Several links may share a source alias, and each one is followed.
				foreach (var link in links_.Where(link => link.AliasSrc == gate.Alias))
				{
					// FindGate by alias yields a sequence, so one link can reach several gates,
					// and an alias with no gate sends nothing.
					foreach (var dst in ContGate.Instance.FindGate(link.AliasDst))
						dst.Send(data);
				}
			}
		}
	}
}
