/*
 * Reads a device's firmware details through the library's version manager and hands them to the
 * caller as one GetFirmwareVersionResult. The success callback copies each field from the library
 * result, including its serial number as RealSN. The failure callback keeps only the error code
 * and fills every firmware string with an empty value, so on failure none of those fields is null.
 */
using Novc.Platform.DAL.Player.Access.Version;
using System;

namespace AsyncDeviceSetting
{
    public class AsyncDeviceVersionmanager
    {
        public static void getFirmwareVersion(string sn, Action<GetFirmwareVersionResult> GetVersionHandle)
        {
            // A new manager is made per call, so no state is kept between requests here.
            VersionManager vmrg = new VersionManager();
            vmrg.GetFirmwareVersion(sn, (result) =>
                {
                    if (GetVersionHandle != null)
                    {
                        // IsSucess is set to true here regardless of ErrorCode, which is passed
                        // through.
                        GetVersionHandle(new GetFirmwareVersionResult()
                        {
                            IsSucess = true,
                            ErrorCode = result.ErrorCode,
                            AliasName = result.t.AliasName,
                            FpgaVersion = result.t.FpgaVersion,
                            Mac = result.t.Mac,
                            ProductName = result.t.ProductName,
                            RegisterAddress = result.t.RegisterAddress,
                            SystemVersion = result.t.SystemVersion,
                            TerminalMainVersion = result.t.TerminalMainVersion,
                            RealSN = result.t.SN
                        });
                    }
                },
                (result) =>
                {
                    if (GetVersionHandle != null)
                    {
                        // Description and Sn are not set on failure, so they stay null.
                        GetVersionHandle(new GetFirmwareVersionResult()
                        {
                            IsSucess = false,
                            ErrorCode = result.ErrorCode,
                            AliasName = "",
                            FpgaVersion = "",
                            Mac = "",
                            ProductName = "",
                            RegisterAddress = "",
                            SystemVersion = "",
                            TerminalMainVersion = "",
                            RealSN = string.Empty
                        });
                    }
                });
        }
    }
    public class GetFirmwareVersionResult : ResultBase
    {
        public string AliasName { get; set; }
        public string FpgaVersion { get; set; }
        public string Mac { get; set; }
        /// <summary>
        /// Serial number reported in the library result, kept apart from the sn passed in.
        /// </summary>
        public string RealSN { get; set; }
        public string ProductName { get; set; }
        public string RegisterAddress { get; set; }
        public string SystemVersion { get; set; }
        public string TerminalMainVersion { get; set; }
    }
}
