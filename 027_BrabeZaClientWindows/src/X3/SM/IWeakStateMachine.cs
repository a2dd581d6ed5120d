/*
 * Minimal read-only view of a state machine that exposes only its current state.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.SM
{
    public interface IWeakStateMachine<TStatus, out TStatusParam>
    {
        IState<TStatus, TStatusParam> CurrentState { get; }
    }
}
