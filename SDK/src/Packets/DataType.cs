/*
 * Packet payload kinds: message or binary, with zero meaning unknown.
 */
namespace SDK.Packets
{
    public enum DataType
    {
        Unknown = 0,
        Message = 1,
        Binary = 2,
    }
}
