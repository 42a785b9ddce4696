// Stand-in for the vendor device-access library, not the real assembly: the managers that
// AsyncDeviceSetting calls, each answering from the simulated network in Simulation.cs.
// Callbacks run on the caller's thread before the call returns.
using Novc.Platform.DAL.Player.Access.Model;
using Novc.Platform.DAL.Player.Access.Simulation;
using System;

namespace Novc.Platform.DAL.Player.Access.Search
{
    public class SearchManager
    {
        /// <summary>
        /// Raised with the SN of a player whose link went down.
        /// </summary>
        public static event Action<string> Disconnected;

        internal static void RaiseDisconnected(string sn)
        {
            Action<string> handler = Disconnected;
            if (handler != null)
            {
                handler(sn);
            }
        }

        /// <summary>
        /// True when a player with this SN is on the network.
        /// </summary>
        public bool Search(string sn)
        {
            lock (SimulatedNetwork.Sync)
            {
                return SimulatedNetwork.Find(sn) != null;
            }
        }

        /// <summary>
        /// Connects to the player with this SN; false when it is not on the network.
        /// </summary>
        public bool Connect(string sn)
        {
            lock (SimulatedNetwork.Sync)
            {
                SimulatedPlayer player = SimulatedNetwork.Find(sn);
                if (player == null)
                {
                    return false;
                }
                player.IsConnected = true;
                return true;
            }
        }
    }
}

namespace Novc.Platform.DAL.Player.Access.SysOuter
{
    public class TryLoginInfo
    {
        public bool TrySuccess { get; set; }
        public bool AccountValid { get; set; }
        public string[] AlreadyLoginedUsernames { get; set; }
    }

    public class LoginManager
    {
        /// <summary>
        /// A connected player answers onSuccess; the user is logged in only when the account is
        /// valid and nobody else is logged in.
        /// </summary>
        public void TryLogin(string sn, string username, string password, LoginType loginType, Action<AccessResult<TryLoginInfo>> onSuccess, Action<AccessResult> onFail)
        {
            AccessResult<TryLoginInfo> result = new AccessResult<TryLoginInfo>();
            SimulatedNetwork.Run(sn, result, (player) =>
            {
                TryLoginInfo info = new TryLoginInfo();
                info.AccountValid = player.Username == username && player.Password == password;
                info.AlreadyLoginedUsernames = player.OtherLoginedUsernames ?? new string[0];
                info.TrySuccess = info.AccountValid && info.AlreadyLoginedUsernames.Length == 0;
                if (info.TrySuccess)
                {
                    player.LoginedUsername = username;
                }
                result.t = info;
                return null;
            }, onSuccess, onFail);
        }

        /// <summary>
        /// True when this connection had a user logged in, who is then logged out.
        /// </summary>
        public bool Logout(string sn, LoginType loginType)
        {
            lock (SimulatedNetwork.Sync)
            {
                SimulatedPlayer player = SimulatedNetwork.FindConnected(sn);
                if (player == null || player.LoginedUsername == null)
                {
                    return false;
                }
                player.LoginedUsername = null;
                return true;
            }
        }
    }
}

namespace Novc.Platform.DAL.Player.Access.Version
{
    public class FirmwareVersionInfo
    {
        public string SN { get; set; }
        public string AliasName { get; set; }
        public string FpgaVersion { get; set; }
        public string Mac { get; set; }
        public string ProductName { get; set; }
        public string RegisterAddress { get; set; }
        public string SystemVersion { get; set; }
        public string TerminalMainVersion { get; set; }
    }

    public class VersionManager
    {
        public void GetFirmwareVersion(string sn, Action<AccessResult<FirmwareVersionInfo>> onSuccess, Action<AccessResult> onFail)
        {
            AccessResult<FirmwareVersionInfo> result = new AccessResult<FirmwareVersionInfo>();
            SimulatedNetwork.Run(sn, result, (player) =>
            {
                result.t = player.Firmware ?? new FirmwareVersionInfo();
                return null;
            }, onSuccess, onFail);
        }
    }
}

namespace Novc.Platform.DAL.Player.Access.NovaLCT.HardWareProgramUpdate
{
    /// <summary>
    /// One update at a time per player: a second start, or an end without a start, is refused.
    /// </summary>
    public class ScanBoardProgramUpdate
    {
        public void StartScanBoardProgramUpdate(string sn, Action<AccessResult> onSuccess, Action<AccessResult> onFail)
        {
            SimulatedNetwork.Run(sn, new AccessResult(), (player) => SetUpdating(player, true), onSuccess, onFail);
        }

        public void EndScanBoardProgramUpdate(string sn, Action<AccessResult> onSuccess, Action<AccessResult> onFail)
        {
            SimulatedNetwork.Run(sn, new AccessResult(), (player) => SetUpdating(player, false), onSuccess, onFail);
        }

        static string SetUpdating(SimulatedPlayer player, bool isUpdating)
        {
            if (player.IsUpdating == isUpdating)
            {
                return isUpdating ? "An update is already started on " + player.SN : "No update is started on " + player.SN;
            }
            player.IsUpdating = isUpdating;
            return null;
        }
    }
}
