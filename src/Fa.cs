/*
 * Prepares text for the Persian language setting. faConvert returns the input unchanged unless
 * LANGUAGE is Persian, and otherwise passes each line to ConvertLine. ConvertLine first swaps
 * ASCII digits outside bracket tags. Then, if the line holds any charStorage letter, it picks each
 * letter's joined form from its neighbours and merges lam-alef pairs using lamAlef. Finally it
 * reverses the line and restores runs that IsLeftToRight marks. The nested System.Collections.Fa
 * forwards to the same table and method.
 */
using System.Collections.Generic;
using System.Text;

// Persian text shaper: the text renderer draws left to right without joining letters, so Persian
// text is turned into presentation forms, Persian digits, and visual (reversed) order.
public static class Fa
{
    // Letter -> { isolated, final, initial, medial }. Letters with two forms do not join the next letter.
    public static Dictionary<int, int[]> charStorage = new Dictionary<int, int[]>
    {
        { 0x0621, new int[] { 0xFE80 } },
        { 0x0622, new int[] { 0xFE81, 0xFE82 } },
        { 0x0623, new int[] { 0xFE83, 0xFE84 } },
        { 0x0624, new int[] { 0xFE85, 0xFE86 } },
        { 0x0625, new int[] { 0xFE87, 0xFE88 } },
        { 0x0626, new int[] { 0xFE89, 0xFE8A, 0xFE8B, 0xFE8C } },
        { 0x0627, new int[] { 0xFE8D, 0xFE8E } },
        { 0x0628, new int[] { 0xFE8F, 0xFE90, 0xFE91, 0xFE92 } },
        { 0x0629, new int[] { 0xFE93, 0xFE94 } },
        { 0x062A, new int[] { 0xFE95, 0xFE96, 0xFE97, 0xFE98 } },
        { 0x062B, new int[] { 0xFE99, 0xFE9A, 0xFE9B, 0xFE9C } },
        { 0x062C, new int[] { 0xFE9D, 0xFE9E, 0xFE9F, 0xFEA0 } },
        { 0x062D, new int[] { 0xFEA1, 0xFEA2, 0xFEA3, 0xFEA4 } },
        { 0x062E, new int[] { 0xFEA5, 0xFEA6, 0xFEA7, 0xFEA8 } },
        { 0x062F, new int[] { 0xFEA9, 0xFEAA } },
        { 0x0630, new int[] { 0xFEAB, 0xFEAC } },
        { 0x0631, new int[] { 0xFEAD, 0xFEAE } },
        { 0x0632, new int[] { 0xFEAF, 0xFEB0 } },
        { 0x0633, new int[] { 0xFEB1, 0xFEB2, 0xFEB3, 0xFEB4 } },
        { 0x0634, new int[] { 0xFEB5, 0xFEB6, 0xFEB7, 0xFEB8 } },
        { 0x0635, new int[] { 0xFEB9, 0xFEBA, 0xFEBB, 0xFEBC } },
        { 0x0636, new int[] { 0xFEBD, 0xFEBE, 0xFEBF, 0xFEC0 } },
        { 0x0637, new int[] { 0xFEC1, 0xFEC2, 0xFEC3, 0xFEC4 } },
        { 0x0638, new int[] { 0xFEC5, 0xFEC6, 0xFEC7, 0xFEC8 } },
        { 0x0639, new int[] { 0xFEC9, 0xFECA, 0xFECB, 0xFECC } },
        { 0x063A, new int[] { 0xFECD, 0xFECE, 0xFECF, 0xFED0 } },
        { 0x0641, new int[] { 0xFED1, 0xFED2, 0xFED3, 0xFED4 } },
        { 0x0642, new int[] { 0xFED5, 0xFED6, 0xFED7, 0xFED8 } },
        { 0x0643, new int[] { 0xFED9, 0xFEDA, 0xFEDB, 0xFEDC } },
        { 0x0644, new int[] { 0xFEDD, 0xFEDE, 0xFEDF, 0xFEE0 } },
        { 0x0645, new int[] { 0xFEE1, 0xFEE2, 0xFEE3, 0xFEE4 } },
        { 0x0646, new int[] { 0xFEE5, 0xFEE6, 0xFEE7, 0xFEE8 } },
        { 0x0647, new int[] { 0xFEE9, 0xFEEA, 0xFEEB, 0xFEEC } },
        { 0x0648, new int[] { 0xFEED, 0xFEEE } },
        { 0x0649, new int[] { 0xFEEF, 0xFEF0 } },
        { 0x064A, new int[] { 0xFEF1, 0xFEF2, 0xFEF3, 0xFEF4 } },
        { 0x067E, new int[] { 0xFB56, 0xFB57, 0xFB58, 0xFB59 } },
        { 0x0686, new int[] { 0xFB7A, 0xFB7B, 0xFB7C, 0xFB7D } },
        { 0x0698, new int[] { 0xFB8A, 0xFB8B } },
        { 0x06A9, new int[] { 0xFB8E, 0xFB8F, 0xFB90, 0xFB91 } },
        { 0x06AF, new int[] { 0xFB92, 0xFB93, 0xFB94, 0xFB95 } },
        { 0x06CC, new int[] { 0xFBFC, 0xFBFD, 0xFBFE, 0xFBFF } },
    };

    // Lam followed by an alef form -> { isolated, final } ligature.
    static Dictionary<int, int[]> lamAlef = new Dictionary<int, int[]>
    {
        { 0x0622, new int[] { 0xFEF5, 0xFEF6 } },
        { 0x0623, new int[] { 0xFEF7, 0xFEF8 } },
        { 0x0625, new int[] { 0xFEF9, 0xFEFA } },
        { 0x0627, new int[] { 0xFEFB, 0xFEFC } },
    };

    public static string faConvert(this string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        // Any other language, null or empty text is returned as it is.
        if (Constants.LANGUAGE != Constants.LANGUAGES.Persian) return text;

        // Each line is converted on its own, so reversing never moves text across a line break.
        string[] lines = text.Split('\n');
        for (int i = 0; i < lines.Length; i++) lines[i] = ConvertLine(lines[i]);
        return string.Join("\n", lines);
    }

    static string ConvertLine(string line)
    {
        bool persian = false;
        StringBuilder sb = new StringBuilder(line.Length);
        int tag = 0;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            // The depth counter allows nesting. A closing bracket at depth 0 is ignored, so the
            // count never goes negative.
            if (c == '[' || c == '{') tag++;
            else if ((c == ']' || c == '}') && tag > 0) tag--;
            // Digits inside colour tags and format items stay as they are.
            if (tag == 0 && c >= '0' && c <= '9') c = (char)(0x06F0 + c - '0');
            if (charStorage.ContainsKey(c)) persian = true;
            sb.Append(c);
        }
        // A line with no table letter keeps its order and gets only the digit swap.
        if (!persian) return sb.ToString();

        string s = sb.ToString();
        List<char> shaped = new List<char>(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            int[] forms;
            if (!charStorage.TryGetValue(c, out forms))
            {
                shaped.Add(c);
                continue;
            }
            // Only a previous letter with four forms joins forward, so a two-form letter before
            // this one leaves it unjoined.
            bool joinPrev = i > 0 && charStorage.ContainsKey(s[i - 1]) && charStorage[s[i - 1]].Length == 4;
            if (c == 0x0644 && i + 1 < s.Length && lamAlef.ContainsKey(s[i + 1]))
            {
                // The pair becomes one ligature: form 1 when joined to the previous letter, else
                // form 0. The loop then skips the alef.
                shaped.Add((char)lamAlef[s[i + 1]][joinPrev ? 1 : 0]);
                i++;
                continue;
            }
            // This letter joins the next one only if it has four forms and the next letter has
            // more than one form.
            bool joinNext = forms.Length == 4 && i + 1 < s.Length && charStorage.ContainsKey(s[i + 1]) && charStorage[s[i + 1]].Length > 1;
            // Three four-form letters in a row get forms 2, 3 and 1, that is initial, medial and
            // final.
            int form = joinPrev ? (joinNext ? 3 : 1) : (joinNext ? 2 : 0);
            // A letter with fewer forms falls back to its last form. A single-form letter after a
            // joining letter asks for form 1 and gets 0.
            if (form >= forms.Length) form = forms.Length - 1;
            shaped.Add((char)forms[form]);
        }

        // Visual order: reverse the line, then put runs of left-to-right text back in order.
        shaped.Reverse();
        int start = -1;
        // The extra pass at i equal to Count closes a run that reaches the end of the line.
        for (int i = 0; i <= shaped.Count; i++)
        {
            bool ltr = i < shaped.Count && IsLeftToRight(shaped[i]);
            if (ltr && start < 0) start = i;
            else if (!ltr && start >= 0)
            {
                // Punctuation that closed the run stays on the reading side.
                while (start < i - 1 && !char.IsLetterOrDigit(shaped[start]) && "]}".IndexOf(shaped[start]) < 0) start++;
                // Reversing the run again restores its original left-to-right order. For example,
                // "olleH" becomes "Hello".
                shaped.Reverse(start, i - start);
                start = -1;
            }
        }
        return new string(shaped.ToArray());
    }

    static bool IsLeftToRight(char c)
    {
        if (c >= 0x06F0 && c <= 0x06F9) return true;
        // A space ends a run, so each Latin word is restored separately while the words stay in
        // reversed order.
        if (c < 0x80) return c != ' ';
        // Letters from the Arabic block and the presentation-form blocks are not left-to-right.
        return char.IsLetterOrDigit(c) && (c < 0x0600 || c > 0x06FF) && (c < 0xFB50 || c > 0xFEFF);
    }
}

namespace System.Collections
{
    /// <summary>
    /// Callers that name this class get the same table and conversion as the global Fa. Here
    /// faConvert is a plain static method, not an extension.
    /// </summary>
    public static class Fa
    {
        public static Dictionary<int, int[]> charStorage { get { return global::Fa.charStorage; } }

        public static string faConvert(string text)
        {
            return global::Fa.faConvert(text);
        }
    }
}
