/*
 * Settable bag holding two flags and a post-handling callback for unhandled-exception handling,
 * with no logic of its own.
 */
using System;

namespace BrabeZa.Client.Windows.Managers
{
    public class UnhandledExceptionHandlerContext
    {
        public bool ShouldNotLetCrashing { get; set; }
        public bool HandleEngineExceptionsNicely { get; set; }
        public Action PostUnHandledExceptionAction { get; set; }
    }
}
