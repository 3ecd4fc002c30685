/*
 * Builds debug text for any sequence or dictionary, writing each element through its own ToString
 * and a null element as "null".
 */
using System.Collections.Generic;
using System.Text;

namespace Melmera
{
    /// <summary>
    /// Debug text of a whole collection: "[a, b, c]", or one element a line with lineBreak.
    /// </summary>
    public static class ListExtensions
    {
        public static string ToStringFull<T>(this IEnumerable<T> list, bool lineBreak = false)
        {
            // A null collection gives the text "null" instead of throwing.
            if (list == null) return "null";

            StringBuilder sb = new StringBuilder("[");
            bool first = true;
            foreach (T item in list)
            {
                // The separator goes before every element but the first, so there is no trailing
                // comma: {1, 2} gives "[1, 2]", and an empty list gives "[]".
                if (!first) sb.Append(lineBreak ? ",\n" : ", ");
                sb.Append(item == null ? "null" : item.ToString());
                first = false;
            }
            return sb.Append("]").ToString();
        }

        public static string ToStringFull<TKey, TValue>(this IDictionary<TKey, TValue> dict, bool lineBreak = false)
        {
            if (dict == null) return "null";

            StringBuilder sb = new StringBuilder("{");
            bool first = true;
            foreach (KeyValuePair<TKey, TValue> pair in dict)
            {
                if (!first) sb.Append(lineBreak ? ",\n" : ", ");
                // A null value prints as "null"; the key is appended as it is.
                sb.Append(pair.Key).Append(": ").Append(pair.Value == null ? "null" : pair.Value.ToString());
                first = false;
            }
            return sb.Append("}").ToString();
        }
    }
}
