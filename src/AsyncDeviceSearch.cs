using System;

namespace AsyncDeviceSetting
{
    /// <summary>
    /// Event argument types raised by device search and connection tracking, carrying the serial
    /// number they refer to.
    /// </summary>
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
