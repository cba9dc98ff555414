namespace Application.Commands
{
	/// <summary>
	/// 実行中のコマンドです。完了するまで毎ポーリングで Exec が呼ばれます。
	/// </summary>
	internal abstract class CommandInstance
	{
		private RunningState state_ = RunningState.Running;

		/// <summary>
		/// 実行中であるかどうかを取得します。
		/// </summary>
		public bool Running
		{
			get { return state_ == RunningState.Running; }
		}

		/// <summary>
		/// コマンドを進めます。完了後は何もしません。
		/// </summary>
		public void Exec()
		{
			if (state_ != RunningState.Running)
				return;

			state_ = OnExec();
		}

		/// <summary>
		/// コマンドを進め、その後の実行状態を返します。
		/// </summary>
		protected abstract RunningState OnExec();
	}
}
