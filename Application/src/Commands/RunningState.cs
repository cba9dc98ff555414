namespace Application.Commands
{
	/// <summary>
	/// 実行状態を列挙します。
	/// </summary>
	internal enum RunningState
	{
		Running,
		Complete,
	}
}
