// Stand-in for the vendor device-access library, not the real assembly: a simulated network of
// players that the caller sets up, and the link state of this machine's connection to each.
using Novc.Platform.DAL.Player.Access.Model;
using Novc.Platform.DAL.Player.Access.Search;
using Novc.Platform.DAL.Player.Access.Version;
using System;
using System.Collections.Generic;

namespace Novc.Platform.DAL.Player.Access.Simulation
{
    public class SimulatedPlayer
    {
        public string SN { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// What the player reports of itself; its SN may differ from the one it is found by.
        /// </summary>
        public FirmwareVersionInfo Firmware { get; set; }
        /// <summary>
        /// Users logged in to the player from elsewhere.
        /// </summary>
        public string[] OtherLoginedUsernames { get; set; }
        /// <summary>
        /// The user logged in through this machine's connection, or null.
        /// </summary>
        public string LoginedUsername { get; internal set; }
        internal bool IsConnected;
        internal bool IsUpdating;
    }

    public static class SimulatedNetwork
    {
        internal const int NotConnected = 1;
        internal const int Refused = 2;
        internal static readonly object Sync = new object();
        static Dictionary<string, SimulatedPlayer> _players = new Dictionary<string, SimulatedPlayer>();

        /// <summary>
        /// Puts a player on the network, replacing one with the same SN.
        /// </summary>
        public static void Add(SimulatedPlayer player)
        {
            lock (Sync)
            {
                _players[player.SN] = player;
            }
        }

        /// <summary>
        /// Breaks the link to a connected player, which stays on the network: the connection and
        /// its login end, and SearchManager.Disconnected tells the listeners.
        /// </summary>
        public static void DropLink(string sn)
        {
            lock (Sync)
            {
                SimulatedPlayer player = FindConnected(sn);
                if (player == null)
                {
                    return;
                }
                player.IsConnected = false;
                player.LoginedUsername = null;
            }
            SearchManager.RaiseDisconnected(sn);
        }

        /// <summary>
        /// The player found by sn, or null; the caller holds Sync.
        /// </summary>
        internal static SimulatedPlayer Find(string sn)
        {
            SimulatedPlayer player;
            return sn != null && _players.TryGetValue(sn, out player) ? player : null;
        }

        internal static SimulatedPlayer FindConnected(string sn)
        {
            SimulatedPlayer player = Find(sn);
            return player != null && player.IsConnected ? player : null;
        }

        /// <summary>
        /// Runs work on sn's connected player under Sync; work returns why it refuses, or null.
        /// Then hands result to onSuccess, or to onFail with a non-zero ErrorCode.
        /// </summary>
        internal static void Run<R>(string sn, R result, Func<SimulatedPlayer, string> work, Action<R> onSuccess, Action<AccessResult> onFail) where R : AccessResult
        {
            result.Sn = sn;
            lock (Sync)
            {
                SimulatedPlayer player = FindConnected(sn);
                if (player == null)
                {
                    result.ErrorCode = NotConnected;
                    result.Description = "Player " + sn + " is not connected";
                }
                else
                {
                    result.Description = work(player);
                    if (result.Description != null)
                    {
                        result.ErrorCode = Refused;
                    }
                }
            }
            if (result.ErrorCode == 0)
            {
                if (onSuccess != null)
                {
                    onSuccess(result);
                }
            }
            else if (onFail != null)
            {
                onFail(result);
            }
        }
    }
}
