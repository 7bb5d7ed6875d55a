// Stand-in for the Rewired input package: four pad slots (player ids 0 to 3) whose buttons and axes
// the host sets from typed input. A press or an axis value lasts exactly one frame. Written from the
// scripts' calls.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        /// <summary>
        /// Host side: the button is down during the next frame only.
        /// </summary>
        public static void SetButtonDown(int playerId, string action)
        {
            players.GetPlayer(playerId).buttonsDown.Add(action);
        }

        /// <summary>
        /// Host side: the axis holds value (-1 to 1) during the next frame only.
        /// </summary>
        public static void SetAxis(int playerId, string action, float value)
        {
            players.GetPlayer(playerId).axes[action] = UnityEngine.Mathf.Clamp(value, -1, 1);
        }

        internal static void ClearFrame()
        {
            foreach (Player player in players.all)
            {
                player.buttonsDown.Clear();
                player.axes.Clear();
            }
        }
    }

    public class PlayerHelper
    {
        internal readonly Player[] all = { new Player(0), new Player(1), new Player(2), new Player(3) };

        /// <summary>
        /// Null for ids other than 0 to 3.
        /// </summary>
        public Player GetPlayer(int playerId)
        {
            return playerId >= 0 && playerId < all.Length ? all[playerId] : null;
        }
    }

    public class Player
    {
        public readonly int id;
        internal readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal Player(int id)
        {
            this.id = id;
        }

        public bool GetButtonDown(string actionName)
        {
            return buttonsDown.Contains(actionName);
        }

        public float GetAxis(string actionName)
        {
            return axes.TryGetValue(actionName, out float value) ? value : 0;
        }
    }
}
