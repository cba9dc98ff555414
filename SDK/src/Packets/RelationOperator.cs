/*
 * Comparison operators for relations; zero, None, means no comparison.
 */
namespace SDK.Packets
{
    public enum RelationOperator
    {
        None = 0,
        Equal = 1,
        Unequal = 2,
        Greater = 3,
        Less = 4,
        GreaterEqual = 5,
        LessEqual = 6,
    }
}
