/*
 * Internal tag for the three ways a compressed stream's block is encoded.
 */
namespace Unity.IO.Compression
{
    internal enum BlockType
    {
        Uncompressed,
        Static,
        Dynamic
    }
}
