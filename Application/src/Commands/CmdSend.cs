/*
 * Turns the command's argument text into bytes and sends those bytes once to every gate it was
 * given. NewInstance returns null when the text encodes to nothing. Otherwise SendInstance fixes
 * the gate list as an array, and its one OnExec call sends to each gate and reports Complete.
 */
using System.Collections.Generic;
using System.Linq;
using Application.Modules;

namespace Application.Commands
{
	/// <summary>
	/// send : 引数のテキスト ("41 42 'hi'" など) をバイナリにして各ゲートへ送信します。
	/// </summary>
	internal sealed class CmdSend : CommandModule
	{
		public override string Name
		{
			get { return "send"; }
		}

		public override CommandInstance NewInstance(IEnumerable<MdGate> gates, string args)
		{
			var data = SDK.Converter.Text2Binary.Encode(args);
			// An empty result counts as a bad argument, so no instance is made.
			if (data == null || data.Length == 0)
				return null;

			return new SendInstance(gates, data);
		}
	}

	/// <summary>
	/// 各ゲートへ同じデータを一度だけ送信するインスタンスです。
	/// </summary>
	internal sealed class SendInstance : CommandInstance
	{
		private MdGate[] gates_;
		private byte[] data_;

		public SendInstance(IEnumerable<MdGate> gates, byte[] data)
		{
			gates_ = gates.ToArray();
			data_ = data;
		}

		protected override RunningState OnExec()
		{
			foreach (var gate in gates_)
				gate.Send(data_);

			// Complete makes CommandInstance.Exec skip any later calls, so the data goes out
			// exactly once.
			return RunningState.Complete;
		}
	}
}
