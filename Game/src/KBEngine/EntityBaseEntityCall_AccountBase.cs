namespace KBEngine
{
	using UnityEngine;
	using System;

	/// <summary>
	/// Base-side handle for the account: each method sends one client-to-server call, writing
	/// its arguments in the order and widths EntityDef lists for it.
	/// </summary>
	public class EntityBaseEntityCall_AccountBase : EntityCall
	{
		public EntityBaseEntityCall_AccountBase(int eid, string ename) : base(eid, ename)
		{
			type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
		}

		public void CS_reqCreateAvatar(string arg1, UInt32 arg2)
		{
			MemoryStream stream = newCall("CS_reqCreateAvatar", 0);
			if(stream == null)
				return;

			stream.writeUnicode(arg1);
			stream.writeUint32(arg2);
			sendCall(stream);
		}
	}
}
