/*
 * Keeps the last login details and coordinates reconnects and logins with the shared
 * AsyncDeviceSearch through its OnConnect event. When IsConnectAuto and IsAutoLogin are both on
 * and IsLogout is off, each connect event starts a new attempt on a worker task. A successful
 * connect starts a login; otherwise another connect starts, so a failing device is retried until a
 * flag changes. VerifyAndDone lets a caller block until the connect it starts is reported, and the
 * event handler wakes it through an AutoResetEvent. Login and Connect read LoginInfo, so it must
 * be set first.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AsyncDeviceSetting
{
    class AsyncLoginService
    {
        private AsyncLoginService()
        {
            search.OnConnect += Search_OnConnect;
            search.OnSearch += Search_OnSearch;
        }
        AsyncDeviceSearch search = AsyncDeviceSearch.Instance;
        /// <summary>
        /// 发送登录命令前是否自动建立连接
        /// </summary>
        bool _isConnectAuto = false;
        public bool IsConnectAuto
        {
            get { return _isConnectAuto; }
            set { _isConnectAuto = value; }
        }
        /// <summary>
        /// Holds at most one serial number, the one VerifyAndDone waits for, mapped to its latest
        /// connect result.
        /// </summary>
        Dictionary<string, bool> _loginConnect = new Dictionary<string, bool>();
        AutoResetEvent _waiteEvent = new AutoResetEvent(false);
        private void Search_OnSearch(object sender, SearchEventArgs e)
        {

        }

        private void Search_OnConnect(object sender, ConnectEventAgrs e)
        {
            if (_isConnectAuto && _isAutoLogin && !_isLogout)
            {
                if (e.IsConnect)
                {
                    Login();
                }
                else
                {
                    Connect();
                }
            }
            lock (_loginConnect)
            {
                // Events for other serial numbers are ignored here, so they do not wake a waiting
                // VerifyAndDone.
                if (_loginConnect.ContainsKey(e.SN))
                {
                    _loginConnect[e.SN] = e.IsConnect;
                    _waiteEvent.Set();
                }
            }

        }
        public static AsyncLoginService Instance = new AsyncLoginService();
        LoginInfo _loginInfo =null;
        public LoginInfo LoginInfo
        {
            get { return _loginInfo; }
            set
            {
                _loginInfo = value;
                
            }
        }
        bool _isAutoLogin = false;
        public bool IsAutoLogin
        {
            get
            {
                return _isAutoLogin;
            }
            set
            {
                _isAutoLogin = value;
            }
        }

        void Login()
        {
            // Passes a null handler, so the result of this automatic login is not reported to this
            // class.
            Task.Factory.StartNew(() => { AsyncDeviceSetting.AsyncDeviceLogin.Login(_loginInfo.SN, _loginInfo.Username, _loginInfo.Password, null); });
        }

        void Connect()
        {
            Task.Factory.StartNew(() => { search.Connect(_loginInfo.SN); });
        }
        bool _isLogout = false;
        public bool IsLogout
        {
            get
            {
                return _isLogout;
            }
            set
            {
                _isLogout = value;
            }
        }
        public void Start()
        {
        }
        public void Stop()
        {
        }
        public bool Verify(string sn)
        {
            // True only when the serial number was found at some point and its last recorded state
            // is Connected.
            if (search.IsSnSearched(sn) && search.IsConnect(sn))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true at once when the device is already connected. Otherwise connects it and
        /// blocks the calling thread with no timeout until a connect event for this serial number
        /// arrives. Only one serial number is tracked at a time, because the map is cleared first.
        /// </summary>
        public bool VerifyAndDone(string sn)
        {
            lock (_loginConnect)
            {
                _loginConnect.Clear();
                _loginConnect.Add(sn, false);
                // Reset under the lock so that a Set left over from an earlier event does not end
                // the next wait early.
                _waiteEvent.Reset();
            }
            if (!search.IsConnect(sn))
            {
                Task.Factory.StartNew(() => { search.Connect(sn); });
            }
            else
            {
                return true;
            }
            // Blocks until Search_OnConnect sees a connect event for sn; that handler stores the
            // result before it sets the event.
            _waiteEvent.WaitOne();
            return _loginConnect[sn];

        }
        
        /// <summary>
        /// Returns an empty string while LoginInfo is null.
        /// </summary>
        public string GetLoginSn()
        {
            if (_loginInfo!=null)
            {
                return _loginInfo.SN;
            }
            else
            {
                return string.Empty;
            }
        }
    }
    class LoginInfo
    {
        public string SN { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public Novc.Platform.DAL.Player.Access.Model.LoginType LoginType { get; set; }
    }
}
