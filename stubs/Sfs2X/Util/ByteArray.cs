/*
 * Replacement for the SmartFox 2X client API's ByteArray: a byte buffer stored in an SFSObject (PutByteArray).
 */
namespace Sfs2X.Util
{
    public class ByteArray
    {
        public ByteArray() : this(new byte[0]) { }
        public ByteArray(byte[] buf) { Bytes = buf; }
        public byte[] Bytes { get; set; }
        public int Length { get { return Bytes.Length; } }
    }
}
