/*
 * Logical joiners Or and And; zero, None, means no operator.
 */
namespace SDK.Packets
{
    public enum LogicalOperator
    {
        None = 0,
        Or = 1,
        And = 2,
    }
}
