/*
 * Builds a cmSegObject tree from text. A regex anchored with \G takes one token starting exactly
 * where the last one ended, and a stack holds the open segments above a nameless root. Read errors
 * and malformed nesting give null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace cm
{
    // セグメントファイル (.vtt など、S式で書かれた木) の読み込み
    class cmSegReader
    {
        // 括弧 / "文字列" / 単語
        static readonly Regex Token = new Regex("\\G\\s*(?:([()])|\"([^\"]*)\"|([^\\s()\"]+))");

        /// <summary>
        /// ファイルを読み、最上位のセグメントを子に持つ名前なしのルートを返す
        /// 読めない・書式が違う場合は null
        /// </summary>
        public static cmSegObject Read(string path)
        {
            string text;
            try
            {
                // Trimming the end matters because the pattern needs a token after its leading
                // \s*. Trailing whitespace would fail to match and reject a valid file.
                text = File.ReadAllText(path).TrimEnd();
            }
            catch (Exception)
            {
                return null;
            }

            var seg = new Stack<cmSegObject>();
            seg.Push(new cmSegObject());
            for (int pos = 0; pos < text.Length; )
            {
                Match m = Token.Match(text, pos);
                if (!m.Success) return null;    //閉じていない文字列
                pos += m.Length;

                if (m.Groups[1].Value == "(")
                {
                    var child = new cmSegObject();
                    seg.Peek().Child.Add(child);
                    seg.Push(child);
                    continue;
                }
                //セグメント外の閉じ括弧・単語
                if (seg.Count == 1) return null;
                if (m.Groups[1].Success)
                    seg.Pop();
                else
                    seg.Peek().Words.Add(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
            }
            //閉じていないセグメント
            if (seg.Count != 1) return null;
            return seg.Pop();
        }
    }
}
