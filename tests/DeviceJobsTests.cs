/*
 * Exercises each device job against players on the simulated network, checking both the success
 * and the failure paths through the results the callbacks receive. Every test uses its own SNs,
 * because the network and the library's singletons persist from one test to the next. The
 * assertions right after each call rely on the callback having already run, since the simulated
 * managers invoke it before returning.
 */
using AsyncDeviceSetting;
using Novc.Platform.DAL.Player.Access.Simulation;
using Novc.Platform.DAL.Player.Access.Version;
using Xunit;

// The library's singletons are shared, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AsyncDeviceSetting.Tests
{
    public class DeviceJobsTests
    {
        /// <summary>
        /// Puts a player with fixed credentials on the network, replacing any player with the same
        /// SN and so starting from a clean login and update state. When requested, it connects the
        /// player through the search singleton rather than touching the player's state directly.
        /// </summary>
        internal static SimulatedPlayer AddPlayer(string sn, bool connect)
        {
            SimulatedPlayer player = new SimulatedPlayer() { SN = sn, Username = "admin", Password = "123456" };
            SimulatedNetwork.Add(player);
            if (connect)
            {
                AsyncDeviceSearch.Instance.Connect(sn);
            }
            return player;
        }

        [Fact]
        public void Connect_RaisesSearchAndConnect_ForPlayerOnNetworkOnly()
        {
            AddPlayer("JOB-CONNECT", false);
            SearchEventArgs searched = null;
            ConnectEventAgrs connected = null;
            // These handlers stay subscribed on the shared singleton and keep only the latest
            // event args, which is why each Connect is checked immediately after it runs.
            AsyncDeviceSearch.Instance.OnSearch += (sender, e) => searched = e;
            AsyncDeviceSearch.Instance.OnConnect += (sender, e) => connected = e;

            AsyncDeviceSearch.Instance.Connect("JOB-CONNECT");
            Assert.True(searched.IsSucess && connected.IsConnect && connected.SN == "JOB-CONNECT");
            Assert.True(AsyncDeviceSearch.Instance.IsConnect("JOB-CONNECT"));

            // This SN was never added, so the search fails and the connect reports false, yet it
            // still carries the requested SN.
            AsyncDeviceSearch.Instance.Connect("JOB-NOT-THERE");
            Assert.False(searched.IsSucess);
            Assert.False(connected.IsConnect);
            Assert.Equal("JOB-NOT-THERE", connected.SN);
            Assert.False(AsyncDeviceSearch.Instance.IsConnect("JOB-NOT-THERE"));
        }

        [Fact]
        public void Login_ReportsAccountValidityAndOtherUsers()
        {
            AddPlayer("JOB-LOGIN", true);
            AddPlayer("JOB-LOGIN-BUSY", true).OtherLoginedUsernames = new string[] { "operator" };
            LoginResult result = null;

            AsyncDeviceLogin.Login("JOB-LOGIN", "admin", "123456", (r) => result = r);
            Assert.True(result.IsSucess && result.IsValidation && !result.IsAlreadyLogin);

            // A wrong password makes AccountValid false, and with it TrySuccess, so both flags are
            // expected to be false.
            AsyncDeviceLogin.Login("JOB-LOGIN", "admin", "wrong", (r) => result = r);
            Assert.False(result.IsSucess || result.IsValidation);

            // The account is valid but the list of other users is not empty, so TrySuccess is
            // false and the names come back in LoginedNames.
            AsyncDeviceLogin.Login("JOB-LOGIN-BUSY", "admin", "123456", (r) => result = r);
            Assert.False(result.IsSucess);
            Assert.True(result.IsValidation && result.IsAlreadyLogin);
            Assert.Equal(new string[] { "operator" }, result.LoginedNames);
        }

        [Fact]
        public void Login_NotConnected_TakesFailurePathAndStillStoresCredentials()
        {
            AddPlayer("JOB-LOGIN-OFF", false);
            LoginResult result = null;

            // The player is not connected, so the manager sets a non-zero ErrorCode and takes the
            // failure callback; the test expects the SN and password to be stored anyway.
            AsyncDeviceLogin.Login("JOB-LOGIN-OFF", "admin", "123456", (r) => result = r);

            Assert.False(result.IsSucess || result.IsValidation || result.IsAlreadyLogin);
            Assert.Null(result.LoginedNames);
            Assert.NotEqual(0, result.ErrorCode);
            Assert.Equal("JOB-LOGIN-OFF", result.Sn);
            Assert.Equal("JOB-LOGIN-OFF", AsyncLoginService.Instance.LoginInfo.SN);
            Assert.Equal("123456", AsyncLoginService.Instance.LoginInfo.Password);
        }

        [Fact]
        public void LogOut_TrueOnlyWhenLoggedIn()
        {
            AddPlayer("JOB-LOGOUT", true);
            // No user is logged in through this connection yet, so logout is false. After a login
            // it is true once, and then false again because the logout clears the login.
            Assert.False(AsyncDeviceLogin.LogOut("JOB-LOGOUT"));
            AsyncDeviceLogin.Login("JOB-LOGOUT", "admin", "123456", null);
            Assert.True(AsyncDeviceLogin.LogOut("JOB-LOGOUT"));
            Assert.False(AsyncDeviceLogin.LogOut("JOB-LOGOUT"));
        }

        [Fact]
        public void GetFirmwareVersion_ReadsPlayerFields_OrEmptyOnFailure()
        {
            // The firmware SN differs from the lookup SN, and RealSN is expected to carry the
            // board's value.
            AddPlayer("JOB-VERSION", true).Firmware = new FirmwareVersionInfo() { SN = "JOB-VERSION-BOARD", ProductName = "Player", Mac = "00:11:22:33:44:55", FpgaVersion = "1.2" };
            GetFirmwareVersionResult result = null;

            AsyncDeviceVersionmanager.getFirmwareVersion("JOB-VERSION", (r) => result = r);
            Assert.True(result.IsSucess);
            Assert.Equal("JOB-VERSION-BOARD", result.RealSN);
            Assert.Equal("Player", result.ProductName);
            Assert.Equal("00:11:22:33:44:55", result.Mac);
            Assert.Equal("1.2", result.FpgaVersion);

            // This SN was never added, so the call fails with not connected, and the text fields
            // are expected to be empty strings rather than null.
            AsyncDeviceVersionmanager.getFirmwareVersion("JOB-VERSION-OFF", (r) => result = r);
            Assert.False(result.IsSucess);
            Assert.NotEqual(0, result.ErrorCode);
            Assert.True(result.RealSN == "" && result.ProductName == "" && result.Mac == "" && result.AliasName == "" && result.SystemVersion == "");
        }

        [Fact]
        public void ScanBoardProgramUpdate_StartThenEnd_RefusesRepeats()
        {
            AddPlayer("JOB-UPDATE", true);
            ResultBase result = null;

            AsyncProgramUpdateHelper.StartScanBoardProgramUpdate("JOB-UPDATE", (r) => result = r);
            Assert.True(result.IsSucess);
            // A second Start finds the update flag already set and is refused with a non-zero
            // code; likewise, an End after an End is refused.
            AsyncProgramUpdateHelper.StartScanBoardProgramUpdate("JOB-UPDATE", (r) => result = r);
            Assert.False(result.IsSucess);
            Assert.NotEqual(0, result.ErrorCode);
            AsyncProgramUpdateHelper.EndScanBoardProgramUpdate("JOB-UPDATE", (r) => result = r);
            Assert.True(result.IsSucess);
            AsyncProgramUpdateHelper.EndScanBoardProgramUpdate("JOB-UPDATE", (r) => result = r);
            Assert.False(result.IsSucess);
        }

        [Fact]
        public void PlayerBusiness_LockThenUnlock_RefusedWhileUpdateStarted()
        {
            AddPlayer("JOB-LOCK", true);
            ResultBase result = null;

            // An unlock before any lock is expected to be refused.
            AsyncProgramUpdateHelper.UnLockedTPlayerBusiness("JOB-LOCK", (r) => result = r);
            Assert.False(result.IsSucess);
            AsyncProgramUpdateHelper.LockedTPlayerBusiness("JOB-LOCK", (r) => result = r);
            Assert.True(result.IsSucess);
            AsyncProgramUpdateHelper.UnLockedTPlayerBusiness("JOB-LOCK", (r) => result = r);
            Assert.True(result.IsSucess);

            // The update is never ended, so the player stays updating, and a lock is then expected
            // to be refused.
            AsyncProgramUpdateHelper.StartScanBoardProgramUpdate("JOB-LOCK", null);
            AsyncProgramUpdateHelper.LockedTPlayerBusiness("JOB-LOCK", (r) => result = r);
            Assert.False(result.IsSucess);
            Assert.Equal("JOB-LOCK", result.Sn);
        }
    }
}
