// Stand-in for PixelCrushers.DialogueSystem.DatabaseManager (Dialogue System): the databases conversations are looked up in.
using System.Collections.Generic;

namespace PixelCrushers.DialogueSystem
{
    public class DatabaseManager
    {
        internal readonly List<DialogueDatabase> databases = new List<DialogueDatabase>();

        public void Clear()
        {
            databases.Clear();
        }

        public void Add(DialogueDatabase database)
        {
            databases.Add(database);
        }
    }
}
