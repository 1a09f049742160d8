/*
 * Keeps values that must outlive a single menu scene: the player account and, for each game
 * module, the last chapter index chosen in the chapter browser, which is read and written under a
 * lock on its dictionary.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Threading;

using TelleVia;

public static class GameGlobalValues
{
    public static string playerAccount = string.Empty;


    #region Menu Status

    #region BrowserSection

    public static class LastMenu
    {
        public static class Chapters
        {
            static Dictionary<GameModule, int> _lastIndexByModule = new Dictionary<GameModule, int>();

            /// <summary>
            /// Returns true with the stored index when the module has one; otherwise returns false
            /// and sets index to 0.
            /// </summary>
            public static bool GetLastIndex(GameModule module, out int index)
            {
                System.Threading.Monitor.Enter(_lastIndexByModule);
                try
                {
                    index = 0;
                    if (_lastIndexByModule.ContainsKey(module))
                    {
                        index = _lastIndexByModule[module];
                        return true;
                    }
                    index = 0;
                    return false;
                }
                finally { System.Threading.Monitor.Exit(_lastIndexByModule); }
            }

            public static void SetLastIndex(GameModule module, int newIndex)
            {
                System.Threading.Monitor.Enter(_lastIndexByModule);
                try
                {
                    // The indexer adds a new module or overwrites its previous index.
                    _lastIndexByModule[module] = newIndex;
                }
                finally { System.Threading.Monitor.Exit(_lastIndexByModule); }
            }
        }
    }    

    #endregion
}
#endregion
