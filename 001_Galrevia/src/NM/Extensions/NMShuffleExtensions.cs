using System.Collections.Generic;
using System.Text;

namespace NM.Extensions
{
    /// <summary>
    /// Random reordering for the games' answer choices and letter tiles.
    /// </summary>
    public static class NMShuffleExtensions
    {
        /// <summary>
        /// Shuffles the list in place (Fisher-Yates), every order equally likely.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        /// <summary>
        /// The same letters in a random order, e.g. "CAT" may give "TCA".
        /// </summary>
        public static string Shuffle(this string str)
        {
            List<char> letters = new List<char>(str);
            letters.Shuffle();
            StringBuilder shuffled = new StringBuilder(letters.Count);
            foreach (char letter in letters)
            {
                shuffled.Append(letter);
            }
            return shuffled.ToString();
        }
    }
}
