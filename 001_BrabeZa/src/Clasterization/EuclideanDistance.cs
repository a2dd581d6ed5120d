/*
 * Computes the straight-line distance between two equal-length double vectors, and the centroid of
 * a set of vectors as their component-wise arithmetic mean. This replaces the base class's
 * centroid, which picks the most central existing member. Both methods throw ArgumentException on
 * empty input, and Calculate also throws when the lengths differ.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Clasterization
{
    /// <summary>
    /// Euclidean distance metrics
    /// </summary>
    public class EuclideanDistance : MetricsBase<double>
    {
        /// <summary>
        /// Calculates distance between two vectors
        /// </summary>
        /// <param name="v1">First vector</param>
        /// <param name="v2">Second vector</param>
        /// <returns>Distance between two vectors</returns>
        public override double Calculate(double[] v1, double[] v2)
        {
            if (v1.Length != v2.Length)
            {
                throw new ArgumentException("Clasterization.MetricsLinearDistance.Calculate(): vectors dimensions are not same");
            }

            if (v1.Length == 0 || v2.Length == 0)
            {
                throw new ArgumentException("Clasterization.MetricsLinearDistance.Calculate(): vector dimension can't be 0");
            }

            // Sums the squared component differences before taking the root. For example, (1,2)
            // against (4,6) gives 9+16=25, so the distance is 5.
            double dist = v1.Select((t, i) => (t - v2[i]) * (t - v2[i])).Sum();
            return Math.Sqrt(dist);
        }

        /// <summary>
        /// Calculates centroid of a set n-dimension vectors
        /// </summary>
        /// <param name="data"></param>
        /// <returns>Centroid</returns>
        public override double[] GetCentroid(IList<double[]> data)
        {
            if (data.Count == 0)
            {
                throw new ArgumentException("Clasterization.MetricsLinearDistance.GetCentroid(): data is empty");
            }
            // The dimension is taken from the first vector. Every vector is summed into this array
            // and each sum is then divided by the count, so (0,0) and (2,4) give (1,2).
            double[] result = new double[data.First().Length];

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = 0.0;
            }

            foreach (var t in data)
            {
                for (int i = 0; i < t.Length; i++)
                {
                    result[i] += t[i];
                }
            }

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = result[i] / data.Count;
            }
            return result;
        }
    }
}
