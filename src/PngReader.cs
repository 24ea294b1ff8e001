/*
 * Defines a byte buffer backed by a MemoryStream, a length/value pair, and a copy of a texture's
 * pixels for clamped lookups.
 */
using System.IO;
using UnityEngine;

class ByteArray {
	MemoryStream stream = null;
	BinaryWriter writer = null;
	
	public ByteArray() {
		stream = new MemoryStream();
		writer = new BinaryWriter(stream);
	}
	
	public void writeByte(byte value) {
		writer.Write(value);
	}
	
	public byte[] GetAllBytes() {
		byte[] bytes = new byte[stream.Length];
		// Rewinds to the start so that every written byte is copied, not only those after the
		// write position.
		stream.Position = 0;
		stream.Read(bytes, 0, bytes.Length);
		
		return bytes;
	}
}

struct BitString
{
	public int len
	{
		get{ return _len; }
		set{ _len = value; }
	}
	
	public int val
	{
		get{ return _val; }
		set{ _val = value; }
	}
	
	int _len;
	int _val;
}

class BitmapData {
	public int height;
	public int width;
	Color[] pixels = null;
	
	public BitmapData(Texture2D texture) {
		height = texture.height;
		width = texture.width;
		pixels = texture.GetPixels();
	}
	
	public Color getPixelColor(int x, int y) {
		// Out-of-range coordinates clamp to the nearest edge. With width 4, x 5 becomes 3 and x -1
		// becomes 0.
		if(x >= width) {
			x = width - 1;
		}
		if(y >= height) {
			y = height - 1;
		}
		if(x < 0) {
			x = 0;
		}
		if(y < 0) {
			y = 0;
		}
		return pixels[y * width + x];
	}
}
