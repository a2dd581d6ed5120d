/*
 * Binds the generic state machine to ApplicationStatus and Caliburn screens behind
 * IXvStateMachine.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    public class XvStateMachine : WeakStateMachine<ApplicationStatus, IScreen>, IXvStateMachine
    {
    }
}
