/*
 * Turns text such as "[Shortcut Ctrl+Shift+F]" into an InputBindingTrigger holding a matching
 * KeyBinding; CanParse only checks for non-blank text containing "Shortcut".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.Framework
{
    public static class ShortcutParser
    {
        public static bool CanParse(string triggerText)
        {
            return !String.IsNullOrWhiteSpace(triggerText) && triggerText.Contains("Shortcut");
        }

        public static TriggerBase CreateTrigger(string triggerText)
        {
            string shortcutDetails = triggerText
                .Replace("[", string.Empty).Replace("]", string.Empty)
                .Replace("Shortcut", string.Empty).Trim();

            var modifierKeys = ModifierKeys.None;

            var modKeyMap = new Dictionary<string, string>()
            {
                { "Ctrl", "Control" },
                { "Win", "Windows" },
                { "Esc", "Escape" },
            };

            // Abbreviations map to enum names in any position: "Ctrl+Shift+F" becomes Control,
            // Shift, F, giving Key.F with Control | Shift. The last part is the key and all
            // earlier ones are modifiers; a name Enum.Parse does not know throws
            // ArgumentException.
            var modifiersAndKey = shortcutDetails.Split('+').Select(x => modKeyMap.ContainsKey(x) ? modKeyMap[x] : x).ToList();
            var key = (Key)Enum.Parse(typeof(Key), modifiersAndKey.Last());
            foreach (var modifier in modifiersAndKey.Take(modifiersAndKey.Count - 1))
            {
                modifierKeys |= (ModifierKeys)Enum.Parse(typeof(ModifierKeys), modifier);
            }

            // The trigger passed to KeyBinding is only a placeholder command; the returned trigger
            // sets itself as the command when attached.
            var keyBinding = new KeyBinding(new InputBindingTrigger(), key, modifierKeys);
            return new InputBindingTrigger { InputBinding = keyBinding };
        }
    }

}
