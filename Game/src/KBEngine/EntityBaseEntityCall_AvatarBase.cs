/*
 * Each method asks newCall for a stream for its named method. If newCall returns null, the method
 * ends without sending anything. Otherwise it writes the arguments and passes the stream to
 * sendCall. The C# parameter type decides the bytes sent: a UInt16 argument always takes 2 bytes
 * and a Byte takes 1. Methods without parameters send only what newCall put in the stream.
 */
namespace KBEngine
{
	using UnityEngine;
	using System;

	/// <summary>
	/// Base-side handle for the avatar: each method sends one client-to-server call (utypes 4 to
	/// 23), writing its arguments in the order and widths EntityDef lists for it.
	/// </summary>
	public class EntityBaseEntityCall_AvatarBase : EntityCall
	{
		/// <summary>
		/// eid and ename are passed on to EntityCall; this constructor only sets the call kind to
		/// base.
		/// </summary>
		public EntityBaseEntityCall_AvatarBase(int eid, string ename) : base(eid, ename)
		{
			type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
		}

		/// <summary>
		/// Three 32-bit values are written in order, 12 bytes of arguments in all.
		/// </summary>
		public void CS_DonateMoney(UInt32 arg1, UInt32 arg2, UInt32 arg3)
		{
			MemoryStream stream = newCall("CS_DonateMoney", 0);
			if(stream == null)
				return;

			stream.writeUint32(arg1);
			stream.writeUint32(arg2);
			stream.writeUint32(arg3);
			sendCall(stream);
		}

		/// <summary>
		/// The string comes first, then one byte, so the receiver reads the variable-length text
		/// before the byte.
		/// </summary>
		public void CS_reqUpdateBasicInfo(string arg1, Byte arg2)
		{
			MemoryStream stream = newCall("CS_reqUpdateBasicInfo", 0);
			if(stream == null)
				return;

			stream.writeUnicode(arg1);
			stream.writeUint8(arg2);
			sendCall(stream);
		}

		/// <summary>
		/// The id is written as 16 bits, so only values 0 to 65535 can be sent.
		/// </summary>
		public void CS_UnlockFish(UInt16 arg1)
		{
			MemoryStream stream = newCall("CS_UnlockFish", 0);
			if(stream == null)
				return;

			stream.writeUint16(arg1);
			sendCall(stream);
		}

		public void CS_UnlockPet(UInt16 arg1)
		{
			MemoryStream stream = newCall("CS_UnlockPet", 0);
			if(stream == null)
				return;

			stream.writeUint16(arg1);
			sendCall(stream);
		}

		public void CS_UnlockFood(UInt16 arg1)
		{
			MemoryStream stream = newCall("CS_UnlockFood", 0);
			if(stream == null)
				return;

			stream.writeUint16(arg1);
			sendCall(stream);
		}

		public void CS_UnlockGun(UInt16 arg1)
		{
			MemoryStream stream = newCall("CS_UnlockGun", 0);
			if(stream == null)
				return;

			stream.writeUint16(arg1);
			sendCall(stream);
		}

		/// <summary>
		/// This call has no arguments, so the stream carries nothing after the header.
		/// </summary>
		public void CS_WatchCSJRewardVideoComplete()
		{
			MemoryStream stream = newCall("CS_WatchCSJRewardVideoComplete", 0);
			if(stream == null)
				return;

			sendCall(stream);
		}

		public void CS_WatchGDTRewardVideoComplete()
		{
			MemoryStream stream = newCall("CS_WatchGDTRewardVideoComplete", 0);
			if(stream == null)
				return;

			sendCall(stream);
		}

		/// <summary>
		/// The arguments take 4 bytes: 2 for arg1, then 1 each for arg2 and arg3.
		/// </summary>
		public void CS_reqRank(UInt16 arg1, Byte arg2, Byte arg3)
		{
			MemoryStream stream = newCall("CS_reqRank", 0);
			if(stream == null)
				return;

			stream.writeUint16(arg1);
			stream.writeUint8(arg2);
			stream.writeUint8(arg3);
			sendCall(stream);
		}

		public void CS_onClientTalk(string arg1)
		{
			MemoryStream stream = newCall("CS_onClientTalk", 0);
			if(stream == null)
				return;

			stream.writeUnicode(arg1);
			sendCall(stream);
		}

		public void CS_reqDailySignIn()
		{
			MemoryStream stream = newCall("CS_reqDailySignIn", 0);
			if(stream == null)
				return;

			sendCall(stream);
		}

		public void CS_reqGetDailySignInfo()
		{
			MemoryStream stream = newCall("CS_reqGetDailySignInfo", 0);
			if(stream == null)
				return;

			sendCall(stream);
		}

		/// <summary>
		/// The value is a signed Int32, unlike most arguments here, so a negative amount can be
		/// sent.
		/// </summary>
		public void CS_reqUpdateCoin(Int32 arg1)
		{
			MemoryStream stream = newCall("CS_reqUpdateCoin", 0);
			if(stream == null)
				return;

			stream.writeInt32(arg1);
			sendCall(stream);
		}

		public void CS_reqUpdateDimond(Int32 arg1)
		{
			MemoryStream stream = newCall("CS_reqUpdateDimond", 0);
			if(stream == null)
				return;

			stream.writeInt32(arg1);
			sendCall(stream);
		}

		/// <summary>
		/// The arguments take 6 bytes: a 32-bit value followed by a 16-bit one.
		/// </summary>
		public void CS_createFish(UInt32 arg1, UInt16 arg2)
		{
			MemoryStream stream = newCall("CS_createFish", 0);
			if(stream == null)
				return;

			stream.writeUint32(arg1);
			stream.writeUint16(arg2);
			sendCall(stream);
		}

		/// <summary>
		/// Two 32-bit values are written, 8 bytes in all.
		/// </summary>
		public void CS_updateFishLiveTime(UInt32 arg1, UInt32 arg2)
		{
			MemoryStream stream = newCall("CS_updateFishLiveTime", 0);
			if(stream == null)
				return;

			stream.writeUint32(arg1);
			stream.writeUint32(arg2);
			sendCall(stream);
		}

		/// <summary>
		/// A single 32-bit value is sent as the only argument.
		/// </summary>
		public void CS_removeFish(UInt32 arg1)
		{
			MemoryStream stream = newCall("CS_removeFish", 0);
			if(stream == null)
				return;

			stream.writeUint32(arg1);
			sendCall(stream);
		}

		/// <summary>
		/// The value is a single byte, so only 0 to 255 fit.
		/// </summary>
		public void CS_changeHead(Byte arg1)
		{
			MemoryStream stream = newCall("CS_changeHead", 0);
			if(stream == null)
				return;

			stream.writeUint8(arg1);
			sendCall(stream);
		}

		public void CS_unlockAutoFeed()
		{
			MemoryStream stream = newCall("CS_unlockAutoFeed", 0);
			if(stream == null)
				return;

			sendCall(stream);
		}

		/// <summary>
		/// Like CS_unlockAutoFeed, this sends only the header, with no arguments.
		/// </summary>
		public void CS_unlockAutoPickUp()
		{
			MemoryStream stream = newCall("CS_unlockAutoPickUp", 0);
			if(stream == null)
				return;

			sendCall(stream);
		}
	}
}
