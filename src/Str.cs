using System;

public class Str
{
    public Str()
    {
    }

    /// <summary>
    /// Вырезает строку между первыми вхождениями begin и end начиная с startIndex
    /// </summary>
    /// <param name="text"></param>
    /// <param name="begin"></param>
    /// <param name="end"></param>
    /// <param name="startIndex"></param>
    /// <returns></returns>
    public static string getSubstring(string text, string begin, string end, int startIndex)
    {
        int pos = -1;
        return getSubstring(text, begin, end, startIndex, ref pos);
    }
    /// <param name="text"></param>
    /// <param name="begin">строка, начиная с которой производить вырезку(включ.)</param>
    /// <param name="end">строка до которой производить вырезку(включ)</param>
    /// <param name="startIndex"></param>
    /// <param name="pos">вернуть позицию выренанной строки</param>
    /// <returns></returns>
    public static string getSubstring(string text, string begin, string end, int startIndex, ref int pos)
    {
        string sRet = "";
        pos = -1;
        int iBegin = text.IndexOf(begin, startIndex, StringComparison.OrdinalIgnoreCase);
        if (iBegin < 0) return sRet;

        int iEnd = text.IndexOf(end, iBegin + begin.Length, StringComparison.OrdinalIgnoreCase);

        // A missing end (-1) also lands here and gives "".
        if (iBegin >= 0 && iEnd <= iBegin) return sRet;

        sRet = text.Substring(iBegin, iEnd + end.Length - iBegin);
        pos = iBegin;
        return sRet;
    }

    /// <summary>
    /// Вырезает строку между begin и end (без них) начиная с startIndex
    /// </summary>
    /// <returns>содержимое между begin и end</returns>
    public static string getInnerString(string text, string begin, string end, int startIndex)
    {
        string sRet = "";
        int iBegin = text.IndexOf(begin, startIndex, StringComparison.OrdinalIgnoreCase);
        if (iBegin < 0) return sRet;

        int iEnd = text.IndexOf(end, iBegin + begin.Length, StringComparison.OrdinalIgnoreCase);

        if (iBegin >= 0 && iEnd > iBegin + begin.Length) { sRet = text.Substring(iBegin + begin.Length, iEnd - iBegin - begin.Length); }

        return sRet;
    }

    /// <summary>
    /// Найти первое вхождение любой подстроки из массива anyOf начиная с позиции startIndex
    /// </summary>
    /// <param name="text"></param>
    /// <param name="anyOf"></param>
    /// <param name="startIndex"></param>
    /// <param name="result">первая найденная подстрока</param>
    /// <returns>позиция первого вхождения</returns>
    public static int IndexOfAny(string text, string[] anyOf, int startIndex, ref string result)
    {
        return IndexOfAny(text, anyOf, startIndex, StringComparison.OrdinalIgnoreCase, ref result);
    }
    /// <summary>
    /// Returns the earliest position over all candidates. On a tie the earlier array entry wins.
    /// When nothing is found, result is left untouched and -1 is returned.
    /// </summary>
    public static int IndexOfAny(string text, string[] anyOf, int startIndex, StringComparison comp, ref string result)
    {
        int iFirst = -1;
        foreach (var t in anyOf)
        {
            var iFind = text.IndexOf(t, startIndex, comp);
            if (iFind >= 0 && (iFind < iFirst || iFirst < 0)) { iFirst = iFind; result = t; }
        }
        return iFirst;
    }
    public static int IndexOfAny(string text, string[] anyOf, int startIndex, StringComparison comp)
    {
        string s = "";
        return IndexOfAny(text, anyOf, startIndex, comp, ref s);
    }

    public static int LastIndexOfAny(string text, string[] anyOf, int startIndex)
    {
        return LastIndexOfAny(text, anyOf, startIndex, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns the latest position over all candidates without telling which one matched, or -1.
    /// </summary>
    public static int LastIndexOfAny(string text, string[] anyOf, int startIndex, StringComparison comp)
    {
        int iLast = -1;
        foreach (var t in anyOf)
        {
            var iFind = text.LastIndexOf(t, startIndex, comp);
            if (iFind >= 0 && iFind > iLast) { iLast = iFind; }
        }
        return iLast;
    }


    /// <summary>
    /// Вырезать строку вокруг подстроки  middle отситьнувшись назад на begin, вперед на end
    /// </summary>
    /// <param name="html"></param>
    /// <param name="begin"></param>
    /// <param name="end"></param>
    /// <param name="middle"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static string getOuterString(string html, string begin, string end, string middle, int index)
    {
        string sRet = "";

        int iMiddle = html.IndexOf(middle, index, StringComparison.OrdinalIgnoreCase);
        if (iMiddle < 0) return sRet;

        int iBegin = html.LastIndexOf(begin, iMiddle, StringComparison.OrdinalIgnoreCase);

        int iEnd = html.IndexOf(end, iMiddle + middle.Length, StringComparison.OrdinalIgnoreCase);
        if (iBegin >= 0 && iEnd > iBegin) { sRet = html.Substring(iBegin, iEnd - iBegin + end.Length); }

        return sRet;
    }
}
