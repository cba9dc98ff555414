/*
 * Packet direction, input or output, with zero meaning unknown.
 */
namespace SDK.Packets
{
    public enum Direction
    {
        Unknown = 0,
        Input = 1,
        Output = 2,
    }
}
