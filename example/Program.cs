/*
 * Builds a two-player simulated network and runs each device-setting job against it once, printing
 * what every callback reports. PLAYER-A carries firmware details and has no other users, while
 * PLAYER-B already has another user logged in. The search singleton's events are subscribed before
 * any Connect so that each outcome is printed, and PLAYER-X is never added, so its search fails.
 * Every later job needs a connected player, because the simulated managers refuse calls for
 * players that are not connected.
 */
using AsyncDeviceSetting;
using Novc.Platform.DAL.Player.Access.Simulation;
using Novc.Platform.DAL.Player.Access.Version;
using System;

namespace Example
{
    /// <summary>
    /// Puts two players on the stand-in's simulated network and runs each job once.
    /// </summary>
    class Program
    {
        static void Main()
        {
            SimulatedNetwork.Add(new SimulatedPlayer()
            {
                SN = "PLAYER-A", Username = "admin", Password = "123456",
                Firmware = new FirmwareVersionInfo() { SN = "PLAYER-A-BOARD", ProductName = "Media player", SystemVersion = "2.1.0", Mac = "00:11:22:33:44:55" }
            });
            // PLAYER-B's account is valid, but the other logged-in user makes its login attempt
            // report TrySuccess false.
            SimulatedNetwork.Add(new SimulatedPlayer() { SN = "PLAYER-B", Username = "admin", Password = "123456", OtherLoginedUsernames = new string[] { "operator" } });

            AsyncDeviceSearch search = AsyncDeviceSearch.Instance;
            search.OnSearch += (sender, e) => Console.WriteLine("Search " + e.SN + ": found " + e.IsSucess);
            search.OnConnect += (sender, e) => Console.WriteLine("Connect " + e.SN + ": connected " + e.IsConnect);
            search.Connect("PLAYER-A");
            search.Connect("PLAYER-B");
            search.Connect("PLAYER-X");

            AsyncDeviceLogin.Login("PLAYER-A", "admin", "123456", Print("Login"));
            AsyncDeviceLogin.Login("PLAYER-B", "admin", "123456", (result) =>
                Console.WriteLine("Login PLAYER-B: IsSucess " + result.IsSucess + ", already logged in: " + string.Join(", ", result.LoginedNames)));
            // The underlying logout returns true only while a user is logged in through this
            // connection, and it leaves the link up, so the firmware read below still reaches
            // PLAYER-A.
            Console.WriteLine("LogOut PLAYER-A: " + AsyncDeviceLogin.LogOut("PLAYER-A"));

            // The player's own firmware SN, PLAYER-A-BOARD, differs from the SN it was found by,
            // so RealSN shows the board's value.
            AsyncDeviceVersionmanager.getFirmwareVersion("PLAYER-A", (result) =>
                Console.WriteLine("Firmware PLAYER-A: IsSucess " + result.IsSucess + ", reports SN " + result.RealSN + ", " + result.ProductName + " " + result.SystemVersion + ", MAC " + result.Mac));

            // Start then End succeed in that order; a second Start before End would be refused,
            // since the update flag already holds the requested state.
            AsyncProgramUpdateHelper.StartScanBoardProgramUpdate("PLAYER-A", Print("Start update"));
            AsyncProgramUpdateHelper.EndScanBoardProgramUpdate("PLAYER-A", Print("End update"));
            AsyncProgramUpdateHelper.LockedTPlayerBusiness("PLAYER-B", Print("Lock business"));
            AsyncProgramUpdateHelper.LockedTPlayerBusiness("PLAYER-B", Print("Lock business again"));
            AsyncProgramUpdateHelper.UnLockedTPlayerBusiness("PLAYER-B", Print("Unlock business"));
        }

        /// <summary>
        /// Builds a callback labelled with the job name, appending Description only when it is set.
        /// </summary>
        static Action<ResultBase> Print(string job)
        {
            return (result) => Console.WriteLine(job + " " + result.Sn + ": IsSucess " + result.IsSucess + ", ErrorCode " + result.ErrorCode + (result.Description != null ? ", " + result.Description : ""));
        }
    }
}
