// Stand-in for LINQ to SQL's Binary: the bytes of a binary column (stored as base64 in the XML file).
namespace System.Data.Linq
{
    public sealed class Binary
    {
        private readonly byte[] bytes;

        public Binary(byte[] value)
        {
            bytes = (byte[])value.Clone();
        }

        public byte[] ToArray()
        {
            return (byte[])bytes.Clone();
        }
    }
}
