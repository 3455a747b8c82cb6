/*
 * Reads and writes tab-separated text tables in which a line beginning with // is a comment and
 * the two characters backslash-n stand for a line break. ParseTextByString sends each line through
 * DoParse and collects the field arrays. Write produces one row per dictionary key followed by
 * that key's values. ParseTextByFile decodes a GB2312 file line by line through DoParse but keeps
 * none of the results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using GameModel.Data;

/// <summary>
/// 文本文件解析
/// </summary>
public class ParseText
{
    /// <summary>
    /// 解析行 
    /// </summary>
    /// <param name="sLine">一行字符串</param>
    private static string[] DoParse(string sLine)
    {
        // A line shorter than two characters is split rather than skipped, so an empty line yields
        // one empty field.
        if(sLine.Length >= 2 && sLine[0] == '/' && sLine[1] == '/')//注释
        {
            return null;
        }
        else
        {
            string[] vs = sLine.Split(new char[] { '\t' });
            for (int i = 0; i < vs.Length; i++)
            {
                // Undoes the escaping that Write applies, turning backslash-n back into a real
                // newline.
                vs[i] = vs[i].Replace("\\n", "\n");
            }
            return vs;
        }
    }

    /// <summary>
    /// 解析字符串
    /// </summary>
    /// <param name="sSource">原字符串</param>
    /// <returns></returns>
    public static List<string[]> ParseTextByString(string sSource)
    {
        List<string[]> strs = new List<string[]>();
        StringReader oReader = new StringReader(sSource);
        string sLine = oReader.ReadLine();
        while (sLine != null)
        {
            string[] vs = DoParse(sLine);
            if (vs != null)
            {
                strs.Add(vs);
            }
            sLine = oReader.ReadLine();
        }
        return strs;
    }

    public static void Write(string path, Dictionary<string, Dictionary<TextType, string>> textGroup)
    {
        FileStream fileStream = new FileStream(path, FileMode.Create);
        StreamWriter writer = new StreamWriter(fileStream);
        // This header row begins with //, so DoParse drops it when the file is read back.
        writer.WriteLine(new System.Text.StringBuilder(@"//路径" + '\t' + "中文" + '\t' + "英文"));
        writer.Flush();
        foreach (var go in textGroup)
        {
            List<string> strs = new List<string>();

            string path2 = go.Key;
            path2 = path2.Replace("\n", "\\n");
            strs.Add(path2);

            // Values are written in the inner dictionary's enumeration order, not sorted by
            // TextType.
            foreach (var text in go.Value.Values)
            {
                string text2 = text;
                text2 = text2.Replace("\n", "\\n");
                strs.Add(text2);
            }

            StringBuilder str1 = new StringBuilder();
            foreach (var str2 in strs)
            {
                // Every field, including the last, is followed by a tab, so splitting a written
                // row back gives one extra empty field at the end.
                str1.Append(str2).Append('\t');
            }

            writer.WriteLine(str1.ToString());
            writer.Flush();
        }
        writer.Close();
        fileStream.Close();
    }

    public static void ParseTextByFile(string sFile)
    {
        FileStream fileStream = File.OpenRead(sFile);
        StreamReader oReader = new StreamReader(fileStream, Encoding.GetEncoding("GB2312"));
        string sLine = oReader.ReadLine();
        while (sLine != null)
        {
            DoParse(sLine);
            sLine = oReader.ReadLine();
        }
    }
}
