/*
 * Limits how many times in a row the same item is accepted; inserting any other item clears the
 * count and starts a new streak at one.
 */
using System.Collections.Concurrent;

namespace BrabeZa.Common.Shared.DataStructure {
    public class StreakLimiter<T> {
        private readonly ConcurrentDictionary<T, int> _streakCount = new ConcurrentDictionary<T, int>();
        private readonly int _threshold;

        public StreakLimiter(int threshold) {
            _threshold = threshold;
        }

        public int Threshold => _threshold;

        public bool TryInsert(T item) {
            int count;
            if (_streakCount.TryGetValue(item, out count)) {
                // With threshold 2, inserting A, A, A returns true, true, false; inserting B then
                // clears A and returns true.
                if (count >= _threshold) {
                    return false;
                }
                _streakCount[item] = count + 1;
                return true;
            }

            // Clearing first leaves only the current item stored, so at most one streak is tracked
            // at a time.
            _streakCount.Clear();
            _streakCount[item] = 1;
            return true;
        }

        public void Reset() {
            _streakCount.Clear();
        }
    }
}
