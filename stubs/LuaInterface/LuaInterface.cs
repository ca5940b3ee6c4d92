// Stands in for LuaInterface (Lua, LuaTable, LuaException): the members frmLua calls, handed on to NLua 1.7.9.
using System;
using System.Collections;
using System.Reflection;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        public LuaException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>Enumerates as DictionaryEntry (key, value), as foreach over a LuaInterface table expects.</summary>
    public class LuaTable : IEnumerable
    {
        private readonly NLua.Lua owner;
        private readonly NLua.LuaTable table;

        internal LuaTable(NLua.Lua owner, NLua.LuaTable table) { this.owner = owner; this.table = table; }

        public IEnumerator GetEnumerator() { return ((IDictionary)owner.GetTableDict(table)).GetEnumerator(); }
    }

    /// <summary>
    /// There is no Dispose here. LuaInterface's Lua is IDisposable and closes its Lua state when
    /// disposed.
    /// </summary>
    public class Lua
    {
        private readonly NLua.Lua lua = new NLua.Lua();

        /// <summary>
        /// This indexer only reads. LuaInterface's indexer can also set a global by its path.
        /// </summary>
        public object this[string fullPath] { get { return lua[fullPath]; } }

        public object[] DoString(string chunk)
        {
            try { return lua.DoString(chunk); }
            catch (NLua.Exceptions.LuaException e) { throw new LuaException(e.Message, e); }
        }

        public object[] DoFile(string fileName)
        {
            try { return lua.DoFile(fileName); }
            catch (NLua.Exceptions.LuaException e) { throw new LuaException(e.Message, e); }
        }

        public LuaTable GetTable(string fullPath)
        {
            NLua.LuaTable t = lua.GetTable(fullPath);
            return t == null ? null : new LuaTable(lua, t);
        }

        public void RegisterFunction(string path, object target, MethodBase function) { lua.RegisterFunction(path, target, function); }
    }
}
