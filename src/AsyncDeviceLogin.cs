/*
 * Turns the device library's login callbacks into one LoginResult per attempt. Login first stores
 * the credentials in the shared AsyncLoginService, which reuses them to log in again after
 * reconnects. It then maps the library's success or failure result. LogOut uses the same fixed
 * login type.
 */
using Novc.Platform.DAL.Player.Access.SysOuter;
using System;

namespace AsyncDeviceSetting
{
    public class AsyncDeviceLogin
    {
        /// <summary>
        /// Both Login and LogOut pass this one login type.
        /// </summary>
        static readonly Novc.Platform.DAL.Player.Access.Model.LoginType DefineLoginType = Novc.Platform.DAL.Player.Access.Model.LoginType.NovaEasyUpload;
        public static void Login(string sn, string username, string password, Action<LoginResult> loginHandle)
        {
            // Saved before the attempt, so it is set even if this login fails.
            AsyncLoginService.Instance.LoginInfo = new LoginInfo() { SN = sn, Username = username, Password = password, LoginType = DefineLoginType };
            LoginManager loginManager = new LoginManager();
            loginManager.TryLogin(sn, username, password, DefineLoginType, (result) =>
            {
                if (loginHandle != null)
                {
                    // IsAlreadyLogin is true only for a non-empty name list: one name gives true,
                    // while null or zero names give false.
                    loginHandle(new LoginResult()
                    {
                        IsSucess = result.t.TrySuccess,
                        Description = result.Description,
                        ErrorCode = result.ErrorCode,
                        Sn = result.Sn,
                        LoginedNames = result.t.AlreadyLoginedUsernames,
                        IsValidation = result.t.AccountValid,
                        IsAlreadyLogin = result.t.AlreadyLoginedUsernames != null && result.t.AlreadyLoginedUsernames.Length > 0
                    });
                }
            }, (result) => {
                if (loginHandle != null)
                {
                    // On failure IsAlreadyLogin and IsValidation stay false and LoginedNames stays
                    // null.
                    loginHandle(new LoginResult()
                    {
                        IsSucess = false,
                        Description = result.Description,
                        ErrorCode = result.ErrorCode,
                        Sn = result.Sn
                    });
                }
            }
            );
        }

        public static bool LogOut(string sn)
        {
            LoginManager lg = new LoginManager();
            return lg.Logout(sn, DefineLoginType);
        }

    }

    public class LoginResult : ResultBase
    {
        public bool IsAlreadyLogin { get; set; }

        public bool IsValidation { get; set; }

        public string[] LoginedNames { get; set; }
    }
}
