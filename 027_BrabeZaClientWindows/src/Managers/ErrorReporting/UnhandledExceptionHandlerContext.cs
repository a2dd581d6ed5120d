/*
 * Settings that the unhandled exception handler reads to decide on crash prevention, gentle
 * engine-error handling and a follow-up action.
 */
using System;

namespace BrabeZa.Client.Windows.Managers.ErrorReporting
{
    public class UnhandledExceptionHandlerContext
    {
        public bool ShouldNotLetCrashing { get; set; }

        public bool HandleEngineExceptionsNicely { get; set; }

        public Action PostUnHandledExceptionAction { get; set; }
    }
}
