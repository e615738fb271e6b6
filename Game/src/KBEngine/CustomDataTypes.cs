/*
 * Each reader must mirror its writer field for field, in the same order and widths, or every later
 * byte in the stream is misread. The list codecs call the typed Ex methods of their item codec
 * directly. The object overrides serve callers that hold only a DATATYPE_BASE, and they cast to
 * the record type, so passing any other object throws InvalidCastException. A list codec has a
 * null itemType until bind has run.
 */
namespace KBEngine
{
	using UnityEngine;
	using System;
	using System.Collections.Generic;

	// Codecs of the types defined in the entity definitions (created by EntityDef.initDefTypes).
	// A record travels as its fields in the order dataType.cs declares them; a *_LIST as a uint32
	// count followed by its values. The element codec of a list is looked up in bind, once every
	// type is registered.

	// No method or property uses these three types and the client has no record for them, so
	// nothing is ever read or written through them.
	public class DATATYPE_ENTITY_FORBID_COUNTER : DATATYPE_BASE
	{
	}

	public class DATATYPE_ENTITYID_LIST : DATATYPE_BASE
	{
	}

	public class DATATYPE_AVATAR_DATA : DATATYPE_BASE
	{
	}

	/// <summary>
	/// An AVATAR_INFOS record has 16 fixed bytes (8 dbid + 4 uid + 2 level + 2 province), followed
	/// by the name as a variable-length unicode string.
	/// </summary>
	public class DATATYPE_AVATAR_INFOS : DATATYPE_BASE
	{
		public AVATAR_INFOS createFromStreamEx(MemoryStream stream)
		{
			AVATAR_INFOS datas = new AVATAR_INFOS();
			// The reads follow addToStreamEx's order exactly. The name comes last because it is
			// the only field without a fixed width.
			datas.dbid = stream.readUint64();
			datas.uid = stream.readUint32();
			datas.level = stream.readUint16();
			datas.province = stream.readUint16();
			datas.name = stream.readUnicode();
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, AVATAR_INFOS v)
		{
			stream.writeUint64(v.dbid);
			stream.writeUint32(v.uid);
			stream.writeUint16(v.level);
			stream.writeUint16(v.province);
			stream.writeUnicode(v.name);
		}

		/// <summary>
		/// This returns the record boxed as object. Typed callers use createFromStreamEx instead.
		/// </summary>
		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (AVATAR_INFOS)v);
		}
	}

	public class DATATYPE_AVATAR_INFOS_LIST : DATATYPE_BASE
	{
		/// <summary>
		/// This stays null until bind looks up the item codec.
		/// </summary>
		private DATATYPE_AVATAR_INFOS itemType = null;

		public override void bind()
		{
			// EntityDef.datatypes must already hold the AVATAR_INFOS codec under this key, so bind
			// has to run after every type is registered.
			itemType = (DATATYPE_AVATAR_INFOS)EntityDef.datatypes["AVATAR_INFOS"];
		}

		public AVATAR_INFOS_LIST createFromStreamEx(MemoryStream stream)
		{
			AVATAR_INFOS_LIST datas = new AVATAR_INFOS_LIST();
			// For a count of 3 the loop runs three times, reading three records back to back. Each
			// record consumes 16 bytes plus its name.
			UInt32 size = stream.readUint32();
			// The count is decremented at the top of the loop, so a count of 0 reads nothing
			// further and returns an empty list.
			while(size > 0)
			{
				--size;
				datas.values.Add(itemType.createFromStreamEx(stream));
			}
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, AVATAR_INFOS_LIST v)
		{
			// The count is written before the records so the reader knows how many records follow.
			stream.writeUint32((UInt32)v.values.Count);
			for(int i = 0; i < v.values.Count; ++i)
				itemType.addToStreamEx(stream, v.values[i]);
		}

		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (AVATAR_INFOS_LIST)v);
		}
	}

	/// <summary>
	/// FISH_DATA has a fixed size of 10 bytes (2 fishid + 4 uuid + 4 livetime) and contains no
	/// string.
	/// </summary>
	public class DATATYPE_FISH_DATA : DATATYPE_BASE
	{
		public FISH_DATA createFromStreamEx(MemoryStream stream)
		{
			FISH_DATA datas = new FISH_DATA();
			// fishid is read as 16 bits, unlike uuid and livetime, which are 32 bits. Swapping the
			// width of any of them shifts the following fields.
			datas.fishid = stream.readUint16();
			datas.uuid = stream.readUint32();
			datas.livetime = stream.readUint32();
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, FISH_DATA v)
		{
			stream.writeUint16(v.fishid);
			stream.writeUint32(v.uuid);
			stream.writeUint32(v.livetime);
		}

		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (FISH_DATA)v);
		}
	}

	public class DATATYPE_FISH_DATA_LIST : DATATYPE_BASE
	{
		/// <summary>
		/// This is filled by bind. Without it, reading or writing the list fails on the first item.
		/// </summary>
		private DATATYPE_FISH_DATA itemType = null;

		public override void bind()
		{
			itemType = (DATATYPE_FISH_DATA)EntityDef.datatypes["FISH_DATA"];
		}

		public FISH_DATA_LIST createFromStreamEx(MemoryStream stream)
		{
			FISH_DATA_LIST datas = new FISH_DATA_LIST();
			// The count is the first field, followed directly by count records of 10 bytes each.
			// For example, a count of 2 is followed by 20 bytes.
			UInt32 size = stream.readUint32();
			while(size > 0)
			{
				--size;
				datas.values.Add(itemType.createFromStreamEx(stream));
			}
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, FISH_DATA_LIST v)
		{
			stream.writeUint32((UInt32)v.values.Count);
			for(int i = 0; i < v.values.Count; ++i)
				itemType.addToStreamEx(stream, v.values[i]);
		}

		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (FISH_DATA_LIST)v);
		}
	}

	/// <summary>
	/// RANKDATA has 18 fixed bytes (8 coin + 4 dimond + 4 level + 1 idx + 1 headId) before the
	/// name.
	/// </summary>
	public class DATATYPE_RANKDATA : DATATYPE_BASE
	{
		public RANKDATA createFromStreamEx(MemoryStream stream)
		{
			RANKDATA datas = new RANKDATA();
			datas.coin = stream.readUint64();
			datas.dimond = stream.readUint32();
			datas.level = stream.readUint32();
			// idx and headId travel as single bytes, matching writeUint8 in addToStreamEx.
			datas.idx = stream.readUint8();
			datas.headId = stream.readUint8();
			datas.name = stream.readUnicode();
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, RANKDATA v)
		{
			stream.writeUint64(v.coin);
			stream.writeUint32(v.dimond);
			stream.writeUint32(v.level);
			stream.writeUint8(v.idx);
			stream.writeUint8(v.headId);
			stream.writeUnicode(v.name);
		}

		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (RANKDATA)v);
		}
	}

	public class DATATYPE_RANKDATA_LIST : DATATYPE_BASE
	{
		private DATATYPE_RANKDATA itemType = null;

		public override void bind()
		{
			// This uses the same lookup rule as the other lists: the RANKDATA codec must be
			// registered before bind.
			itemType = (DATATYPE_RANKDATA)EntityDef.datatypes["RANKDATA"];
		}

		public RANKDATA_LIST createFromStreamEx(MemoryStream stream)
		{
			RANKDATA_LIST datas = new RANKDATA_LIST();
			// A rank list of 20 entries starts with the count 20, followed by 20 records, each 18
			// bytes plus a name.
			UInt32 size = stream.readUint32();
			while(size > 0)
			{
				--size;
				datas.values.Add(itemType.createFromStreamEx(stream));
			}
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, RANKDATA_LIST v)
		{
			stream.writeUint32((UInt32)v.values.Count);
			for(int i = 0; i < v.values.Count; ++i)
				itemType.addToStreamEx(stream, v.values[i]);
		}

		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (RANKDATA_LIST)v);
		}
	}

	/// <summary>
	/// PROVINCEDATA takes 9 bytes. Its idx byte comes before the 8-byte coin, the reverse of
	/// RANKDATA, where coin leads.
	/// </summary>
	public class DATATYPE_PROVINCEDATA : DATATYPE_BASE
	{
		public PROVINCEDATA createFromStreamEx(MemoryStream stream)
		{
			PROVINCEDATA datas = new PROVINCEDATA();
			// This read order mirrors addToStreamEx (idx first), so the two methods must change
			// together.
			datas.idx = stream.readUint8();
			datas.coin = stream.readUint64();
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, PROVINCEDATA v)
		{
			stream.writeUint8(v.idx);
			stream.writeUint64(v.coin);
		}

		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (PROVINCEDATA)v);
		}
	}

	public class DATATYPE_PROVINCEDATA_LIST : DATATYPE_BASE
	{
		private DATATYPE_PROVINCEDATA itemType = null;

		public override void bind()
		{
			// The PROVINCEDATA codec must be registered under exactly this key before bind runs.
			itemType = (DATATYPE_PROVINCEDATA)EntityDef.datatypes["PROVINCEDATA"];
		}

		public PROVINCEDATA_LIST createFromStreamEx(MemoryStream stream)
		{
			PROVINCEDATA_LIST datas = new PROVINCEDATA_LIST();
			UInt32 size = stream.readUint32();
			while(size > 0)
			{
				--size;
				datas.values.Add(itemType.createFromStreamEx(stream));
			}
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, PROVINCEDATA_LIST v)
		{
			stream.writeUint32((UInt32)v.values.Count);
			for(int i = 0; i < v.values.Count; ++i)
				itemType.addToStreamEx(stream, v.values[i]);
		}

		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (PROVINCEDATA_LIST)v);
		}
	}

	/// <summary>
	/// TALK_INFO has 10 fixed bytes (1 headId + 1 lv + 4 flag + 4 time), followed by two unicode
	/// strings.
	/// </summary>
	public class DATATYPE_TALK_INFO : DATATYPE_BASE
	{
		public TALK_INFO createFromStreamEx(MemoryStream stream)
		{
			TALK_INFO datas = new TALK_INFO();
			datas.headId = stream.readUint8();
			datas.lv = stream.readUint8();
			datas.flag = stream.readUint32();
			datas.time = stream.readUint32();
			// name and content are both variable length and are read in a fixed order. Swapping
			// the order here but not in the writer would swap the two texts.
			datas.name = stream.readUnicode();
			datas.content = stream.readUnicode();
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, TALK_INFO v)
		{
			stream.writeUint8(v.headId);
			stream.writeUint8(v.lv);
			stream.writeUint32(v.flag);
			stream.writeUint32(v.time);
			stream.writeUnicode(v.name);
			stream.writeUnicode(v.content);
		}

		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (TALK_INFO)v);
		}
	}

	public class DATATYPE_TALK_INFO_LIST : DATATYPE_BASE
	{
		private DATATYPE_TALK_INFO itemType = null;

		public override void bind()
		{
			// The item codec is looked up once, in bind, and reused for every element of every
			// list read or written afterwards.
			itemType = (DATATYPE_TALK_INFO)EntityDef.datatypes["TALK_INFO"];
		}

		public TALK_INFO_LIST createFromStreamEx(MemoryStream stream)
		{
			TALK_INFO_LIST datas = new TALK_INFO_LIST();
			// A count of 0 yields an empty TALK_INFO_LIST, and no record bytes are read.
			UInt32 size = stream.readUint32();
			while(size > 0)
			{
				--size;
				datas.values.Add(itemType.createFromStreamEx(stream));
			}
			return datas;
		}

		public void addToStreamEx(MemoryStream stream, TALK_INFO_LIST v)
		{
			// The count is taken from values.Count at write time, so it always matches the number
			// of records that follow.
			stream.writeUint32((UInt32)v.values.Count);
			for(int i = 0; i < v.values.Count; ++i)
				itemType.addToStreamEx(stream, v.values[i]);
		}

		public override object createFromStream(MemoryStream stream)
		{
			return createFromStreamEx(stream);
		}

		public override void addToStream(MemoryStream stream, object v)
		{
			addToStreamEx(stream, (TALK_INFO_LIST)v);
		}
	}
}
