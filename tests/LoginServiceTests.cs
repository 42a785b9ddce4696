/*
 * Checks the login service singleton: reconnecting and logging in again after a dropped link,
 * verifying a link, and reporting the stored SN. DropLink clears the simulated player's connection
 * and login and raises SearchManager.Disconnected, which the service is expected to react to. The
 * flags set on the shared singleton are reset in finally so that later tests start unaffected.
 */
using Novc.Platform.DAL.Player.Access.Simulation;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace AsyncDeviceSetting.Tests
{
    public class LoginServiceTests
    {
        [Fact]
        public void DroppedLink_ReconnectsAndLogsInAgain_UnlessLoggedOut()
        {
            AsyncLoginService service = AsyncLoginService.Instance;
            SimulatedPlayer player = DeviceJobsTests.AddPlayer("KEEP-AUTO", true);
            AsyncDeviceLogin.Login("KEEP-AUTO", "admin", "123456", null);
            service.IsConnectAuto = true;
            service.IsAutoLogin = true;
            service.IsLogout = false;
            try
            {
                SimulatedNetwork.DropLink("KEEP-AUTO");
                // SpinUntil polls for up to 5000 ms, because the test does not assume that
                // reconnecting finishes before DropLink returns.
                Assert.True(SpinWait.SpinUntil(() => player.LoginedUsername == "admin" && AsyncDeviceSearch.Instance.IsConnect("KEEP-AUTO"), 5000));

                // With IsLogout set, no reconnect is expected; the 300 ms pause gives any
                // reconnect time to show before the assertions.
                service.IsLogout = true;
                SimulatedNetwork.DropLink("KEEP-AUTO");
                Thread.Sleep(300);
                Assert.False(AsyncDeviceSearch.Instance.IsConnect("KEEP-AUTO"));
                Assert.Null(player.LoginedUsername);
            }
            finally
            {
                service.IsConnectAuto = false;
                service.IsAutoLogin = false;
                service.IsLogout = false;
            }
        }

        [Fact]
        public void Verify_NeedsSearchedAndConnected()
        {
            DeviceJobsTests.AddPlayer("KEEP-VERIFY", true);
            Assert.True(AsyncLoginService.Instance.Verify("KEEP-VERIFY"));
            SimulatedNetwork.DropLink("KEEP-VERIFY");
            // A dropped link fails verification, and so does an SN that was never searched.
            Assert.False(AsyncLoginService.Instance.Verify("KEEP-VERIFY"));
            Assert.False(AsyncLoginService.Instance.Verify("KEEP-NEVER-SEARCHED"));
        }

        [Fact]
        public void VerifyAndDone_ConnectsRequestedSn_TrueWhenConnected_FalseWhenNotOnNetwork()
        {
            // VerifyAndDone waits for an OnConnect with no timeout of its own, so a missing event would hang.
            Func<string, bool> verifyAndDone = (sn) =>
            {
                // Running the call on a task with a 5000 ms wait turns a hang into a failed
                // assertion.
                Task<bool> verify = Task.Run(() => AsyncLoginService.Instance.VerifyAndDone(sn));
                Assert.True(verify.Wait(5000));
                return verify.Result;
            };
            DeviceJobsTests.AddPlayer("KEEP-DONE", false);
            // The stored SN differs from the requested one, and the test expects the requested SN
            // to be the one connected.
            AsyncLoginService.Instance.LoginInfo = new LoginInfo() { SN = "KEEP-DONE-STORED" };
            Assert.True(verifyAndDone("KEEP-DONE"));
            Assert.True(AsyncDeviceSearch.Instance.IsConnect("KEEP-DONE"));
            Assert.True(verifyAndDone("KEEP-DONE"));

            AsyncLoginService.Instance.LoginInfo = null;
            // LoginInfo is null and the SN is not on the network, so the call is expected to
            // return false rather than hang.
            Assert.False(verifyAndDone("KEEP-DONE-MISSING"));
        }

        [Fact]
        public void GetLoginSn_EmptyUntilLoginStored()
        {
            AsyncLoginService.Instance.LoginInfo = null;
            Assert.Equal(string.Empty, AsyncLoginService.Instance.GetLoginSn());
            // KEEP-SN is never added, so this login fails, but the SN is still stored and then
            // reported.
            AsyncDeviceLogin.Login("KEEP-SN", "admin", "123456", null);
            Assert.Equal("KEEP-SN", AsyncLoginService.Instance.GetLoginSn());
        }
    }
}
