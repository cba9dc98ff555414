using System.Collections.Generic;
using System.IO;
using Application.Modules;

namespace Application.Commands
{
	/// <summary>
	/// sendfile : 引数で指定したファイルの内容を各ゲートへ送信します。
	/// </summary>
	internal sealed class CmdSendFile : CommandModule
	{
		public override string Name
		{
			get { return "sendfile"; }
		}

		public override CommandInstance NewInstance(IEnumerable<MdGate> gates, string args)
		{
			// The path may be quoted, as a path with spaces must be.
			var path = args.Trim().Trim('"', '\'');
			if (path.Length == 0 || !File.Exists(path))
				return null;

			var data = File.ReadAllBytes(path);
			if (data.Length == 0)
				return null;

			return new SendInstance(gates, data);
		}
	}
}
