/*
 * Plain data records paired with list wrappers, each wrapper holding one List of its record type.
 * None of them has methods, so values are filled in and read straight through public fields. Every
 * numeric field starts at its type's MinValue, which is zero for these unsigned types, and every
 * string starts empty rather than null.
 */
using System.Collections.Generic;

namespace KBEngine
{
    #region 系统默认类型，这里提供的类型是可以被脚本层访问的类型

	public class AVATAR_INFOS
    {
        public ulong	dbid = ulong.MinValue;
        public uint	uid = uint.MinValue;
        public ushort	level = ushort.MinValue;
        public ushort	province = ushort.MinValue;
        public string	name = "";
	};
	
	public class AVATAR_INFOS_LIST
    {
        /// <summary>
        /// The list is created with the object, so a new wrapper holds an empty list and Add works
        /// without a null check; every wrapper below does the same.
        /// </summary>
        public List<AVATAR_INFOS> values = new List<AVATAR_INFOS>();
    };
	
	public class FISH_DATA
    {
        public ushort	fishid = ushort.MinValue;
        public uint	uuid = uint.MinValue;
        public uint	livetime = uint.MinValue;
	};
	
	public class FISH_DATA_LIST
    {
        public List<FISH_DATA> values = new List<FISH_DATA>();
    };
	
	public class RANKDATA
    {
        public ulong	coin = ulong.MinValue;
        public uint	dimond = uint.MinValue;
        public uint	level = uint.MinValue;
        public byte	idx = byte.MinValue;
        public byte	headId = byte.MinValue;
        public string	name = "";
	};
	
	public class RANKDATA_LIST
    {
        public List<RANKDATA> values = new List<RANKDATA>();
    };
	
	public class PROVINCEDATA
    {
        public byte	idx = byte.MinValue;
        public ulong	coin = ulong.MinValue;
	};
	
	public class PROVINCEDATA_LIST
    {
        public List<PROVINCEDATA> values = new List<PROVINCEDATA>();
    };
	
	/// <summary>
	/// These records are classes, so a TALK_INFO added to a list is shared by reference with any
	/// other holder rather than copied.
	/// </summary>
	public class TALK_INFO
    {
        public byte	headId = byte.MinValue;
        public byte	lv = byte.MinValue;
        public uint	flag = uint.MinValue;
        public uint	time = uint.MinValue;
        public string	name = "";
        public string	content = "";
	};
	
	public class TALK_INFO_LIST
    {
        public List<TALK_INFO> values = new List<TALK_INFO>();
    };
	
	#endregion
}
