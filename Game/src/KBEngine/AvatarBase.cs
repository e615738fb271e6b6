/*
 * Decodes server messages for an entity of the "Avatar" script module and hands them to the
 * abstract SC_ and onTalk handlers that a subclass implements. onRemoteMethodCall reads a header,
 * looks up the method by id and then reads each argument from the MemoryStream in declared order,
 * so the read order in every case has to match the server's encoding. onUpdatePropertys writes
 * position and direction and skips one four-byte property, while callPropertysSetMethods replays
 * their change callbacks. The base entity-call is created by onGetBase, and the cell entity-call
 * is created by onGetCell and cleared by onLoseCell.
 */
namespace KBEngine
{
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class AvatarBase : Entity
{
	/// <summary>
	/// Built from id and className in onGetBase; getBaseEntityCall returns null before that hook
	/// runs.
	/// </summary>
	public EntityBaseEntityCall_AvatarBase baseEntityCall = null;
	/// <summary>
	/// Non-null only between onGetCell and onLoseCell.
	/// </summary>
	public EntityCellEntityCall_AvatarBase cellEntityCall = null;

	/// <summary>
	/// Each abstract handler below is called from onRemoteMethodCall once all of its arguments have
	/// been read from the stream.
	/// </summary>
	public abstract void SC_CurOnlineNum(uint arg1);
	public abstract void SC_UnlockFishUpdate(string arg1);
	public abstract void SC_UnlockFoodUpdate(string arg1);
	public abstract void SC_UnlockGunUpdate(ushort arg1);
	public abstract void SC_UnlockPetUpdate(string arg1);
	public abstract void SC_UpdatePlayerHeadId(byte arg1);
	public abstract void SC_reqOpenClose(byte arg1);
	public abstract void SC_reqUpdateBasicInfo(string arg1, byte arg2);
	public abstract void SC_reqUpdateCoin(ulong arg1);
	public abstract void SC_reqUpdateDimond(int arg1);
	public abstract void SC_sendCSJVedioRewardTime(uint arg1);
	public abstract void SC_sendDailyCheckInInfo(byte arg1, byte arg2, byte arg3);
	public abstract void SC_sendDailyUpdateStatus(byte arg1);
	public abstract void SC_sendFishes(FISH_DATA_LIST arg1);
	public abstract void SC_sendGDTVedioRewardTime(uint arg1);
	public abstract void SC_sendHeartBeatTime(int arg1);
	public abstract void SC_sendMyPlayerData(string arg1, uint arg2, ulong arg3, uint arg4, ushort arg5, uint arg6, ushort arg7, byte arg8, byte arg9, byte arg10);
	public abstract void SC_sendMyRank(ushort arg1, ushort arg2, ushort arg3);
	public abstract void SC_sendProvinceInfo(PROVINCEDATA_LIST arg1);
	public abstract void SC_sendRankList(RANKDATA_LIST arg1, ushort arg2, ushort arg3, byte arg4);
	public abstract void SC_sendReward(byte arg1, byte arg2, uint arg3);
	public abstract void SC_sendTalkResponse(TALK_INFO arg1);
	public abstract void SC_sendUnlockAutoFeed(byte arg1);
	public abstract void SC_sendUnlockAutoPickUp(byte arg1);
	public abstract void SC_sendWarning(string arg1);
	public abstract void onTalk(string arg1);

	public AvatarBase()
	{
	}

	public override void onComponentsEnterworld()
	{
	}

	public override void onComponentsLeaveworld()
	{
	}

	public override void onGetBase()
	{
		
		baseEntityCall = new EntityBaseEntityCall_AvatarBase(id, className);
	}

	public override void onGetCell()
	{
		
		cellEntityCall = new EntityCellEntityCall_AvatarBase(id, className);
	}
	
	public override void onLoseCell()
	{
		// Clearing it lets callers see through getCellEntityCall that no cell is attached.
		cellEntityCall = null;
	}
			
	public override EntityCall getBaseEntityCall()
	{
		
		return baseEntityCall;
	}
	
	public override EntityCall getCellEntityCall()
	{
		return cellEntityCall;
	}

	
	public override void attachComponents()
	{
	} 	
		
	public override void detachComponents()
	{
	} 
		
	/// <summary>
	/// The header is a component id, then a method id, each one byte when the module's alias flag
	/// is set and two bytes otherwise. Everything after the header is the argument data of exactly
	/// one method call.
	/// </summary>
	public override void onRemoteMethodCall(MemoryStream stream)
	{
		UInt16 methodUtype = 0;
		UInt16 componentPropertyUType = 0;
		// Throws KeyNotFoundException if no "Avatar" module has been registered in EntityDef.
		ScriptModule scriptModule = EntityDef.moduledefs["Avatar"];
		
		if(scriptModule.usePropertyDescrAlias)
		{
			componentPropertyUType= stream.readUint8();
		}
		else
		{
			componentPropertyUType= stream.readUint16();
		}
		
		if(scriptModule.useMethodDescrAlias)
		{
			methodUtype = stream.readUint8();
		}
		else
		{
			methodUtype = stream.readUint16();
		}
		
		Dictionary<UInt16, Method> methods = scriptModule.idmethods;
		
		Method method = null;
		// Only entity-level methods, marked by component id zero, are dispatched, and the method
		// id must exist in idmethods or the indexer throws.
		if(componentPropertyUType == 0)
		{
			method = methods[methodUtype];
		}
		else
		{
			Dictionary<UInt16, Property> propertys = scriptModule.idpropertys;
		 	Property property = propertys[componentPropertyUType];
			
			return;
		}

		// Cases are keyed by the method's numeric id, not its name, so renaming a handler does not
		// change dispatch here.
		switch(method.methodUtype)
		{
			case 24:  //Method:Avatar.onTalk
				string onTalk_arg1 = stream.readUnicode();
				onTalk(onTalk_arg1);
				break;
			case 25:  //Method:Avatar.SC_sendHeartBeatTime
				int SC_sendHeartBeatTime_arg1 = stream.readInt32();
				SC_sendHeartBeatTime(SC_sendHeartBeatTime_arg1);
				break;
			case 26:  //Method:Avatar.SC_CurOnlineNum
				uint SC_CurOnlineNum_arg1 = stream.readUint32();
				SC_CurOnlineNum(SC_CurOnlineNum_arg1);
				break;
			case 27:  //Method:Avatar.SC_sendRankList
				// Complex arguments are decoded by the data-type object held in method.args at
				// that argument's position, and the cast throws InvalidCastException if the module
				// defines a different type there. The three scalars after the list take 2 + 2 + 1
				// = 5 bytes.
				RANKDATA_LIST SC_sendRankList_arg1 = ((DATATYPE_RANKDATA_LIST)method.args[0]).createFromStreamEx(stream);
				ushort SC_sendRankList_arg2 = stream.readUint16();
				ushort SC_sendRankList_arg3 = stream.readUint16();
				byte SC_sendRankList_arg4 = stream.readUint8();
				SC_sendRankList(SC_sendRankList_arg1, SC_sendRankList_arg2, SC_sendRankList_arg3, SC_sendRankList_arg4);
				break;
			case 28:  //Method:Avatar.SC_sendMyRank
				ushort SC_sendMyRank_arg1 = stream.readUint16();
				ushort SC_sendMyRank_arg2 = stream.readUint16();
				ushort SC_sendMyRank_arg3 = stream.readUint16();
				SC_sendMyRank(SC_sendMyRank_arg1, SC_sendMyRank_arg2, SC_sendMyRank_arg3);
				break;
			case 29:  //Method:Avatar.SC_sendMyPlayerData
				// The string comes first, then nine fixed-size values totalling 4 + 8 + 4 + 2 + 4
				// + 2 + 1 + 1 + 1 = 27 bytes. Swapping any two reads would shift every later
				// field.
				string SC_sendMyPlayerData_arg1 = stream.readUnicode();
				uint SC_sendMyPlayerData_arg2 = stream.readUint32();
				ulong SC_sendMyPlayerData_arg3 = stream.readUint64();
				uint SC_sendMyPlayerData_arg4 = stream.readUint32();
				ushort SC_sendMyPlayerData_arg5 = stream.readUint16();
				uint SC_sendMyPlayerData_arg6 = stream.readUint32();
				ushort SC_sendMyPlayerData_arg7 = stream.readUint16();
				byte SC_sendMyPlayerData_arg8 = stream.readUint8();
				byte SC_sendMyPlayerData_arg9 = stream.readUint8();
				byte SC_sendMyPlayerData_arg10 = stream.readUint8();
				SC_sendMyPlayerData(SC_sendMyPlayerData_arg1, SC_sendMyPlayerData_arg2, SC_sendMyPlayerData_arg3, SC_sendMyPlayerData_arg4, SC_sendMyPlayerData_arg5, SC_sendMyPlayerData_arg6, SC_sendMyPlayerData_arg7, SC_sendMyPlayerData_arg8, SC_sendMyPlayerData_arg9, SC_sendMyPlayerData_arg10);
				break;
			case 30:  //Method:Avatar.SC_sendUnlockAutoFeed
				byte SC_sendUnlockAutoFeed_arg1 = stream.readUint8();
				SC_sendUnlockAutoFeed(SC_sendUnlockAutoFeed_arg1);
				break;
			case 31:  //Method:Avatar.SC_sendUnlockAutoPickUp
				byte SC_sendUnlockAutoPickUp_arg1 = stream.readUint8();
				SC_sendUnlockAutoPickUp(SC_sendUnlockAutoPickUp_arg1);
				break;
			case 32:  //Method:Avatar.SC_sendCSJVedioRewardTime
				uint SC_sendCSJVedioRewardTime_arg1 = stream.readUint32();
				SC_sendCSJVedioRewardTime(SC_sendCSJVedioRewardTime_arg1);
				break;
			case 33:  //Method:Avatar.SC_sendGDTVedioRewardTime
				uint SC_sendGDTVedioRewardTime_arg1 = stream.readUint32();
				SC_sendGDTVedioRewardTime(SC_sendGDTVedioRewardTime_arg1);
				break;
			case 34:  //Method:Avatar.SC_UnlockFishUpdate
				// The fish, pet and food unlock updates each carry one string, while
				// SC_UnlockGunUpdate carries a ushort.
				string SC_UnlockFishUpdate_arg1 = stream.readUnicode();
				SC_UnlockFishUpdate(SC_UnlockFishUpdate_arg1);
				break;
			case 35:  //Method:Avatar.SC_UnlockPetUpdate
				string SC_UnlockPetUpdate_arg1 = stream.readUnicode();
				SC_UnlockPetUpdate(SC_UnlockPetUpdate_arg1);
				break;
			case 36:  //Method:Avatar.SC_UpdatePlayerHeadId
				byte SC_UpdatePlayerHeadId_arg1 = stream.readUint8();
				SC_UpdatePlayerHeadId(SC_UpdatePlayerHeadId_arg1);
				break;
			case 37:  //Method:Avatar.SC_UnlockFoodUpdate
				string SC_UnlockFoodUpdate_arg1 = stream.readUnicode();
				SC_UnlockFoodUpdate(SC_UnlockFoodUpdate_arg1);
				break;
			case 38:  //Method:Avatar.SC_UnlockGunUpdate
				ushort SC_UnlockGunUpdate_arg1 = stream.readUint16();
				SC_UnlockGunUpdate(SC_UnlockGunUpdate_arg1);
				break;
			case 39:  //Method:Avatar.SC_sendTalkResponse
				// Uses the same pattern as the list arguments, so args[0] must be a
				// DATATYPE_TALK_INFO.
				TALK_INFO SC_sendTalkResponse_arg1 = ((DATATYPE_TALK_INFO)method.args[0]).createFromStreamEx(stream);
				SC_sendTalkResponse(SC_sendTalkResponse_arg1);
				break;
			case 40:  //Method:Avatar.SC_sendDailyCheckInInfo
				// Three single bytes, read in the order arg1, arg2, arg3.
				byte SC_sendDailyCheckInInfo_arg1 = stream.readUint8();
				byte SC_sendDailyCheckInInfo_arg2 = stream.readUint8();
				byte SC_sendDailyCheckInInfo_arg3 = stream.readUint8();
				SC_sendDailyCheckInInfo(SC_sendDailyCheckInInfo_arg1, SC_sendDailyCheckInInfo_arg2, SC_sendDailyCheckInInfo_arg3);
				break;
			case 41:  //Method:Avatar.SC_sendDailyUpdateStatus
				byte SC_sendDailyUpdateStatus_arg1 = stream.readUint8();
				SC_sendDailyUpdateStatus(SC_sendDailyUpdateStatus_arg1);
				break;
			case 42:  //Method:Avatar.SC_sendReward
				byte SC_sendReward_arg1 = stream.readUint8();
				byte SC_sendReward_arg2 = stream.readUint8();
				// The reward message is 1 + 1 + 4 = 6 bytes: two bytes, then an unsigned 32-bit
				// value.
				uint SC_sendReward_arg3 = stream.readUint32();
				SC_sendReward(SC_sendReward_arg1, SC_sendReward_arg2, SC_sendReward_arg3);
				break;
			case 43:  //Method:Avatar.SC_sendProvinceInfo
				PROVINCEDATA_LIST SC_sendProvinceInfo_arg1 = ((DATATYPE_PROVINCEDATA_LIST)method.args[0]).createFromStreamEx(stream);
				SC_sendProvinceInfo(SC_sendProvinceInfo_arg1);
				break;
			case 44:  //Method:Avatar.SC_reqUpdateCoin
				// The coin value is an unsigned 64-bit number, while SC_reqUpdateDimond below
				// reads a signed 32-bit one.
				ulong SC_reqUpdateCoin_arg1 = stream.readUint64();
				SC_reqUpdateCoin(SC_reqUpdateCoin_arg1);
				break;
			case 45:  //Method:Avatar.SC_reqUpdateDimond
				int SC_reqUpdateDimond_arg1 = stream.readInt32();
				SC_reqUpdateDimond(SC_reqUpdateDimond_arg1);
				break;
			case 46:  //Method:Avatar.SC_sendFishes
				FISH_DATA_LIST SC_sendFishes_arg1 = ((DATATYPE_FISH_DATA_LIST)method.args[0]).createFromStreamEx(stream);
				SC_sendFishes(SC_sendFishes_arg1);
				break;
			case 47:  //Method:Avatar.SC_sendWarning
				string SC_sendWarning_arg1 = stream.readUnicode();
				SC_sendWarning(SC_sendWarning_arg1);
				break;
			case 48:  //Method:Avatar.SC_reqUpdateBasicInfo
				string SC_reqUpdateBasicInfo_arg1 = stream.readUnicode();
				byte SC_reqUpdateBasicInfo_arg2 = stream.readUint8();
				SC_reqUpdateBasicInfo(SC_reqUpdateBasicInfo_arg1, SC_reqUpdateBasicInfo_arg2);
				break;
			case 49:  //Method:Avatar.SC_reqOpenClose
				byte SC_reqOpenClose_arg1 = stream.readUint8();
				SC_reqOpenClose(SC_reqOpenClose_arg1);
				break;
			// Ids without a case are ignored and leave their argument bytes unread in the stream.
			default:
				break;
		};
	}

	/// <summary>
	/// Loops while bytes remain. Each record is a component id and property id, one byte each with
	/// the alias flag and two bytes otherwise, followed by the value.
	/// </summary>
	public override void onUpdatePropertys(MemoryStream stream)
	{ 
		UInt16 componentPropertyUType = 0;
		UInt16 propertyUType = 0;
		ScriptModule scriptModule = EntityDef.moduledefs["Avatar"];
		Dictionary<UInt16, Property> propertys = scriptModule.idpropertys;
		
		while(stream.length() > 0)
		{
			if(scriptModule.usePropertyDescrAlias)
			{
				componentPropertyUType = stream.readUint8();
				propertyUType = stream.readUint8();
			}
			else
			{
				componentPropertyUType = stream.readUint16();
				propertyUType = stream.readUint16();
			}

			Property property = null;
			if(componentPropertyUType == 0)
			{
				// A property id missing from idpropertys throws KeyNotFoundException.
				property = propertys[propertyUType];
			}
			else
			{
			 	propertys = scriptModule.idpropertys;
			 	property = propertys[componentPropertyUType];
				
				return;
			}
								 
			switch(property.properUtype)
			{
			    // The old position is saved before the read so the callback gets the previous
			    // value. The callback fires for base properties once inited and for cell
			    // properties only once the entity is in the world.
			    case 40000:
					Vector3 oldval_position = position;
					position = stream.readVector3();
					
					if(property.isBase())
					{
						if(inited)
							onPositionChanged(oldval_position);
					}
					else
					{
						if(inWorld)
							onPositionChanged(oldval_position);
					}
						
					break;
			    case 40001:
					Vector3 oldval_direction = direction;
					direction = stream.readVector3();
					
					if(property.isBase())
					{
						if(inited)
							onDirectionChanged(oldval_direction);
					}
					else
					{
						if(inWorld)
							onDirectionChanged(oldval_direction);
					}
						
					break;
			    // The value is not stored, but its four bytes must be consumed so the next record
			    // header is read correctly.
			    case 40002:
					stream.readUint32();
					
					break;
				default:
					break;
			};
		}

	}
	
	/// <summary>
	/// Fires the direction callback, then the position callback, from the values already held and
	/// reads nothing from a stream, so the argument given as the old value equals the current
	/// value. Direction is looked up under key 2 and position under key 1 in idpropertys.
	/// </summary>
	public override void callPropertysSetMethods()
	{ 
		ScriptModule scriptModule = EntityDef.moduledefs["Avatar"];
		Dictionary<UInt16, Property> propertys = scriptModule.idpropertys;
		
		Vector3 oldval_direction = direction;
		Property property_direction = propertys[2];
		// A base property is replayed only while inited and not yet in the world.
		if(property_direction.isBase())
		{
			if(inited && !inWorld)
				onDirectionChanged(oldval_direction);
		}
		else
		{
			// A cell property is replayed in the world, and an owner-only one only when this
			// entity is the player.
			if(inWorld)
			{
				if(!property_direction.isOwnerOnly() || isPlayer())
				{
					onDirectionChanged(oldval_direction);
				}
			}
		}
		
		Vector3 oldval_position = position;
		Property property_position = propertys[1];
		if(property_position.isBase())
		{
			if(inited && !inWorld)
				onPositionChanged(oldval_position);
		}
		else
		{
			if(inWorld)
			{
				if(!property_position.isOwnerOnly() || isPlayer())
				{
					onPositionChanged(oldval_position);
				}
			}
		}
		
	}
}

}
