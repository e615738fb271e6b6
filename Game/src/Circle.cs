/*
 * Boots a Lua server, loads the circle/circle script's table and, once init's callback has run,
 * calls its update function with that table every frame.
 */
using UnityEngine;
using SLua;

public class Circle : MonoBehaviour {
    [SLua.CustomLuaClassAttribute]
    public delegate void UpdateDelegate(object self);

    LuaSvr svr;
    LuaTable self;
    LuaFunction update;
	UpdateDelegate ud;

	void Start () {
        svr = new LuaSvr();
        svr.init(null, () => 
            {
                self = svr.start("circle/circle") as LuaTable;
                update = self["update"] as LuaFunction;
                ud = update.cast<UpdateDelegate>();
            });
	}

	// Update is called once per frame
	void Update () {
        // Null until init's callback runs.
        if (ud != null)
        {
            ud(self);
        }
	}
}
