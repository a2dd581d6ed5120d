using System;
using System.Collections.Generic;

namespace BrabeZa.Utils
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// A tree as one sequence, depth first: each node, then the nodes below it. A node whose
        /// children are null has none.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> childrenSelector)
        {
            foreach (var node in source)
            {
                yield return node;

                var children = childrenSelector(node);
                if (children == null)
                {
                    continue;
                }

                foreach (var child in children.Flatten(childrenSelector))
                {
                    yield return child;
                }
            }
        }
    }
}
