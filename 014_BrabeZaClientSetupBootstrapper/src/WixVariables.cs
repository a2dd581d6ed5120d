/*
 * Wraps the engine's typed variable collection behind IWixVariables, so callers read and write
 * bundle variables by name without holding the Engine. Every get, set and Contains call passes
 * straight to the engine collection.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper
{
    public interface IWixVariables<T>
    {
        T this[string name] { get; set; }

        bool Contains(string name);
    }

    /// <summary>
    /// Bundle variables of one kind; values live in the engine.
    /// </summary>
    public class WixVariables<T> : IWixVariables<T>
    {
        private readonly Engine.Variables<T> _variables;

        public WixVariables(Engine.Variables<T> variables)
        {
            _variables = variables;
        }

        public T this[string name]
        {
            get => _variables[name];
            set => _variables[name] = value;
        }

        public bool Contains(string name)
        {
            return _variables.Contains(name);
        }
    }
}
