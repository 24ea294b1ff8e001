/*
 * Converts between byte arrays and Int32 or UInt16 arrays element by element through BitConverter,
 * in the machine's byte order, with a start offset on each side; length counts elements, not
 * bytes.
 */
using System;

public static class BitArrayConverter
{
	public static void ByteToInt32(byte[] src, int srcIndex, int[] dst, int dstIndex, int length)
	{
		for (int i = 0; i < length; i++)
		{
			// Element i reads four bytes from srcIndex + 4i, so srcIndex 2 and i 1 read bytes 6 to
			// 9.
			dst[i + dstIndex] = System.BitConverter.ToInt32(src, i * 4 + srcIndex);
		}
	}

	public static void ByteToUInt16(byte[] src, int srcIndex, ushort[] dst, int dstIndex, int length)
	{
		for (int i = 0; i < length; i++)
		{
			dst[i + dstIndex] = System.BitConverter.ToUInt16(src, i * 2 + srcIndex);
		}
	}

	public static void Int32ToByte(int[] src, int srcIndex, byte[] dst, int dstIndex, int length)
	{
		for (int i = 0; i < length; i++)
		{
			byte[] data = System.BitConverter.GetBytes(src[i + srcIndex]);
			Array.Copy(data, 0, dst, i * 4 + dstIndex, 4);
		}
	}

	public static void UInt16ToByte(ushort[] src, int srcIndex, byte[] dst, int dstIndex, int length)
	{
		for (int i = 0; i < length; i++)
		{
			byte[] data = System.BitConverter.GetBytes(src[i + srcIndex]);
			Array.Copy(data, 0, dst, i * 2 + dstIndex, 2);
		}
	}
}
