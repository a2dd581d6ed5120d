/*
 * Orders cluster rows of a list view by one of four columns. The name column uses an ordinal
 * string comparison, and the other columns use each row's precomputed order numbers. Descending
 * reverses the result, but order numbers above 500000, which encode anomalous results, are negated
 * first so those rows stay at the bottom in both directions.
 */
namespace BrabeZa
{
    public class ClusterListViewItemComparer : System.Collections.IComparer // Отсортировать ListView по указанной колонке
    {
        public int ColumnIndex { get; set; }

        public bool Descending { get; set; }

        public ClusterListViewItemComparer()
        {
            // Column 1 (latency) is the default, and any index other than 0, 2 or 3 also sorts by
            // latency.
            ColumnIndex = 1;
            Descending = false;
        }

        int System.Collections.IComparer.Compare(object item1, object item2) // IComparer.Compare
        {
            var listViewItem1 = (ClusterListViewItem)item1;
            var listViewItem2 = (ClusterListViewItem)item2;

            if (ColumnIndex == 0)
                return CompareStringValues(listViewItem1.Cluster.name, listViewItem2.Cluster.name);
            if (ColumnIndex == 2)
                return CompareDoubleValues(listViewItem1.DownloadOrderNo, listViewItem2.DownloadOrderNo);
            if (ColumnIndex == 3)
                return CompareDoubleValues(listViewItem1.SpeedIndexOrderNo, listViewItem2.SpeedIndexOrderNo);

            return CompareIntValues(listViewItem1.LatencyOrderNo, listViewItem2.LatencyOrderNo);
        }

        private int CompareStringValues(string value1, string value2)
        {
            // Ordinal compares raw character codes, so culture rules do not affect the order.
            int result = string.Compare(value1, value2, System.StringComparison.Ordinal);
            if (Descending)
                result *= -1;
            return result;
        }

        private int CompareIntValues(int value1, int value2)
        {
            // Example: when Descending, 500002 becomes -500002, the smallest value, so after the
            // result is reversed that row sorts last.
            if (Descending && value1 > 500000)
                value1 *= -1;
            if (Descending && value2 > 500000)
                value2 *= -1;

            var result = value1 < value2 ? -1 : value1 > value2 ? 1 : 0;
            if (Descending)
                result *= -1;

            return result;
        }

        private int CompareDoubleValues(double value1, double value2)
        {
            if (Descending && value1 > 500000)
                value1 *= -1;
            if (Descending && value2 > 500000)
                value2 *= -1;

            var result = value1 < value2 ? -1 : value1 > value2 ? 1 : 0;
            if (Descending)
                result *= -1;

            return result;
        }
    }
}
