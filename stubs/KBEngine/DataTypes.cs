// Stand-in for the KBEngine client plugin's data types: DATATYPE_BASE and the base codecs that
// EntityDef.initDataTypes names. createFromStream returns the value boxed; addToStream takes any
// value convertible to the codec's type (so a server can pass an int for a UINT16). The composite
// codecs are the project's generated code (Game/src/KBEngine/CustomDataTypes.cs).
namespace KBEngine
{
	using System;
	using UnityEngine;

	public class DATATYPE_BASE
	{
		public virtual void bind() { }
		public virtual object createFromStream(MemoryStream stream) { return null; }
		public virtual void addToStream(MemoryStream stream, object v) { }
	}

	public class DATATYPE_UINT8 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readUint8(); }
		public override void addToStream(MemoryStream s, object v) { s.writeUint8(Convert.ToByte(v)); }
	}
	public class DATATYPE_UINT16 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readUint16(); }
		public override void addToStream(MemoryStream s, object v) { s.writeUint16(Convert.ToUInt16(v)); }
	}
	public class DATATYPE_UINT32 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readUint32(); }
		public override void addToStream(MemoryStream s, object v) { s.writeUint32(Convert.ToUInt32(v)); }
	}
	public class DATATYPE_UINT64 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readUint64(); }
		public override void addToStream(MemoryStream s, object v) { s.writeUint64(Convert.ToUInt64(v)); }
	}
	public class DATATYPE_INT8 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readInt8(); }
		public override void addToStream(MemoryStream s, object v) { s.writeInt8(Convert.ToSByte(v)); }
	}
	public class DATATYPE_INT16 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readInt16(); }
		public override void addToStream(MemoryStream s, object v) { s.writeInt16(Convert.ToInt16(v)); }
	}
	public class DATATYPE_INT32 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readInt32(); }
		public override void addToStream(MemoryStream s, object v) { s.writeInt32(Convert.ToInt32(v)); }
	}
	public class DATATYPE_INT64 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readInt64(); }
		public override void addToStream(MemoryStream s, object v) { s.writeInt64(Convert.ToInt64(v)); }
	}
	public class DATATYPE_FLOAT : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readFloat(); }
		public override void addToStream(MemoryStream s, object v) { s.writeFloat(Convert.ToSingle(v)); }
	}
	public class DATATYPE_DOUBLE : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readDouble(); }
		public override void addToStream(MemoryStream s, object v) { s.writeDouble(Convert.ToDouble(v)); }
	}
	public class DATATYPE_STRING : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readString(); }
		public override void addToStream(MemoryStream s, object v) { s.writeString((string)v); }
	}
	public class DATATYPE_UNICODE : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readUnicode(); }
		public override void addToStream(MemoryStream s, object v) { s.writeUnicode((string)v); }
	}
	public class DATATYPE_BLOB : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readBlob(); }
		public override void addToStream(MemoryStream s, object v) { s.writeBlob((byte[])v); }
	}
	public class DATATYPE_VECTOR2 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readVector2(); }
		public override void addToStream(MemoryStream s, object v) { s.writeVector2((Vector2)v); }
	}
	public class DATATYPE_VECTOR3 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return s.readVector3(); }
		public override void addToStream(MemoryStream s, object v) { s.writeVector3((Vector3)v); }
	}
	/// <summary>Four floats; nothing in the game uses VECTOR4, so the value is a float[4].</summary>
	public class DATATYPE_VECTOR4 : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { return new float[] { s.readFloat(), s.readFloat(), s.readFloat(), s.readFloat() }; }
		public override void addToStream(MemoryStream s, object v) { foreach (float f in (float[])v) s.writeFloat(f); }
	}
	/// <summary>PYTHON values travel as a blob (the client only carries their bytes).</summary>
	public class DATATYPE_PYTHON : DATATYPE_BLOB { }
	/// <summary>An entity call travels as its entity id (int32) and its type (uint8); nothing in the game uses it.</summary>
	public class DATATYPE_ENTITYCALL : DATATYPE_BASE
	{
		public override object createFromStream(MemoryStream s) { s.readInt32(); s.readUint8(); return null; }
		public override void addToStream(MemoryStream s, object v) { EntityCall c = v as EntityCall; s.writeInt32(c == null ? 0 : c.id); s.writeUint8((byte)(c == null ? 0 : c.type)); }
	}
}
