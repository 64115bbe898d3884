/*
 * Builds and reads a length-prefixed binary packet: bytes 0 to 3 hold the total size including the
 * header, bytes 4 to 5 the id, both little-endian, then the payload. Writers append through
 * Reserve, which grows the buffer and rewrites the size each time, so ToArray can be sent at any
 * point. Readers use Take with a cursor that starts after the header and never passes the size.
 */
using System;
using System.Buffers.Binary;
using System.Text;

public class NxPacket : IDisposable
{
	public const int HEADER_SIZE = 6;

	private byte[] mBuffer;
	private int mSize;
	private int mReadPos;

	public NxPacket(ushort id)
	{
		// 64 bytes to start; Reserve grows it as needed.
		mBuffer = new byte[64];
		mSize = HEADER_SIZE;
		mReadPos = HEADER_SIZE;
		BinaryPrimitives.WriteUInt16LittleEndian(mBuffer.AsSpan(4), id);
		BinaryPrimitives.WriteInt32LittleEndian(mBuffer, mSize);
	}

	// A packet received whole: buffer holds the header and the payload
	public NxPacket(byte[] buffer)
	{
		mBuffer = buffer;
		// The size comes from the buffer's own header, so bytes past it are never read.
		mSize = GetFrameSize(buffer);
		mReadPos = HEADER_SIZE;
	}

	public static int GetFrameSize(byte[] header)
	{
		return BinaryPrimitives.ReadInt32LittleEndian(header);
	}

	public ushort GetId()
	{
		return BinaryPrimitives.ReadUInt16LittleEndian(mBuffer.AsSpan(4));
	}

	public int GetPacketSize()
	{
		return mSize;
	}

	public byte[] ToArray()
	{
		// A copy of just the first mSize bytes, leaving spare capacity out.
		return mBuffer.AsSpan(0, mSize).ToArray();
	}

	public void Dispose()
	{
		mBuffer = null;
		mSize = 0;
		mReadPos = 0;
	}

	//--------------------------------------------- Write
	private Span<byte> Reserve(int count)
	{
		if (mSize + count > mBuffer.Length)
			Array.Resize(ref mBuffer, Math.Max(mBuffer.Length * 2, mSize + count));

		Span<byte> span = mBuffer.AsSpan(mSize, count);
		mSize += count;
		BinaryPrimitives.WriteInt32LittleEndian(mBuffer, mSize);
		return span;
	}

	public void Write(int v) { BinaryPrimitives.WriteInt32LittleEndian(Reserve(4), v); }
	public void Write(uint v) { BinaryPrimitives.WriteUInt32LittleEndian(Reserve(4), v); }
	public void Write(short v) { BinaryPrimitives.WriteInt16LittleEndian(Reserve(2), v); }
	public void Write(ushort v) { BinaryPrimitives.WriteUInt16LittleEndian(Reserve(2), v); }
	public void Write(long v) { BinaryPrimitives.WriteInt64LittleEndian(Reserve(8), v); }
	public void Write(byte v) { Reserve(1)[0] = v; }
	public void Write(bool v) { Reserve(1)[0] = (byte)(v ? 1 : 0); }
	public void Write(float v) { BinaryPrimitives.WriteSingleLittleEndian(Reserve(4), v); }
	public void Write(double v) { BinaryPrimitives.WriteDoubleLittleEndian(Reserve(8), v); }

	public void Write(string v)
	{
		// Written as a ushort byte count then UTF-8 bytes, with null as length 0: "ab" becomes the
		// bytes 2, 0, 0x61, 0x62.
		byte[] bytes = Encoding.UTF8.GetBytes(v ?? string.Empty);
		Write((ushort)bytes.Length);
		bytes.CopyTo(Reserve(bytes.Length));
	}

	//--------------------------------------------- Read
	// A read past the end leaves the value as it was (a packet without payload still goes through SCPacket.FromStream)
	private bool Take(int count, out ReadOnlySpan<byte> span)
	{
		if (mBuffer == null || mReadPos + count > mSize)
		{
			span = ReadOnlySpan<byte>.Empty;
			return false;
		}
		span = mBuffer.AsSpan(mReadPos, count);
		mReadPos += count;
		return true;
	}

	public void Read<T>(ref T v)
	{
		ReadOnlySpan<byte> s;
		object value;
		Type type = typeof(T);

		if (type == typeof(int)) { if (!Take(4, out s)) return; value = BinaryPrimitives.ReadInt32LittleEndian(s); }
		else if (type == typeof(uint)) { if (!Take(4, out s)) return; value = BinaryPrimitives.ReadUInt32LittleEndian(s); }
		else if (type == typeof(short)) { if (!Take(2, out s)) return; value = BinaryPrimitives.ReadInt16LittleEndian(s); }
		else if (type == typeof(ushort)) { if (!Take(2, out s)) return; value = BinaryPrimitives.ReadUInt16LittleEndian(s); }
		else if (type == typeof(long)) { if (!Take(8, out s)) return; value = BinaryPrimitives.ReadInt64LittleEndian(s); }
		else if (type == typeof(byte)) { if (!Take(1, out s)) return; value = s[0]; }
		else if (type == typeof(bool)) { if (!Take(1, out s)) return; value = s[0] != 0; }
		else if (type == typeof(float)) { if (!Take(4, out s)) return; value = BinaryPrimitives.ReadSingleLittleEndian(s); }
		else if (type == typeof(double)) { if (!Take(8, out s)) return; value = BinaryPrimitives.ReadDoubleLittleEndian(s); }
		else if (type == typeof(string))
		{
			if (!Take(2, out s)) return;
			int length = BinaryPrimitives.ReadUInt16LittleEndian(s);
			// If the length runs past the size, the two length bytes are still consumed but the
			// string is left as it was.
			if (!Take(length, out s)) return;
			value = Encoding.UTF8.GetString(s);
		}
		else
			throw new NotSupportedException("NxPacket.Read<" + type.Name + ">");

		v = (T)value;
	}
}
