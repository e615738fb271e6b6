using System.Collections.Generic;
using SLua;
using Utils;

/// <summary>
/// Reads the config tables: Resources/config/NAME.lua returns a list of rows, each a table of string
/// fields with its row key in "key". A table is loaded once, on its first read.
/// </summary>
public class SluaConfigMgr : Singleton<SluaConfigMgr>
{
    LuaSvr svr;
    Dictionary<string, Dictionary<string, LuaTable>> tables = new Dictionary<string, Dictionary<string, LuaTable>>();

    Dictionary<string, LuaTable> GetRows(string table)
    {
        Dictionary<string, LuaTable> rows;
        if (!tables.TryGetValue(table, out rows))
        {
            if (svr == null)
            {
                svr = new LuaSvr();
                svr.init(null, () => { });
            }
            rows = new Dictionary<string, LuaTable>();
            foreach (LuaTable.TablePair pair in (LuaTable)svr.start("config/" + table))
            {
                LuaTable row = (LuaTable)pair.value;
                rows[(string)row["key"]] = row;
            }
            tables[table] = rows;
        }
        return rows;
    }

    /// <summary>The field of the row with that key (a string), or null if the row or field is missing.</summary>
    public object GetLuaTableValue(string table, string key, string field)
    {
        LuaTable row;
        return GetRows(table).TryGetValue(key, out row) ? row[field] : null;
    }

    /// <summary>Every row of the table, in no particular order.</summary>
    public List<LuaTable> GetTableConfigTotalRow(string table)
    {
        return new List<LuaTable>(GetRows(table).Values);
    }
}
