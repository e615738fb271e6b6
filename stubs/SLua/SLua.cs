// Stands in for SLua (the Lua binding for Unity): LuaSvr, LuaTable, LuaFunction, LuaObject, LuaDLL and
// CustomLuaClassAttribute, as far as the game calls them; the Lua work is done by KeraLua (Lua 5.4).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using KeraLua;
using UnityEngine;

namespace SLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Delegate | AttributeTargets.Interface)]
    public class CustomLuaClassAttribute : Attribute
    {
    }

    /// <summary>Owns one Lua state; scripts load from Resources (path without ".lua").</summary>
    public class LuaSvr
    {
        internal Lua lua;

        /// <summary>Opens the state, registers every binder (a LuaObject subclass named Lua_* with a
        /// static reg(IntPtr)) of the loaded assemblies, then reports full progress and completes.</summary>
        public void init(Action<int> tick, Action complete)
        {
            lua = new Lua();
            lua.Encoding = Encoding.UTF8;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!a.GetReferencedAssemblies().Any(n => n.Name == "SLua")) continue;
                foreach (Type t in a.GetTypes())
                {
                    MethodInfo reg = t.GetMethod("reg", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(IntPtr) }, null);
                    if (t.Name.StartsWith("Lua_") && typeof(LuaObject).IsAssignableFrom(t) && reg != null)
                        reg.Invoke(null, new object[] { lua.Handle });
                }
            }
            if (tick != null) tick(100);
            if (complete != null) complete();
        }

        /// <summary>Runs the script and returns its first result (null, and an error log, on failure).</summary>
        public object start(string path)
        {
            TextAsset script = Resources.Load(path) as TextAsset;
            if (script == null)
            {
                Debug.LogError("Lua script not found: " + path);
                return null;
            }
            if (lua.LoadString(script.text, "@" + path) != LuaStatus.OK || lua.PCall(0, 1, 0) != LuaStatus.OK)
            {
                Debug.LogError(lua.ToString(-1, false));
                lua.Pop(1);
                return null;
            }
            object result = LuaVar.ToObject(lua, -1);
            lua.Pop(1);
            return result;
        }
    }

    /// <summary>A Lua value kept in the registry.</summary>
    public class LuaVar
    {
        internal readonly Lua lua;
        readonly int reference;

        internal LuaVar(Lua lua, int index)
        {
            this.lua = lua;
            lua.PushCopy(index);
            reference = lua.Ref(LuaRegistry.Index);
        }

        internal void Push()
        {
            lua.RawGetInteger((int)LuaRegistry.Index, reference);
        }

        /// <summary>Lua to C#: strings, numbers (double), booleans, tables, functions; else null.</summary>
        internal static object ToObject(Lua lua, int index)
        {
            switch (lua.Type(index))
            {
                case LuaType.String: return lua.ToString(index, false);
                case LuaType.Number: return lua.ToNumber(index);
                case LuaType.Boolean: return lua.ToBoolean(index);
                case LuaType.Table: return new LuaTable(lua, index);
                case LuaType.Function: return new LuaFunction(lua, index);
                default: return null;
            }
        }

        internal static void PushObject(Lua lua, object o)
        {
            if (o == null) lua.PushNil();
            else if (o is LuaVar v) v.Push();
            else if (o is string s) lua.PushString(s);
            else if (o is bool b) lua.PushBoolean(b);
            else lua.PushNumber(Convert.ToDouble(o));
        }
    }

    public class LuaTable : LuaVar, IEnumerable<LuaTable.TablePair>
    {
        public struct TablePair
        {
            public object key;
            public object value;
        }

        internal LuaTable(Lua lua, int index) : base(lua, index)
        {
        }

        public object this[string key]
        {
            get
            {
                Push();
                lua.GetField(-1, key);
                object value = ToObject(lua, -1);
                lua.Pop(2);
                return value;
            }
        }

        public IEnumerator<TablePair> GetEnumerator()
        {
            List<TablePair> pairs = new List<TablePair>();
            Push();
            lua.PushNil();
            while (lua.Next(-2))
            {
                pairs.Add(new TablePair { key = ToObject(lua, -2), value = ToObject(lua, -1) });
                lua.Pop(1);
            }
            lua.Pop(1);
            return pairs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class LuaFunction : LuaVar
    {
        internal LuaFunction(Lua lua, int index) : base(lua, index)
        {
        }

        object call(object[] args)
        {
            Push();
            foreach (object a in args) PushObject(lua, a);
            if (lua.PCall(args.Length, 1, 0) != LuaStatus.OK)
            {
                string error = lua.ToString(-1, false);
                lua.Pop(1);
                throw new Exception(error);
            }
            object result = ToObject(lua, -1);
            lua.Pop(1);
            return result;
        }

        /// <summary>A delegate of type T whose arguments are passed to this function.</summary>
        public T cast<T>() where T : class
        {
            MethodInfo invoke = typeof(T).GetMethod("Invoke");
            ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Func<object[], object> f = call;
            Expression body = Expression.Invoke(Expression.Constant(f),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            if (invoke.ReturnType != typeof(void)) body = Expression.Convert(body, invoke.ReturnType);
            return Expression.Lambda<T>(body, ps).Compile();
        }
    }

    /// <summary>Base of the generated binding classes.</summary>
    public class LuaObject
    {
        /// <summary>Makes (or finds) the global table at the dotted path and leaves it on the stack.</summary>
        public static void getEnumTable(IntPtr l, string name)
        {
            Lua lua = Lua.FromIntPtr(l);
            lua.PushGlobalTable();
            foreach (string part in name.Split('.'))
            {
                if (lua.GetField(-1, part) != LuaType.Table)
                {
                    lua.Pop(1);
                    lua.NewTable();
                    lua.PushCopy(-1);
                    lua.SetField(-3, part);
                }
                lua.Remove(-2);
            }
        }

        /// <summary>Sets name = v in the table on top of the stack.</summary>
        public static void addMember(IntPtr l, int v, string name)
        {
            Lua lua = Lua.FromIntPtr(l);
            lua.PushInteger(v);
            lua.SetField(-2, name);
        }
    }

    public class LuaDLL
    {
        public static void lua_pop(IntPtr l, int n)
        {
            Lua.FromIntPtr(l).Pop(n);
        }
    }
}
