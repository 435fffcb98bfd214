using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Binds the type names embedded in a save to the game's own types only; any other assembly is
/// refused before it is looked up.
/// </summary>
public class SaveTypeBinder : DefaultSerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (assemblyName != typeof(GameData).Assembly.GetName().Name)
        {
            throw new JsonSerializationException("Save names a type outside the game: " + typeName + ", " + assemblyName);
        }
        return base.BindToType(assemblyName, typeName);
    }
}
