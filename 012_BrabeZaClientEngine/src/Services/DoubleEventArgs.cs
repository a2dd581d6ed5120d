/*
 * Event arguments carrying a single double, assigned once by the constructor.
 */
using System;

namespace BrabeZa.Client.Engine.Services
{
    public class DoubleEventArgs : EventArgs
    {
        public DoubleEventArgs(double value)
        {
            Value = value;
        }
        public double Value { get; private set; }
    }
}
