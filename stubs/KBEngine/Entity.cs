// Stand-in for the KBEngine client plugin's entity layer: Entity (base of the generated AccountBase
// and AvatarBase), EntityCall (the handle that sends client-to-server calls), and the definition
// records EntityDef builds: ScriptModule, Property, Method.
//
// Client-to-server call bytes: a generated EntityBaseEntityCall_* method calls newCall(name, 0),
// which writes [uint16 methodUtype]; the method then writes its arguments with the MemoryStream
// writes that match the codecs EntityDef lists (Method.args), and sendCall hands the bytes to
// KBEngineApp.app.transport.sendCall(entityId, bytes). The server decodes them with
// KBEngineApp.decodeCall.
namespace KBEngine
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class Entity
	{
		public int id = 0;
		public string className = "";
		public Vector3 position = Vector3.zero;
		public Vector3 direction = Vector3.zero;
		/// <summary>Set by KBEngineApp.createEntity after __init__.</summary>
		public bool inited = false;
		/// <summary>Set by the host when the entity enters the world (cell side); never set by createEntity.</summary>
		public bool inWorld = false;

		public bool isPlayer() { return KBEngineApp.app != null && id == KBEngineApp.app.entity_id; }

		public virtual void __init__() { }
		public virtual void onGetBase() { }
		public virtual void onGetCell() { }
		public virtual void onLoseCell() { }
		public virtual EntityCall getBaseEntityCall() { return null; }
		public virtual EntityCall getCellEntityCall() { return null; }
		public virtual void attachComponents() { }
		public virtual void detachComponents() { }
		public virtual void onComponentsEnterworld() { }
		public virtual void onComponentsLeaveworld() { }
		public virtual void onRemoteMethodCall(MemoryStream stream) { }
		public virtual void onUpdatePropertys(MemoryStream stream) { }
		public virtual void callPropertysSetMethods() { }
		public virtual void onPositionChanged(Vector3 oldValue) { }
		public virtual void onDirectionChanged(Vector3 oldValue) { }
	}

	public class EntityCall
	{
		public enum ENTITYCALL_TYPE { ENTITYCALL_TYPE_CELL = 0, ENTITYCALL_TYPE_BASE = 1 }

		public int id = 0;
		public string className = "";
		public ENTITYCALL_TYPE type = ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;

		public EntityCall(int eid, string ename) { id = eid; className = ename; }

		/// <summary>Starts a call of a base method of this entity's module: a stream holding [uint16 methodUtype].
		/// componentPropertyID is 0 (no components); null if the module has no such base method.</summary>
		public MemoryStream newCall(string methodName, UInt16 componentPropertyID)
		{
			Method method;
			if (type != ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE || !EntityDef.moduledefs[className].base_methods.TryGetValue(methodName, out method))
			{
				UnityEngine.Debug.LogError("EntityCall::newCall: " + className + " has no base method " + methodName);
				return null;
			}
			MemoryStream stream = new MemoryStream();
			stream.writeUint16(method.methodUtype);
			return stream;
		}

		public void sendCall(MemoryStream stream)
		{
			KBEngineApp app = KBEngineApp.app;
			if (app == null || app.transport == null)
			{
				UnityEngine.Debug.LogError("EntityCall::sendCall: no transport");
				return;
			}
			app.transport.sendCall(id, stream.getbuffer());
		}
	}

	public class ScriptModule
	{
		public string name;
		public bool usePropertyDescrAlias;
		public bool useMethodDescrAlias;
		public Dictionary<string, Property> propertys = new Dictionary<string, Property>();
		public Dictionary<UInt16, Property> idpropertys = new Dictionary<UInt16, Property>();
		public Dictionary<string, Method> methods = new Dictionary<string, Method>();
		public Dictionary<UInt16, Method> idmethods = new Dictionary<UInt16, Method>();
		public Dictionary<string, Method> base_methods = new Dictionary<string, Method>();
		public Dictionary<UInt16, Method> idbase_methods = new Dictionary<UInt16, Method>();

		public ScriptModule(string modulename) { name = modulename; }
	}

	public class Property
	{
		// Entity definition flags (KBEngine's ED_FLAG_* values).
		const UInt32 BASE_AND_CLIENT = 32, BASE = 64, CELL_PUBLIC_AND_OWN = 8, OWN_CLIENT = 16;

		public string name;
		public UInt16 properUtype;
		public UInt32 properFlags;
		public Int16 aliasID = -1;
		public object defaultVal;

		public bool isBase() { return (properFlags & (BASE_AND_CLIENT | BASE)) != 0; }
		public bool isOwnerOnly() { return (properFlags & (CELL_PUBLIC_AND_OWN | OWN_CLIENT)) != 0; }
	}

	public class Method
	{
		public string name;
		public UInt16 methodUtype;
		public Int16 aliasID = -1;
		public List<DATATYPE_BASE> args;
	}
}
