// Stand-in for the KBEngine client plugin's app side: KBEngineApp (entities, player, login),
// the transport the host plugs a server into, Event (in/out events), and KBEMain (the
// MonoBehaviour that creates the app and pumps out-events each frame). No threads, no sockets.
//
// Transport (set by the host: KBEngineApp.app.transport = server):
//   login(account, password, datas)  <- Event.fireIn("login", account, password, datas)
//   sendCall(entityID, call)         <- every generated CS_ method; call = [uint16 methodUtype][args]
//                                       (entity id not included), decode with KBEngineApp.decodeCall.
// A server answers by
//   app.createEntity(className, id, isPlayer)  builds KBEngine.<className>, registers it, makes it
//       the player if asked, then onGetBase(), __init__(), inited = true;
//   app.callEntity(id, methodName, args...)    encodes [uint8 component 0][uint8 method alias][args]
//       with the codecs EntityDef lists (KBEngineApp.encodeClientCall) and feeds onRemoteMethodCall.
// Events: fireIn dispatches at once (in-events go to the app); fireOut queues, and
// Event.processOutEvents (KBEMain.Update) delivers them on the main thread. Handlers are found by
// method name (public or not) on the registered object and called with the fired args; a handler's
// exception goes to Engine.Exceptions and the log, and the other handlers still run.
// There is no connection, so the app never fires onDisconnected/onVersionNotMatch; a server may.
namespace KBEngine
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using UnityEngine;

	public interface IKBTransport
	{
		void login(string account, string password, byte[] datas);
		void sendCall(int entityID, byte[] call);
	}

	public class KBEngineApp
	{
		public static KBEngineApp app = null;

		public IKBTransport transport = null;
		public Int32 entity_id = 0;
		public UInt64 entity_uuid = 0;
		public Dictionary<Int32, Entity> entities = new Dictionary<Int32, Entity>();

		/// <summary>Becomes KBEngineApp.app; starts with no events registered and fresh entity definitions.</summary>
		public KBEngineApp()
		{
			app = this;
			Event.clear();
			EntityDef.reset();
			Event.registerIn("login", this, "login");
		}

		public void login(string account, string password, byte[] datas)
		{
			if (transport == null)
			{
				UnityEngine.Debug.LogError("KBEngineApp::login: no transport");
				return;
			}
			transport.login(account, password, datas);
		}

		/// <summary>The player's entity, or null before login.</summary>
		public Entity player()
		{
			Entity e;
			entities.TryGetValue(entity_id, out e);
			return e;
		}

		public Entity createEntity(string className, int id, bool isPlayer)
		{
			Type t = typeof(KBEngineApp).Assembly.GetType("KBEngine." + className, true);
			Entity entity = (Entity)Activator.CreateInstance(t);
			entity.id = id;
			entity.className = className;
			entities[id] = entity;
			if (isPlayer)
				entity_id = id;
			entity.onGetBase();
			entity.__init__();
			entity.inited = true;
			return entity;
		}

		public void destroyEntity(int id)
		{
			entities.Remove(id);
		}

		public void callEntity(int id, string methodName, params object[] args)
		{
			Entity entity = entities[id];
			entity.onRemoteMethodCall(encodeClientCall(entity.className, methodName, args));
		}

		/// <summary>[uint8 component 0][uint8 method alias][args], each arg written by the codec EntityDef lists for it.</summary>
		public static MemoryStream encodeClientCall(string className, string methodName, params object[] args)
		{
			Method method = EntityDef.moduledefs[className].methods[methodName];
			MemoryStream stream = new MemoryStream();
			stream.writeUint8(0);
			stream.writeUint8((byte)method.aliasID);
			for (int i = 0; i < method.args.Count; i++)
				method.args[i].addToStream(stream, args[i]);
			return stream;
		}

		/// <summary>Decodes a client call's bytes ([uint16 methodUtype][args]) through EntityDef.</summary>
		public static Method decodeCall(string className, byte[] call, out object[] args)
		{
			MemoryStream stream = new MemoryStream(call);
			Method method = EntityDef.moduledefs[className].idbase_methods[stream.readUint16()];
			args = new object[method.args.Count];
			for (int i = 0; i < args.Length; i++)
				args[i] = method.args[i].createFromStream(stream);
			return method;
		}
	}

	public static class Event
	{
		class Pair { public object obj; public string funcname; public MethodInfo method; }

		static Dictionary<string, List<Pair>> outs = new Dictionary<string, List<Pair>>();
		static Dictionary<string, List<Pair>> ins = new Dictionary<string, List<Pair>>();
		static Queue<KeyValuePair<string, object[]>> firedOuts = new Queue<KeyValuePair<string, object[]>>();

		public static void clear()
		{
			outs.Clear();
			ins.Clear();
			firedOuts.Clear();
		}

		static bool register(Dictionary<string, List<Pair>> events, string eventname, object obj, string funcname)
		{
			MethodInfo method = null;
			for (Type t = obj.GetType(); t != null && method == null; t = t.BaseType)
				method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == funcname);
			if (method == null)
			{
				UnityEngine.Debug.LogError("Event::register: " + obj.GetType() + " has no method " + funcname);
				return false;
			}
			List<Pair> list;
			if (!events.TryGetValue(eventname, out list))
				events[eventname] = list = new List<Pair>();
			list.Add(new Pair { obj = obj, funcname = funcname, method = method });
			return true;
		}

		public static bool registerOut(string eventname, object obj, string funcname) { return register(outs, eventname, obj, funcname); }
		public static bool registerIn(string eventname, object obj, string funcname) { return register(ins, eventname, obj, funcname); }

		public static void deregisterOut(string eventname, object obj, string funcname)
		{
			List<Pair> list;
			if (outs.TryGetValue(eventname, out list))
				list.RemoveAll(p => p.obj == obj && p.funcname == funcname);
		}

		public static void deregisterOut(object obj)
		{
			foreach (List<Pair> list in outs.Values)
				list.RemoveAll(p => p.obj == obj);
		}

		public static void fireOut(string eventname, params object[] args)
		{
			firedOuts.Enqueue(new KeyValuePair<string, object[]>(eventname, args));
		}

		public static void fireIn(string eventname, params object[] args)
		{
			fire(ins, eventname, args);
		}

		/// <summary>Delivers the out-events queued so far (those fired meanwhile wait for the next call).</summary>
		public static void processOutEvents()
		{
			for (int n = firedOuts.Count; n > 0 && firedOuts.Count > 0; n--)
			{
				KeyValuePair<string, object[]> e = firedOuts.Dequeue();
				fire(outs, e.Key, e.Value);
			}
		}

		static void fire(Dictionary<string, List<Pair>> events, string eventname, object[] args)
		{
			List<Pair> list;
			if (!events.TryGetValue(eventname, out list))
				return;
			foreach (Pair p in list.ToArray())
			{
				try
				{
					p.method.Invoke(p.obj, args);
				}
				catch (TargetInvocationException e)
				{
					// Logged and kept, as the frame loop does with a throwing Update; the other handlers still run.
					Engine.Exceptions.Add(e.InnerException);
					UnityEngine.Debug.LogError("Event::fire(" + eventname + "): " + e.InnerException);
				}
			}
		}
	}

	/// <summary>Put on an object of the first scene: creates the app on Awake, pumps out-events every frame.</summary>
	public class KBEMain : MonoBehaviour
	{
		void Awake()
		{
			new KBEngineApp();
		}

		void Update()
		{
			Event.processOutEvents();
		}
	}
}
