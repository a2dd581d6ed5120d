/*
 * Abstract base for IMetrics<T> that leaves distance to subclasses and supplies a default
 * centroid. That centroid is the member of the set whose summed squared distances to all members
 * is smallest, so it works for any T without averaging. GetCentroid depends on the subclass's
 * Calculate and fills a full symmetric distance matrix before choosing.
 */
using System;
using System.Collections.Generic;
using Clasterization;

namespace Clasterization
{
    /// <summary>
    /// Helper class for working with metrics
    /// </summary>
    public abstract class MetricsBase<T> : IMetrics<T>
    {
        #region IMetrics implementation

        public abstract double Calculate(T[] v1, T[] v2);

        public virtual T[] GetCentroid(IList<T[]> data)
        {
            if (data == null)
            {
                throw new ArgumentException("Clasterization.MetricsBase.GetCentroid(): data is null");
            }

            if (data.Count == 0)
            {
                throw new ArgumentException("Clasterization.MetricsBase.GetCentroid(): data is empty");
            }

            //Calculate distances matrix
            double[][] distances = new double[data.Count][];
            // Only the upper triangle (j >= i) is computed and each value is mirrored into row j.
            // A later row may therefore already exist when its turn comes, which is why the row is
            // allocated only when null.
            for (int i = 0; i < data.Count; i++)
            {
                if (distances[i] == null)
                {
                    distances[i] = new double[data.Count];
                }
                for (int j = i; j < data.Count; j++)
                {
                    if (i == j)
                    {
                        distances[i][j] = 0.0;
                        continue;
                    }
                    // Distances are squared, so the selected member minimises the sum of squared
                    // distances.
                    distances[i][j] = Math.Pow(Calculate(data[i], data[j]), 2);
                    if (distances[j] == null)
                    {
                        distances[j] = new double[data.Count];
                    }
                    distances[j][i] = distances[i][j];
                }
            }

            //Select centroid

            double minDistSum = double.PositiveInfinity;
            int minDistSumIndex = -1;
            for (int i = 0; i < data.Count; i++)
            {
                double distSum = 0;
                for (int j = 0; j < data.Count; j++)
                {
                    distSum = distSum + distances[i][j];
                }
                // Only a strictly smaller sum replaces the current best, so on ties the earliest
                // index wins. For example, sums 5, 3, 3 select index 1.
                if (distSum >= minDistSum)
                {
                    continue;
                }
                minDistSum = distSum;
                minDistSumIndex = i;
            }

            // The chosen array is returned directly from data, so the result is always one of the
            // input vectors.
            return data[minDistSumIndex];
        }

        #endregion
    }

}
