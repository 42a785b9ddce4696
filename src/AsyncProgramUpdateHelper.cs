/*
 * Four static helpers forward a start or end request for a scan board program update to the
 * library and report the outcome to the caller as a ResultBase. Each builds its own
 * ScanBoardProgramUpdate, and its two callbacks differ only in IsSucess. Sn, ErrorCode and
 * Description are copied from the library result in both callbacks. LockedTPlayerBusiness makes
 * the same call as StartScanBoardProgramUpdate, and UnLockedTPlayerBusiness the same call as
 * EndScanBoardProgramUpdate, so each pair gives identical results.
 */
using Novc.Platform.DAL.Player.Access.NovaLCT.HardWareProgramUpdate;
using System;

namespace AsyncDeviceSetting
{
    public class AsyncProgramUpdateHelper
    {
        /// <summary>
        /// Starts the update for sn; a null ResultHandle is allowed and only skips the report.
        /// </summary>
        public static void StartScanBoardProgramUpdate(string sn, Action<ResultBase> ResultHandle)
        {
            // A new library object is made per call, so concurrent requests share no instance
            // here.
            ScanBoardProgramUpdate scanupdate = new ScanBoardProgramUpdate();
            scanupdate.StartScanBoardProgramUpdate(sn, (result) =>
                {
                    if (ResultHandle != null)
                    {
                        // On the success path IsSucess is true and ErrorCode is passed through as
                        // reported.
                        ResultHandle(new ResultBase()
                        {
                            Sn = result.Sn,
                            IsSucess = true,
                            ErrorCode = result.ErrorCode,
                            Description = result.Description
                        });
                    }
                },
                (result) =>
                {
                    if (ResultHandle != null)
                    {
                        // The failure path sets the same fields with IsSucess false, so callers
                        // tell the paths apart by that flag alone.
                        ResultHandle(new ResultBase()
                        {
                            Sn = result.Sn,
                            IsSucess = false,
                            ErrorCode = result.ErrorCode,
                            Description = result.Description
                        });
                    }
                });
        }
        /// <summary>
        /// Ends the update for sn, with the same null handling and result mapping as the start
        /// call.
        /// </summary>
        public static void EndScanBoardProgramUpdate(string sn, Action<ResultBase> ResultHandle)
        {
            ScanBoardProgramUpdate scanupdate = new ScanBoardProgramUpdate();
            scanupdate.EndScanBoardProgramUpdate(sn, (result) =>
                {
                    if (ResultHandle != null)
                    {
                        ResultHandle(new ResultBase()
                        {
                            Sn = result.Sn,
                            IsSucess = true,
                            ErrorCode = result.ErrorCode,
                            Description = result.Description
                        });
                    }
                },
                (result) =>
                {
                    if (ResultHandle != null)
                    {
                        // On failure IsSucess is false; the other fields come from the library
                        // result as on success.
                        ResultHandle(new ResultBase()
                        {
                            Sn = result.Sn,
                            IsSucess = false,
                            ErrorCode = result.ErrorCode,
                            Description = result.Description
                        });
                    }
                });
        }
        /// <summary>
        /// Calls StartScanBoardProgramUpdate on a fresh instance, so its results follow
        /// StartScanBoardProgramUpdate above.
        /// </summary>
        public static void LockedTPlayerBusiness(string sn, Action<ResultBase> ResultHandle)
        {
            ScanBoardProgramUpdate scanupdate = new ScanBoardProgramUpdate();
            scanupdate.StartScanBoardProgramUpdate(sn, (result) =>
                {
                    if (ResultHandle != null)
                    {
                        ResultHandle(new ResultBase()
                        {
                            Sn = result.Sn,
                            IsSucess = true,
                            ErrorCode = result.ErrorCode,
                            Description = result.Description
                        });
                    }
                },
                (result) =>
                {
                    if (ResultHandle != null)
                    {
                        ResultHandle(new ResultBase()
                        {
                            Sn = result.Sn,
                            IsSucess = false,
                            ErrorCode = result.ErrorCode,
                            Description = result.Description
                        });
                    }
                });
        }
        /// <summary>
        /// Makes the library's end call, the same as EndScanBoardProgramUpdate above, with the same
        /// result mapping.
        /// </summary>
        public static void UnLockedTPlayerBusiness(string sn, Action<ResultBase> ResultHandle)
        {
            ScanBoardProgramUpdate scanupdate = new ScanBoardProgramUpdate();
            scanupdate.EndScanBoardProgramUpdate(sn, (result) =>
                {
                    if (ResultHandle != null)
                    {
                        // IsSucess is true on the success callback, whatever ErrorCode holds.
                        ResultHandle(new ResultBase()
                        {
                            Sn = result.Sn,
                            IsSucess = true,
                            ErrorCode = result.ErrorCode,
                            Description = result.Description
                        });
                    }
                },
                (result) =>
                {
                    if (ResultHandle != null)
                    {
                        // IsSucess is false; Sn, ErrorCode and Description still come from the
                        // library.
                        ResultHandle(new ResultBase()
                        {
                            Sn = result.Sn,
                            IsSucess = false,
                            ErrorCode = result.ErrorCode,
                            Description = result.Description
                        });
                    }
                });
        }
    }
}
