namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// An action a view model hands to its view to run.
    /// </summary>
    public interface IViewCommand
    {
        void Execute();
    }

    /// <summary>
    /// An action a view model hands to its view to run with a parameter.
    /// </summary>
    public interface IViewCommand<T>
    {
        void Execute(T parameter);
    }
}
