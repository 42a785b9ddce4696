// Stand-in for the vendor device-access library, not the real assembly: only the members
// AsyncDeviceSetting calls, answering from the simulated network in Simulation.cs.
namespace Novc.Platform.DAL.Player.Access.Model
{
    public enum LoginType
    {
        NovaEasyUpload
    }

    /// <summary>
    /// Result of a call for one player; ErrorCode is zero on success.
    /// </summary>
    public class AccessResult
    {
        public string Sn { get; set; }
        public int ErrorCode { get; set; }
        public string Description { get; set; }
    }

    public class AccessResult<T> : AccessResult
    {
        public T t { get; set; }
    }
}
