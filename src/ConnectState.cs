/*
 * Defines the link states recorded per device and the result base used by every wrapper callback,
 * marked for data contract serialization.
 */
using System.Runtime.Serialization;

namespace AsyncDeviceSetting
{
    public enum ConnectState
    {
       Connected,
       DisConnected,
       Error
    }
    [DataContract]
   public class ResultBase
    {
        [DataMember]
        public bool IsSucess { get; set; }
        [DataMember]
        public string Sn { get; set; }
        [DataMember]
        public int ErrorCode { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
