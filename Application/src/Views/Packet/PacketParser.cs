using System.Collections.Generic;
using SDK.Packets;

namespace Application.Views.Packet
{
	/// <summary>
	/// パケット言語解析器です。
	/// </summary>
	internal sealed class PacketParser
	{
		/// <summary>
		/// Delimiter bytes to split on. A null or empty value turns splitting off, and each packet
		/// then passes through whole.
		/// </summary>
		private byte[] dm_code_data_;
		/// <summary>
		/// Count of delimiter bytes matched so far. It is kept across calls, so a delimiter split
		/// over two input packets still matches.
		/// </summary>
		private int dm_code_chkpos_;
		private PacketObject packet_base_;
		/// <summary>
		/// Bytes gathered since the last delimiter. They stay here until a later call completes the
		/// delimiter.
		/// </summary>
		private Queue<byte> buffer_ = new Queue<byte>();


		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="dm_code"></param>
		public PacketParser(byte[] dm_code)
		{
			this.dm_code_data_ = dm_code;
		}


		/// <summary>
		/// 指定したパケットを解析します。
		/// </summary>
		/// <param name="packet"></param>
		public IEnumerable<PacketObject> Parse(PacketObject packet)
		{
			var queue = new Queue<PacketObject>();

			if (dm_code_data_ != null && dm_code_data_.Length > 0)
			{
				PacketObject p = null;

				foreach (var data in packet.BinData)
				{
					p = Parse(packet, data);

					if (p != null)
					{
						queue.Enqueue(p);
					}
				}
			}
			else
			{
				queue.Enqueue(packet);
			}

			return queue;
		}


		// 指定したデータを解析します。
		private PacketObject Parse
			(
			PacketObject packet,
			byte data
			)
		{
			// On a mismatch, matching restarts at 1 only when the byte equals the first delimiter
			// byte. No longer prefix is retried.
			if (dm_code_data_[dm_code_chkpos_] == data)
			{
				dm_code_chkpos_++;
			}
			else
			{
				if (dm_code_data_[0] == data)
				{
					dm_code_chkpos_ = 1;
				}
				else
				{
					dm_code_chkpos_ = 0;
				}
			}

			// The delimiter bytes stay in the emitted packet.
			buffer_.Enqueue(data);

			if (dm_code_chkpos_ < dm_code_data_.Length)
			{
				return null;
			}
			else
			{
				// The new packet takes its time, direction and endpoints from the input packet
				// that completed the delimiter, not the one that started it.
				var split_packet = new BinaryPacket(packet.Owner, packet.Direction, packet.Time, packet.SouceInfo, packet.DestInfo, buffer_);
				// A new queue is made, not cleared, because the emitted packet was built from the
				// old one.
				buffer_ = new Queue<byte>();
				dm_code_chkpos_ = 0;

				return split_packet;
			}
		}
	}
}
