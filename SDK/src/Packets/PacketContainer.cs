/*
 * Stores packets in two bounded lists: the newest 10000 in L1, and up to 100000 older ones in L2,
 * whose oldest are dropped once it is full. One lock guards Add, the enumerator's snapshot and
 * GetRecentPackets. Count keeps the total ever added, dropped packets included. GetRecentPackets
 * walks back from the newest packet, through L1 then L2, until a byte budget is met.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace SDK.Packets
{
	public sealed class PacketContainer : IDisposable
	{
		#region 固定値

		// L1キャッシュサイズ
		private const Int32 CACHE_L1_SIZE = 10000;

		// L2キャッシュサイズ
		private const Int32 CACHE_L2_SIZE = 100000;

		#endregion

		#region private

		// 登録パケット数
		private UInt64 count_all_ = 0;
		
		// リスト構造 キャッシュ
		private List<PacketObject> cache_l1_ = new List<PacketObject>();
		private List<PacketObject> cache_l2_ = new List<PacketObject>();

		#endregion

		// 同期オブジェクト
		private Object SYNCOBJ = new Object();

		
		#region コンストラクタ

		public PacketContainer()
		{
			
		}

		#endregion


		#region IDispose成員

		/// <summary>
		/// 破棄
		/// </summary>
		public void Dispose()
		{
			cache_l1_ = null;
			cache_l2_ = null;
		}
		
		#endregion
		

		#region プロパティ

		/// <summary>
		/// L1キャッシュ
		/// </summary>
		public IEnumerable<PacketObject> CacheL1 {
			get { return this.cache_l1_; }
		}

		/// <summary>
		/// 登録数カウント
		/// </summary>
		public UInt64 Count {
			get { return count_all_; }
		}

		#endregion

		#region パブリックメソッド
		
		/// <summary>
		/// バイナリパケット追加 登録
		/// </summary>
		public void Add(PacketObject packet)
		{
			if (packet == null) {
				return;
			}

			lock (SYNCOBJ)
			{
				// L1キャッシュからあふれた場合
				if (cache_l1_.Count >= CACHE_L1_SIZE) {
					// A full L1 hands its oldest packet to L2 before the new one goes in.
					cache_l2_.Add(cache_l1_.First());
					cache_l1_.RemoveAt(0);
				}

				// L2キャッシュからあふれた場合
				if (cache_l2_.Count >= CACHE_L2_SIZE) {
					// Then L2, if over its limit, drops its oldest, so it holds no more than
					// 100000 when Add returns.
					cache_l2_.RemoveAt(0);
				}

				cache_l1_.Add(packet);

				// Counts every add, including packets later dropped.
				count_all_++;
			}
		}

		/// <summary>
		/// パケット列挙子
		/// </summary>
		public IEnumerator<PacketObject> GetEnumerator()
		{
			// Oldest to newest: L2 then L1, copied under the lock so that Add may run meanwhile.
			PacketObject[] packets;
			lock (SYNCOBJ) {
				packets = cache_l2_.Concat(cache_l1_).ToArray();
			}

			foreach (var packet in packets) {
				yield return packet;
			}
		}

		/// <summary>
		/// 最新のパケット取得
		/// </summary>
		public IEnumerable<PacketObject> GetRecentPackets(UInt64 size_max, PacketFilter filter = null)
		{
			// LIFO LastInFirstOut
			Stack<PacketObject> packets = new Stack<PacketObject>();
			// Total BinSize of the packets taken so far; a budget of 0 returns nothing.
			UInt64 size_cur = 0;

			lock (SYNCOBJ)
			{
				if (size_cur < size_max) {
					foreach (var packet in cache_l1_.Reverse<PacketObject>()) {
						// Packets the filter rejects are skipped and do not count toward the
						// budget.
						if (!Filtering(filter, packet)) {
							continue;
						}

						packets.Push(packet);

						size_cur += (UInt64)packet.BinSize;
						// The packet that reaches the budget is kept: with a budget of 100 and
						// newest sizes 60 and 50, both are returned, 110 bytes in all.
						if (size_cur >= size_max) {
							break;
						}
					}
				}
				if (size_cur < size_max) {
					// L2 is read only when L1 did not fill the budget, again from newest to
					// oldest.
					foreach (var packet in cache_l2_.Reverse<PacketObject>()) {
						if (!Filtering(filter, packet)) {
							continue;
						}

						packets.Push(packet);

						size_cur += (UInt64)packet.BinSize;
						if (size_cur >= size_max) {
							break;
						}
					}
				}
			}

			// Pushed newest first, so the stack enumerates them oldest to newest.
			return packets;
		}

		#endregion

		#region private メソッド

		/// <summary>
		/// フィルタチェック
		/// </summary>
		private Boolean Filtering(PacketFilter filter, PacketObject packet)
		{
			if (filter == null) {
				return true;
			}

			return filter.Filtering(packet);
		}

		#endregion
	}
}
