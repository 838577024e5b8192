/*
 * Names the units a byte count can be expressed in, smallest first.
 */
namespace Britelio.Utils.SystemInformation
{
    public enum ByteFormat
    {
        Byte,
        KByte,
        MByte,
        GByte,
        TByte
    }
}
