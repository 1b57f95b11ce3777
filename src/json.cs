/*
 * Writes request dictionaries as JSON text and reads values back from one current JSON string held
 * per thread. setJsonString must be called before GetKeyValue or GetArrayValue, because both read
 * that stored string. The writers leave objects open so that callers can append a closing brace or
 * nest more text. The readers scan the text by position rather than building a tree, and they
 * expect the flat, quoted layout that the platform replies use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace com.solmeren.trustpay.client
{
    public class JSON
    {
        /// <summary>
        /// ThreadStatic gives each thread its own copy. The "" initializer applies only to the
        /// first thread, so on other threads this is null until setJsonString is called.
        /// </summary>
        [ThreadStatic]
        private static string iJsonString = "";

        public JSON()
        {
        }
        //初始化配置字符串
        /// <summary>
        /// 功能说明：初始化配置字符串
        /// </summary>
        /// <param name="aJsonString">json格式的原文</param>
        ///修改历史：2010-10-15 初始化
        public static void setJsonString(string aJsonString)
        {
            // Leading and trailing whitespace is removed before the text is stored. A null
            // argument throws.
            iJsonString = aJsonString.Trim();
        }
        /// <summary>
        /// 功能说明：字典类型转json字符串
        /// </summary>
        /// <param name="dic">字典类型数据</param>
        /// <returns>返回json字符串,对象不含结尾的"}",由调用者补上</returns>
        ///修改历史：2010-10-15 初始化
        public static string WriteDictionary(IDictionary dic)
        {
            // Pairs are written in the dictionary's enumeration order, and every value is written
            // as a quoted string, numbers included.
            StringBuilder sb = new StringBuilder("");
            bool bln = false;
            sb.Append("{");
            foreach (DictionaryEntry key in dic)
            {
                if (bln)
                    sb.Append(",");
                sb.Append("\"");
                // Convert.ToString turns a null value into "", so missing values come out as empty
                // strings.
                sb.Append(EscapeString(Convert.ToString(key.Key)));
                sb.Append("\":");
                sb.Append("\"");
                sb.Append(EscapeString(Convert.ToString(key.Value)));
                sb.Append("\"");
                bln = true;
            }
            // The returned text has no closing brace. For example, {a:1} comes out as {"a":"1" and
            // the caller must add "}".
            return sb.ToString();
        }
        /// <summary>
        /// 功能说明：对多个集合格式化为json数组
        /// </summary>
        /// <param name="dic">字典类型数据和</param>
        /// <returns>返回json数组包含的字符串</returns>
        ///修改历史：2010-10-15 初始化
        public static string WriteDictionarys(IDictionary dic)
        {
            // The dictionary keys must be int, because the foreach casts each key. Only the values
            // are written, not the keys.
            StringBuilder sb = new StringBuilder("");
            bool bln = false;
            sb.Append("[");
            foreach (int key in dic.Keys)
            {
                if (bln)
                    sb.Append("},");
                sb.Append(WriteDictionary((IDictionary)dic[key]));
                bln = true;
            }
            // Each open object is closed by the "}," separator or by the final "}]". An empty
            // dictionary yields "[]", and two entries yield [{...},{...}].
            sb.Append(bln ? "}]" : "]");
            return sb.ToString();
        }
        /// <summary>
        /// 功能说明：解析json字符串
        /// </summary>
        /// <param name="aTag">解析的key值</param>
        /// <returns>返回key的value</returns>
        ///修改历史：2010-10-15 初始化
        public static string GetKeyValue(string aTag)
        {
            // Returns "" when the key is not found. For example, in {"ReturnCode":"0000"} the tag
            // ReturnCode returns 0000.
            string str = iJsonString;
            int index = 0;
            char cur = '\u0000';
            index = str.IndexOf(aTag);
            if (index == -1)
                return "";
            while (true)
            {
                // A match must be the whole quoted key followed directly by a colon. This skips
                // occurrences of the tag inside values or inside longer key names.
                if (str.Substring(index - 1, 1).Equals("\"") && str.Substring(index + aTag.Length, 1).Equals("\"") && str[index + aTag.Length + 1] == ':')
                    break;
                index = str.IndexOf(aTag, index + 1);
                if (index == -1)
                    return "";
            }
            // Moves past the tag, its closing quote and the colon to the first character of the
            // value.
            index += aTag.Length + 2;
            // Skips spaces after the colon.
            while (Char.IsWhiteSpace(str[index]))
                index++;
            string result = "";
            cur = str[index];
            // An object value is returned as raw text including its braces. A string value is
            // returned without its quotes. Any other value is cut at the next ",", "}" or "]".
            if (cur == '{')
                result = GetObjectValue(index, aTag, str);
            else if (cur == '"')
                result = GetStringValue(index, aTag, str);
            else
            {
                //数字、布尔等不带引号的值
                int end = str.IndexOfAny(new char[] { ',', '}', ']' }, index);
                // For example, "Count": 12, gives "12". If no delimiter follows, the value runs to
                // the end of the text.
                result = str.Substring(index, (end == -1 ? str.Length : end) - index).Trim();
            }
            return result;
        }
        /// <summary>
        /// 功能说明：获取json字符串中数据
        /// </summary>
        /// <param name="index">下标</param>
        /// <param name="aTag">json的tag标识</param>
        /// <param name="json">json格式的字符串</param>
        /// <returns>返回json格式的子集</returns>
        ///修改历史：2010-10-15 初始化
        private static string GetObjectValue(int index, string aTag, string json)
        {
            // Counts brace depth and stops when the depth returns to 0, so nested objects stay
            // inside the result. Braces inside string values are counted as well.
            int tag = 0;
            StringBuilder buff = new StringBuilder();
            char cur = '\u0000';
            while (true)
            {
                cur = json[index];
                if (cur == '{')
                    tag++;
                if (cur == '}')
                    tag--;
                // The closing brace that brings the depth back to 0 is appended before returning,
                // so the result is balanced.
                if (tag != 0)
                {
                    buff.Append(cur);
                }
                else
                {
                    buff.Append(cur);
                    return buff.ToString();
                }

                index++;
            }
        }
        /// <summary>
        /// 功能说明：对字符串解析
        /// </summary>
        /// <param name="index">下标</param>
        /// <param name="aTag">json的tag标识</param>
        /// <param name="json">json格式的字符串</param>
        /// <returns>字符串</returns>
        ///修改历史：2010-10-15 初始化
        private static string GetStringValue(int index, string aTag, string json)
        {
            StringBuilder buff = new StringBuilder();
            char cur = '\u0000';
            // Skips the opening quote.
            index++;
            while (true)
            {
                cur = json[index++];
                // The character after a backslash is copied as-is, so \" yields a quote and \\
                // yields a single backslash.
                if (cur == '\\')
                {
                    buff.Append(json[index++]);
                }
                else if (cur != '"')
                {
                    buff.Append(cur);
                }
                else
                {
                    return buff.ToString();
                }

            }
        }
        /// <summary>
        /// 功能说明：获取json数组中的数据
        /// </summary>
        /// <param name="aTag">json的tag</param>
        /// <returns>集合类型</returns>
        ///修改历史：2010-10-15 初始化
        public static Dictionary<int, Hashtable> GetArrayValue(string aTag)
        {
            // Returns an empty dictionary when the tag is missing or its array is empty. Otherwise
            // the result is keyed 0, 1, 2 and so on in array order.
            string str = iJsonString;

            Dictionary<int, Hashtable> Result = new Dictionary<int, Hashtable>();
            Hashtable ht = new Hashtable();
            StringBuilder buff = new StringBuilder();
            // Unlike GetKeyValue, this matches the exact text "tag": with no space before the
            // colon.
            int index = str.IndexOf("\"" + aTag + "\":");
            if (index == -1)
                return Result;
            // Adds 3 for the two quotes and the colon, which puts the index on the "[".
            index += aTag.Length + 3;
            int temp = 0;
            while (true)
            {
                char cur = str[index++];
                // The opening bracket is skipped. Each element must be a flat object, because the
                // first "}" ends it.
                if (cur == '[')
                {
                    continue;
                }
                if (cur != ']')
                {
                    buff.Append(cur);
                }

                // A finished element is stored, and the character after it is read so that a "]"
                // right after the "}" ends the loop.
                if (cur == '}')
                {
                    // This consumes the comma between elements, or the closing bracket.
                    cur = str[index++];
                    ht.Add(temp, buff);
                    temp = temp + 1;
                    buff = new StringBuilder();
                }
                // For example, [{"a":"1"},{"b":"2"}] collects "{"a":"1"}" and "{"b":"2"}" before
                // reaching this point.
                if (cur == ']')
                {
                    // An empty array returns the empty result without parsing anything.
                    if (ht.Count == 0)
                        return Result;
                    Result = ParseArray(ht);
                    return Result;
                }
            }
        }
        /// <summary>
        /// 功能说明：进行数组解析
        /// </summary>
        /// <param name="hts">待解析的数组</param>
        /// <returns>集合类型</returns>
        ///修改历史：2010-10-15 初始化
        public static Dictionary<int, Hashtable> ParseArray(Hashtable hts)
        {
            // Keeps the element numbers from GetArrayValue and turns each stored text into a flat
            // table of keys and values.
            Dictionary<int, Hashtable> ht = new Dictionary<int, Hashtable>();
            foreach (int key in hts.Keys)
            {
                ht.Add(key, ParseString(hts[key].ToString()));
            }
            return ht;
        }


        public static Hashtable ParseString(String json)
        {
            Hashtable ht = new Hashtable();
            int start = json.IndexOf("{");
            int length = json.Length;
            // Removes the first "{" and the final character, which is expected to be the closing
            // "}". The remaining pairs are then split only at commas that have an even number of
            // quotes after them, so commas inside quoted values stay put.
            json = json.Substring(start + 1, length - start - 2);
            //只在引号以外的逗号处拆开
            String[] pairs = Regex.Split(json, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
            String[] val;
            for (int i = 0; i < pairs.Length; i++)
            {
                // All quotes are removed and each pair is split at its first colon, so colons
                // inside values such as times stay put. Parts without a colon are skipped. A
                // repeated key makes Hashtable.Add throw.
                val = pairs[i].Replace("\"", "").Split(new char[] { ':' }, 2);
                if (val.Length == 2)
                    ht.Add(val[0], val[1]);
            }
            return ht;
        }

        //转义json字符串中的反斜线与双引号
        internal static string EscapeString(string aText)
        {
            // Backslashes are doubled before quotes are escaped, so the backslashes added for
            // quotes are not doubled again. For example, a"b becomes a\"b.
            return aText.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
