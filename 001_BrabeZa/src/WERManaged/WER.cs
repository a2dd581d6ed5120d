/*
 * Files a Windows Error Reporting report for the exception currently being handled. It asks the
 * CLR for that exception's bucket parameters and creates a report from them plus the caller's
 * message. It then attaches a dump of this process and queues the report for submission. The
 * report handle lives in a field that CreateReport sets and AddMemoryDump and Submit use, so these
 * steps must run in that order, which SendReport does.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WERManaged
{
    public class WER
    {
        /// <summary>
        /// COM class of the CLR runtime host created in GetWatsonBucket.
        /// </summary>
        private readonly Guid _clsIdClrRuntimeHost = new Guid("90F1A06E-7712-4762-86B5-7A5EBA6BDB02");
        /// <summary>
        /// Interface ID passed by reference to GetCLRManager to request the error reporting
        /// manager.
        /// </summary>
        private Guid _iClrErrorReportingManager = new Guid("980D2F1A-BF79-4c08-812A-BB9778928F78");
        private IntPtr _reportHandle = IntPtr.Zero;

        /// <summary>
        /// Returns false at the first failing step and skips the rest; returns true only when the
        /// report ends up queued.
        /// </summary>
        public bool SendReport(WER_REPORT_TYPE reportType, WER_DUMP_TYPE dumpType, string eventType, string exceptionMessage)
        {
            if (!CreateReport(reportType, eventType, exceptionMessage))
                return false;
            if (!AddMemoryDump(dumpType))
                return false;
            
            return Submit();
        }

        /// <summary>
        /// The native calls return HRESULTs, where a negative value means failure and zero or a
        /// positive value means success.
        /// </summary>
        private static bool Failed(int result)
        {
            return result < 0;
        }

        private WatsonBucket GetWatsonBucket()
        {
            var bucket = new WatsonBucket();
            // Any step that yields null leaves the bucket at its default values, and the report is
            // then created with those.
            var runtimeHost = Activator.CreateInstance(Type.GetTypeFromCLSID(_clsIdClrRuntimeHost)) as IClrRuntimeHost;
            if (runtimeHost != null)
            {
                IClrControl mgrCtl = runtimeHost.GetCLRControl();

                if (mgrCtl == null)
                {
                    return bucket;
                }
            
                var errorMgr = mgrCtl.GetCLRManager(ref _iClrErrorReportingManager) as IClrErrorReportingManager;
                if (errorMgr == null)
                {
                    return bucket;
                }
                // Fills the bucket with the parameters the CLR computes for the current exception.
                errorMgr.GetBucketParametersForCurrentException(out bucket);
            }

            return bucket;
        }

        private bool CreateReport(WER_REPORT_TYPE reportType, string eventType, string exceptionMessage)
        {
            // Messages over 255 characters are refused before any native call, so no report handle
            // is created for them.
            if (exceptionMessage.Length > 255)
                return false;

            WatsonBucket b = GetWatsonBucket();
            if (Failed(WERApi.WerReportCreate(eventType, 
                                              reportType, 
                                              IntPtr.Zero, 
                                              ref _reportHandle)))
            {
                return false;
            }
            
            // Parameters 0 to 8 copy the bucket fields in order; parameter 9 carries the caller's
            // message.
            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 0, "AppName", 
                                                    b.param0)))
            {
                return false;
            }

            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 1, "AppVer", 
                                                    b.param1)))
            {
                return false;                                                    
            }

            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 2, "AppStamp", 
                                                    b.param2)))
            {
                return false;
            }
            
            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 3, "AsmAndModName", 
                                                    b.param3)))
            {
                return false;
            }

            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 4, "AsmVer", 
                                                    b.param4)))
            {
                return false;
            }

            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 5, "ModStamp", 
                                                    b.param5)))
            {
                return false;
            }

            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 6, "MethodDef", 
                                                    b.param6)))
            {
                return false;
            }

            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 7, "Offset", 
                                                    b.param7)))
            {
                return false;
            }

            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 8, "ExceptionType", 
                                                    b.param8)))
            {
                return false;
            }

            // The 255 character limit also applies per parameter
            if (Failed(WERApi.WerReportSetParameter(_reportHandle, 9, "ExceptionMessage", 
                                                    exceptionMessage)))
            {
                return false;
            }

            return true;
        }

        private bool AddMemoryDump(WER_DUMP_TYPE dumpType)
        {
            // The dump is taken of this running process itself.
            IntPtr currentProcess = Process.GetCurrentProcess().Handle;

            if (Failed(WERApi.WerReportAddDump(_reportHandle, 
                                               currentProcess, 
                                               IntPtr.Zero, 
                                               dumpType, 
                                               IntPtr.Zero, 
                                               IntPtr.Zero, 
                                               0)))
            {
                return false;
            }

            return true;
        }

        private bool Submit()
        {
            WER_SUBMIT_RESULT result;
            // The returned HRESULT is not checked; success is judged only by the submit result.
            WERApi.WerReportSubmit(_reportHandle, 
                                   WER_CONSENT.WerConsentNotAsked, 
                                   (int)WER_SUBMIT_FLAGS.WER_SUBMIT_QUEUE, 
                                   out result);

            // Submitted with consent not asked and the queue flag, so only a queued result counts
            // as success.
            return result == WER_SUBMIT_RESULT.WerReportQueued;
        }
    }
}
