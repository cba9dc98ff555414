/*
 * Enumerates chart object kinds: transmitted frame, received frame, and event.
 */
namespace Application.Views.CaiViewer.ChartObjects
{
	internal enum ObjectType
	{
		TxFrame,
		RxFrame,
		Event,
	}
}
