using System.Collections.Generic;

namespace Clasterization
{
    /// <summary>
    /// Represents results of clusterization
    /// </summary>
    /// <typeparam name="T">Type of data items</typeparam>
    public class ClusterizationResult<T>
    {
        /// <summary>
        /// Ordered array of centroids
        /// </summary>
        public IList<T[]> Centroids { get; set; }

        /// <summary>
        /// Gets or sets result clusterization
        /// </summary>
        /// <value>Clusterization</value>
        public IDictionary<T[], IList<DataItem<T>>> Clusterization { get; set; }

        /// <summary>
        /// Gets or sets clusterization cost
        /// </summary>
        /// <value>Cost of clusterization</value>
        public double Cost { get; set; }
    }

    /// <summary>
    /// Holds vector of input double values and corresponding vector of output double values
    /// </summary>
    public class DataItem<T>
    {
        /// <summary>
        /// Input is set only in the constructor, while Output can also be replaced through its
        /// setter.
        /// </summary>
        private T[] _input;
        private T[] _output;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataItem{T}"/> class.
        /// </summary>
        public DataItem(T[] input, T[] output)
        {
            // The arrays are kept as given, not copied, so changes made through the caller's
            // references show up here.
            _input = input;
            _output = output;
        }

        /// <summary>
        /// Gets input vector
        /// </summary>
        public T[] Input
        {
            get
            {
                return _input;
            }
        }

        /// <summary>
        /// Gets output vector; Can be set by clusterization class after clusterization
        /// </summary>
        public T[] Output
        {
            get
            {
                return _output;
            }
            set
            {
                // Replaces the whole array reference, with no check of its length against Input.
                _output = value;
            }
        }
    }
}
