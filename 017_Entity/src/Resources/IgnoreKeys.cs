/*
 * Returns a new list of WPF keys, namely Tab, both Shift keys, Caps Lock and the four arrows,
 * built fresh on each call so a caller can change its copy without affecting others.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Entity.Resources
{
    public class IgnoreKeys
    {
        public static List<Key> IgnoreForSearch()
        {
            return new List<Key>()
            {
                Key.Tab,
                Key.LeftShift,
                Key.RightShift,
                Key.Capital,
                Key.Up,
                Key.Down,
                Key.Left,
                Key.Right,
            };
        }
    }
}
