/*
 * Exposes Unity's ColorWriteMask enum to Lua as a table that maps each member name to its integer
 * value.
 */
using System;
using SLua;
using UnityEngine.Rendering;
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Rendering_ColorWriteMask : LuaObject {
    static public void reg(IntPtr l) {
        getEnumTable(l,"UnityEngine.Rendering.ColorWriteMask");
        addMember(l,(int)ColorWriteMask.Alpha,"Alpha");
        addMember(l,(int)ColorWriteMask.Blue,"Blue");
        addMember(l,(int)ColorWriteMask.Green,"Green");
        addMember(l,(int)ColorWriteMask.Red,"Red");
        addMember(l,(int)ColorWriteMask.All,"All");
        // Pops the enum table that the addMember calls filled, leaving the Lua stack balanced.
        LuaDLL.lua_pop(l, 1);
    }
}
