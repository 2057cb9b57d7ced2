/*
 * Swaps the items at two positions of an IList after a bounds and equality check.
 */
using System.Collections.Generic;

namespace Common.Licensing.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// This swaps rather than moves: for [a, b, c], ChangeIndex(0, 2) gives [c, b, a]. If the
        /// check fails, it returns false and leaves the list untouched.
        /// </summary>
        public static bool ChangeIndex<T>(this IList<T> list, int oldIndex, int newIndex)
        {
            if (!list.IsCanCangePosition(oldIndex, newIndex))
            {
                return false;
            }

            var replacedValue = list[newIndex];
            list[newIndex] = list[oldIndex];
            list[oldIndex] = replacedValue;
            return true;
        }

        /// <summary>
        /// Returns false for a null or empty list, a negative or out-of-range index, or equal
        /// indexes.
        /// </summary>
        public static bool IsCanCangePosition<T>(this IList<T> list, int oldIndex, int newIndex)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }

            if (oldIndex < 0 || newIndex < 0)
            {
                return false;
            }

            if (oldIndex == newIndex)
            {
                return false;
            }

            var maxIndex = list.Count - 1;
            return !(oldIndex > maxIndex || newIndex > maxIndex);
        }
    }
}
