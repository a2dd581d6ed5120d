using System;
using System.Collections.Generic;
using Clasterization;
using System.Linq;

namespace BrabeZa
{
    /// <summary>
    /// K-Mean clusterization algorithm class
    /// </summary>
    public class KMeanClusterization : IClusterization<double>
    {
        /// <summary>
        /// Maximum count of iterations
        /// </summary>
        private const int MaxIterations = 100;

        /// <summary>
        /// Metrics used by algorithm
        /// </summary>
        private readonly IMetrics<double> _metrics;

        /// <summary>
        /// Makes new instance of IClusterization interface which is K-Mean clusterization
        /// </summary>
        /// <param name="metrics">Metrics used for estimating distances</param>
        public KMeanClusterization(IMetrics<double> metrics)
        {
            // Two clusters unless changed through ClusterCount or the overload that takes a count.
            ClusterCount = 2;
            _metrics = metrics;
        }


        #region IClusterization Members
        /// <summary>
        /// Gets or sets total count of clusters to make up
        /// </summary>
        /// <value>Total count of clusters to make up</value>
        public int ClusterCount { get; set; }

        /// <summary>
        /// Makes clusterization
        /// </summary>
        /// <param name="data">Data to clusterize</param>
        /// <returns>Clusterization result</returns>
        public ClusterizationResult<double> MakeClusterization(IList<DataItem<double>> data)
        {
            // Keys are array references because arrays compare by reference. Centroids with equal
            // values stay separate keys, and lookups need the same instance.
            Dictionary<double[], IList<DataItem<double>>> clusterization = new Dictionary<double[], IList<DataItem<double>>>();

            //Определим количество факторов
            int inputDemenstion = data.First().Input.Length;

            // data.First() above throws InvalidOperationException on an empty list. A new Random
            // per call means starting and reseeded centroids differ between runs.
            Random r = new Random();
            //Определим для каждого фактора минимальное и максимальное значение
            double[] minInput = new double[inputDemenstion];
            double[] maxInput = new double[inputDemenstion];
            // Bounds are taken per dimension over all items. Every Input must be at least as long
            // as the first one.
            for (int i = 0; i < inputDemenstion; i++)
            {
                minInput[i] = data.Select(d => d.Input[i]).Min();
                maxInput[i] = data.Select(d => d.Input[i]).Max();
            }

            //Создадим и инициализируем «случайные» значения «центора тяжести»
            for (int j = 0; j < ClusterCount; j++)
            {
                double[] cluster = new double[inputDemenstion];
                for (int a = 0; a < inputDemenstion; a++)
                {
                    // Picks a uniform point inside the bounding box. With min 2, max 6 and
                    // NextDouble 0.25 the coordinate is 2 + 0.25 * 4 = 3.
                    cluster[a] = minInput[a] + r.NextDouble() * Math.Abs(maxInput[a] - minInput[a]);
                }
                //Создаём отдельную выборку данных, которая должна относиться к одному кластеру
                clusterization.Add(cluster, new List<DataItem<double>>());
            }

            //Начальное значение меры качества разбиения
            double clusterizationCost = double.MaxValue;
            // The cost starts at double.MaxValue, so the first pass practically always counts as
            // an improvement.
            int iterationsCount = 0;

            // Ends when the cost stops falling or after MaxIterations passes.
            while (true)
            {

                //Сравниваем каждый вектор входных данных со всеми «центрами тяжести» и добавляем его в отдельную выборку первого ближайшего произвольного центра тяжести, по данной метрике.
                foreach (DataItem<double> item in data)
                {
                    var cluster = clusterization.Keys.Select(v => new { Dist = _metrics.Calculate(v, item.Input), Cluster = v }).ToArray();
                    // With ClusterCount zero or less there are no centroids, and Min over the
                    // empty set throws.
                    double minDist = cluster.Select(c => c.Dist).Min();
                    // Distances within Common.Epsilon of the minimum count as ties, and the first
                    // tied centroid in Keys order takes the item.
                    var closeCentroid = cluster.Where(c => Common.IsEquals(c.Dist, minDist)).Select(c => c.Cluster);
                    clusterization[closeCentroid.First()].Add(item);
                }

                // Теперь для каждой выборки, переопределим координаты «центров тяжести», сместив их к центру выборки, то-есть будем использовать проекционный подход к вычислению меры качества.
                double centroidsCostSum = 0.0;
                List<double[]> centroids = new List<double[]>();
                foreach (var cluster in clusterization.Keys)
                {
                    double[] clusterCentroid = new double[cluster.Length];
                    var clusterItems = clusterization[cluster];

                    //Определим центр тяжести
                    if (clusterItems.Count > 0)
                    {
                        clusterCentroid = _metrics.GetCentroid(clusterItems.Select(x => x.Input).ToArray());

                        // Cost is the sum of squared distances from each item to the centroid it
                        // was assigned to in this pass, not to the newly computed one. Empty
                        // clusters add nothing.
                        centroidsCostSum = centroidsCostSum + clusterItems.Select(d => Math.Pow(_metrics.Calculate(cluster, d.Input), 2)).Sum();
                    }
                    else//Если в кластере нет объектов, то определяем новый (случайный центр)
                    {
                        // An empty cluster gets a new random point, so the cluster count stays
                        // fixed.
                        for (int a = 0; a < inputDemenstion; a++)
                        {
                            clusterCentroid[a] = minInput[a] + r.NextDouble() * Math.Abs(maxInput[a] - minInput[a]);
                        }
                    }

                    centroids.Add(clusterCentroid);
                }

                //Если мера качества разбиения не уменьшилась, то процесс завершается
                if (clusterizationCost <= centroidsCostSum)
                {
                    // On either break the dictionary holds this pass's assignments, while Cost
                    // keeps the previous pass's value.
                    break;
                }

                iterationsCount++;
                if (iterationsCount == MaxIterations)
                {
                    break;
                }

                clusterizationCost = centroidsCostSum;
                //Если же при смещении центов качество улучшается, то такое смещение запоминается, после чего снова переходим к пункту2 
                clusterization.Clear();
                // Keys are rebuilt from the new centroids with empty lists, so every item is
                // assigned again on the next pass.
                foreach (var centroid in centroids)
                {
                    clusterization.Add(centroid, new List<DataItem<double>>());
                }    
            }//Как только смещения прекратятся, алгоритм завершает работу и будет определён финальный набор кластеров


            return new ClusterizationResult<double>()
            {
                Centroids = new List<double[]>(clusterization.Keys),
                Clusterization = clusterization,
                Cost = clusterizationCost
            };
        }

        /// <summary>
        /// Makes new clusterization by clustersCount clusters
        /// </summary>
        /// <param name="clustersCount">New count of clusters</param>
        /// <param name="data">Data to clusterize</param>
        /// <returns>Clusterization result</returns>
        public ClusterizationResult<double> MakeClusterization(int clustersCount, IList<DataItem<double>> data)
        {
            // The new count stays on the instance for later calls.
            ClusterCount = clustersCount;
            return MakeClusterization(data);
        }
        #endregion
    }
}
