/*
 * One parsed segment: Words holds the name at index 0 and then the values, and Child holds the
 * nested segments. The getters count values from 0 after the name and parse them with the
 * invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;

namespace cm
{
    // セグメント (名前 値 値 ... (子 ...) ...) ひとつ分
    class cmSegObject
    {
        // 名前と値を並べたもの ([0] が名前)
        internal List<string> Words { get; private set; }

        // 子セグメント (ファイルの順)
        public List<cmSegObject> Child { get; private set; }

        public string Name
        {
            // Null for a segment with no words, such as the nameless root the reader builds.
            get { return Words.Count > 0 ? Words[0] : null; }
        }

        public cmSegObject()
        {
            Words = new List<string>();
            Child = new List<cmSegObject>();
        }

        // i 番目の値 (0 = 名前の次)
        public string GetString(int i)
        {
            return Words[i + 1];
        }

        public int GetInt(int i)
        {
            return int.Parse(GetString(i), CultureInfo.InvariantCulture);
        }

        public float GetFloat(int i)
        {
            return float.Parse(GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
