/*
 * Reads 4 * length bytes from the stream and decodes them as length Int32 values into dst.
 */
using System.IO;

public static class BitArrayStreamUtil
{
	public static void ReadInt32Array(Stream stream, int[] dst, int dstIndex, int length)
	{
		byte[] data = new byte[length * 4];
		stream.Read(data, 0, data.Length);
		BitArrayConverter.ByteToInt32(data, 0, dst, dstIndex, length);
	}
}
