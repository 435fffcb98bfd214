// Stand-in for PixelCrushers.DialogueSystem.DialogueManager (Dialogue System): runs one conversation at a time on the chosen UI.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    /// <summary>
    /// An NPC entry runs its script and is shown with a continue button. Continuing offers the
    /// linked Player entries whose conditions hold as responses, or else goes on to the first
    /// such NPC entry, or else closes the UI. A chosen response runs its script and follows its
    /// links the same way.
    /// </summary>
    public static class DialogueManager
    {
        public static DatabaseManager DatabaseManager { get; } = new DatabaseManager();

        private static AbstractDialogueUI dialogueUI;
        private static Conversation conversation;
        private static DialogueEntry currentEntry;
        private static Subtitle subtitle;
        private static Response[] responses;

        public static void UseDialogueUI(GameObject gameObject)
        {
            dialogueUI = gameObject.GetComponent<AbstractDialogueUI>();
        }

        public static void StartConversation(string title)
        {
            conversation = DatabaseManager.databases.SelectMany(db => db.conversations).FirstOrDefault(c => c.title == title);
            if (conversation == null)
            {
                Debug.LogWarning("Dialogue System: conversation '" + title + "' not found");
                return;
            }
            dialogueUI.gameObject.SetActive(true);
            dialogueUI.Open();
            ShowEntry(Entry(0));
        }

        internal static void Continue()
        {
            if (conversation == null) return;
            dialogueUI.HideContinueButton(subtitle);
            FollowLinks(currentEntry);
        }

        internal static void Choose(Response response)
        {
            if (conversation == null || responses == null || !responses.Contains(response)) return;
            responses = null;
            dialogueUI.Dialogue.ResponseMenu.SetActive(false);
            Lua.Run(response.destinationEntry.script);
            FollowLinks(response.destinationEntry);
        }

        private static void ShowEntry(DialogueEntry entry)
        {
            currentEntry = entry;
            Lua.Run(entry.script);
            subtitle = new Subtitle { formattedText = Format(entry.text) };
            dialogueUI.Dialogue.NPCSubtitle.SetActive(true);
            dialogueUI.Dialogue.NPCSubtitle.SetSubtitle(subtitle);
            dialogueUI.ShowContinueButton(subtitle);
        }

        private static void FollowLinks(DialogueEntry entry)
        {
            var next = (entry.links ?? new int[0]).Select(Entry).Where(e => Lua.IsTrue(e.conditions)).ToList();
            var players = next.Where(e => e.actor == "Player").ToList();
            if (players.Count > 0)
            {
                responses = players.Select(e => new Response { formattedText = Format(e.text), destinationEntry = e }).ToArray();
                dialogueUI.ShowResponses(subtitle, responses, 0);
            }
            else if (next.Count > 0)
            {
                ShowEntry(next[0]);
            }
            else
            {
                conversation = null;
                dialogueUI.Close();
            }
        }

        private static DialogueEntry Entry(int id)
        {
            return conversation.entries.First(e => e.id == id);
        }

        private static FormattedText Format(string text)
        {
            var filled = Regex.Replace(text ?? "", @"\[var=([^\]]+)\]", m => DialogueLua.GetVariable(m.Groups[1].Value).AsString);
            return new FormattedText { text = filled };
        }
    }
}
