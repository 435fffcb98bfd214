// Stand-in for PixelCrushers.DialogueSystem.DialogueLua (Dialogue System): the Lua Variable[] table.
namespace PixelCrushers.DialogueSystem
{
    public static class DialogueLua
    {
        public static void SetVariable(string variable, object value)
        {
            Lua.Variables.Set(variable, MoonSharp.Interpreter.DynValue.FromObject(Lua.Environment, value));
        }

        public static Lua.Result GetVariable(string variable)
        {
            return new Lua.Result(Lua.Variables.Get(variable));
        }
    }
}
