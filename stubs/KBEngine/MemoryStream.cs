// Stand-in for the KBEngine client plugin's MemoryStream: a growable little-endian byte buffer with
// a read position (rpos) and a write position (wpos). length() counts the bytes not yet read.
// Strings (UNICODE and STRING) and blobs travel as a uint32 byte count then the bytes (UTF-8).
namespace KBEngine
{
	using System;
	using System.Text;
	using UnityEngine;

	public class MemoryStream
	{
		byte[] buf = new byte[64];
		public int rpos, wpos;

		public MemoryStream() { }
		public MemoryStream(byte[] data) { append(data); }

		public int length() { return wpos - rpos; }
		/// <summary>Copy of the unread bytes.</summary>
		public byte[] getbuffer() { byte[] r = new byte[length()]; Array.Copy(buf, rpos, r, 0, r.Length); return r; }

		public void append(byte[] data)
		{
			if (wpos + data.Length > buf.Length) Array.Resize(ref buf, Math.Max(buf.Length * 2, wpos + data.Length));
			Array.Copy(data, 0, buf, wpos, data.Length);
			wpos += data.Length;
		}

		byte[] take(int n)
		{
			if (n > length()) throw new IndexOutOfRangeException("MemoryStream: read past the end");
			byte[] r = new byte[n]; Array.Copy(buf, rpos, r, 0, n); rpos += n; return r;
		}

		public byte readUint8() { return take(1)[0]; }
		public sbyte readInt8() { return (sbyte)take(1)[0]; }
		public UInt16 readUint16() { return BitConverter.ToUInt16(take(2), 0); }
		public Int16 readInt16() { return BitConverter.ToInt16(take(2), 0); }
		public UInt32 readUint32() { return BitConverter.ToUInt32(take(4), 0); }
		public Int32 readInt32() { return BitConverter.ToInt32(take(4), 0); }
		public UInt64 readUint64() { return BitConverter.ToUInt64(take(8), 0); }
		public Int64 readInt64() { return BitConverter.ToInt64(take(8), 0); }
		public float readFloat() { return BitConverter.ToSingle(take(4), 0); }
		public double readDouble() { return BitConverter.ToDouble(take(8), 0); }
		public byte[] readBlob() { return take((int)readUint32()); }
		public string readUnicode() { return Encoding.UTF8.GetString(readBlob()); }
		/// <summary>
		/// STRING uses the same uint32 length and UTF-8 bytes as UNICODE here, in both directions;
		/// the KBEngine plugin instead writes a STRING as its bytes followed by a zero byte and
		/// reads up to that zero.
		/// </summary>
		public string readString() { return readUnicode(); }
		public Vector2 readVector2() { return new Vector2(readFloat(), readFloat()); }
		public Vector3 readVector3() { return new Vector3(readFloat(), readFloat(), readFloat()); }

		public void writeUint8(byte v) { append(new byte[] { v }); }
		public void writeInt8(sbyte v) { append(new byte[] { (byte)v }); }
		public void writeUint16(UInt16 v) { append(BitConverter.GetBytes(v)); }
		public void writeInt16(Int16 v) { append(BitConverter.GetBytes(v)); }
		public void writeUint32(UInt32 v) { append(BitConverter.GetBytes(v)); }
		public void writeInt32(Int32 v) { append(BitConverter.GetBytes(v)); }
		public void writeUint64(UInt64 v) { append(BitConverter.GetBytes(v)); }
		public void writeInt64(Int64 v) { append(BitConverter.GetBytes(v)); }
		public void writeFloat(float v) { append(BitConverter.GetBytes(v)); }
		public void writeDouble(double v) { append(BitConverter.GetBytes(v)); }
		public void writeBlob(byte[] v) { writeUint32((UInt32)v.Length); append(v); }
		public void writeUnicode(string v) { writeBlob(Encoding.UTF8.GetBytes(v ?? "")); }
		public void writeString(string v) { writeUnicode(v); }
		public void writeVector2(Vector2 v) { writeFloat(v.x); writeFloat(v.y); }
		public void writeVector3(Vector3 v) { writeFloat(v.x); writeFloat(v.y); writeFloat(v.z); }
	}
}
