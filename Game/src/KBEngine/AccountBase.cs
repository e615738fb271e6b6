/*
 * Decodes server messages for an entity of the "Account" script module into calls on this class.
 * Remote method calls are read from a MemoryStream, matched by numeric id and routed to the two
 * abstract SC_ handlers a subclass implements. Property updates are read in a loop into the
 * inherited position and direction, and change callbacks fire depending on the inited and inWorld
 * flags. The entity-call objects exist only while the base or cell is available.
 */
namespace KBEngine
{
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class AccountBase : Entity
{
	public EntityBaseEntityCall_AccountBase baseEntityCall = null;
	/// <summary>
	/// Set in onGetCell and reset in onLoseCell, so it is non-null only while a cell is attached.
	/// </summary>
	public EntityCellEntityCall_AccountBase cellEntityCall = null;

	public abstract void SC_sendCreateAvatarResult(byte arg1);
	public abstract void SC_sendIsNew();

	public AccountBase()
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
		
		baseEntityCall = new EntityBaseEntityCall_AccountBase(id, className);
	}

	public override void onGetCell()
	{
		
		cellEntityCall = new EntityCellEntityCall_AccountBase(id, className);
	}
	
	public override void onLoseCell()
	{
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
	/// Reads a component id, then a method id, then the arguments. Each id is one byte when its
	/// alias flag is set and two bytes otherwise. Example: with both flags on, SC_sendIsNew arrives
	/// as a two-byte header and nothing more.
	/// </summary>
	public override void onRemoteMethodCall(MemoryStream stream)
	{
		UInt16 methodUtype = 0;
		UInt16 componentPropertyUType = 0;
		ScriptModule scriptModule = EntityDef.moduledefs["Account"];
		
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
		// Zero marks an entity-level method. The dictionary indexer throws KeyNotFoundException if
		// the id is not registered.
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

		switch(method.methodUtype)
		{
			case 2:  //Method:Account.SC_sendIsNew
				SC_sendIsNew();
				break;
			case 3:  //Method:Account.SC_sendCreateAvatarResult
				byte SC_sendCreateAvatarResult_arg1 = stream.readUint8();
				SC_sendCreateAvatarResult(SC_sendCreateAvatarResult_arg1);
				break;
			// Unmatched ids read no arguments, so their bytes stay in the stream.
			default:
				break;
		};
	}

	/// <summary>
	/// Each record is a component id and property id pair followed by its value, and the loop runs
	/// until the stream is empty.
	/// </summary>
	public override void onUpdatePropertys(MemoryStream stream)
	{ 
		UInt16 componentPropertyUType = 0;
		UInt16 propertyUType = 0;
		ScriptModule scriptModule = EntityDef.moduledefs["Account"];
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
			    case 40000:
					Vector3 oldval_position = position;
					position = stream.readVector3();
					
					// Base properties notify once inited and cell properties once in the world;
					// the callback receives the previous value.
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
			    // The value is read and discarded so the next record starts at the right byte.
			    case 40002:
					stream.readUint32();
					
					break;
				default:
					break;
			};
		}

	}
	
	/// <summary>
	/// Replays the direction callback, then the position callback, without reading any data, so the
	/// value passed as old is the current one. Base properties fire only while inited but not yet
	/// in the world.
	/// </summary>
	public override void callPropertysSetMethods()
	{ 
		ScriptModule scriptModule = EntityDef.moduledefs["Account"];
		Dictionary<UInt16, Property> propertys = scriptModule.idpropertys;
		
		Vector3 oldval_direction = direction;
		Property property_direction = propertys[2];
		if(property_direction.isBase())
		{
			if(inited && !inWorld)
				onDirectionChanged(oldval_direction);
		}
		else
		{
			if(inWorld)
			{
				// Owner-only cell properties notify only for the player entity.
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
