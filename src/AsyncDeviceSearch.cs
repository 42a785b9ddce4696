/*
 * Tracks which serial numbers were found and what state each link is in, and announces both
 * through events. Connect runs the search and connect steps on the caller's thread and raises
 * OnSearch after the search. SetConnectState is the only place that writes a link state and raises
 * OnConnect. It is used both by Connect and by the library's static Disconnected event. A lock
 * guards the two collections, but the events are raised outside it.
 */
using Novc.Platform.DAL.Player.Access.Search;
using System;
using System.Collections.Generic;

namespace AsyncDeviceSetting
{
    /// <summary>
    /// Single shared instance that finds players by serial number through the device library,
    /// connects to them and records each link's ConnectState.
    /// </summary>
    public class AsyncDeviceSearch
    {
        /// <summary>
        /// The constructor is private, so this subscription is made once, for Instance.
        /// </summary>
        private AsyncDeviceSearch()
        {
            SearchManager.Disconnected += SearchManager_Disconnected;
        }
        public static AsyncDeviceSearch Instance = new AsyncDeviceSearch();
        SearchManager _searchManager = new SearchManager();
        /// <summary>
        /// Holds found serial numbers; a disconnect does not remove them, so IsSnSearched stays
        /// true.
        /// </summary>
        HashSet<string> _searchedSns = new HashSet<string>();
        Dictionary<string, ConnectState> _connectStates = new Dictionary<string, ConnectState>();
        object _sync = new object();
        public event EventHandler<SearchEventArgs> OnSearch;
        public event EventHandler<ConnectEventAgrs> OnConnect;

        /// <summary>
        /// Searches for sn and connects to it when found. Each call ends with exactly one OnConnect,
        /// also when nothing was found or the connect failed.
        /// </summary>
        public void Connect(string sn)
        {
            bool isFound = _searchManager.Search(sn);
            if (isFound)
            {
                lock (_sync)
                {
                    _searchedSns.Add(sn);
                }
            }
            if (OnSearch != null)
            {
                OnSearch(this, new SearchEventArgs() { SN = sn, IsSucess = isFound });
            }
            // Connect is tried only after a successful search; a miss is recorded as Error, so
            // OnConnect carries IsConnect false.
            bool isConnect = isFound && _searchManager.Connect(sn);
            SetConnectState(sn, isConnect ? ConnectState.Connected : ConnectState.Error);
        }

        private void SearchManager_Disconnected(string sn)
        {
            SetConnectState(sn, ConnectState.DisConnected);
        }

        void SetConnectState(string sn, ConnectState state)
        {
            lock (_sync)
            {
                _connectStates[sn] = state;
            }
            // Raised outside the lock; DisConnected and Error both arrive as IsConnect false.
            if (OnConnect != null)
            {
                OnConnect(this, new ConnectEventAgrs() { SN = sn, IsConnect = state == ConnectState.Connected });
            }
        }

        public bool IsSnSearched(string sn)
        {
            lock (_sync)
            {
                return _searchedSns.Contains(sn);
            }
        }

        public bool IsConnect(string sn)
        {
            ConnectState state;
            lock (_sync)
            {
                // An unknown serial number counts as not connected.
                return _connectStates.TryGetValue(sn, out state) && state == ConnectState.Connected;
            }
        }
    }

    public class SearchErrorEvent:EventArgs
    {
        public string Message { get; set; }
    }
    public class SearchAsyncDeviceEventArgs : EventArgs
    {
        public string SN { get; set; }
    }
    public class SearchEventArgs : EventArgs
    {
        public string SN { get; set; }
        public bool IsSucess { get; set; }
    }
    public class ConnectEventAgrs : EventArgs
    {
        public string SN { get; set; }
        public bool IsConnect { get; set; }
    }
}
