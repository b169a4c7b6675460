/*
 * Static helpers for batching, joining, extracting, grouping and intersecting collections;
 * formatting lists, maps and camel-cased names; turning zero, NaN or default values into null or
 * None; aligning times to bars; RSA encryption in chunks; parsing command lines; DNS reverse
 * lookup; creating directories; and reloading application settings. Most members stand alone, but
 * GetEnumDescription relies on ExpandCamelCasing, CreateCommandLineParameters on
 * ParseCommandLinePairs, GroupBy on GetRange, and ReloadAndCheck on ForceLoaded. Several methods
 * are lazy iterators, so their reads, sorting and argument failures happen only when the result is
 * enumerated, and GroupBy sorts the caller's list in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.Domain.Common.Structures;
using Range = BRIRETO.Domain.Common.Structures.Range;

namespace BRIRETO.Domain.Common
{
    public static class Tools
    {
        /// <summary>
        /// Разбиение коллекции на части элементов указанного размера.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="srclist"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static IEnumerable<IList<T>> GroupByCount<T>(IEnumerable<T> srclist, int count)
        {
            // A fresh list replaces each yielded batch instead of clearing it, so batches the
            // caller still holds stay intact; five items with count 2 give [a,b], [c,d], [e].
            var list = new List<T>(count);
            foreach (var item in srclist)
            {
                list.Add(item);
                if (list.Count >= count)
                {
                    yield return list;
                    list = new List<T>(count);
                }
            }
            // The short last batch is still returned, and an empty source yields no batches.
            if (list.Count > 0) yield return list;
        }

        public static IEnumerable<TResult> Join<TLeft, TRight, TKey, TResult>(
            IEnumerable<TLeft> left,
            Func<TLeft, TKey> getLeftKey,
            IEnumerable<TRight> right,
            Func<TRight, TKey> getRightKey,
            Func<TLeft, TRight, TResult> result)
        {
            // Right keys must be unique: a duplicate right key makes ToDictionary throw on first
            // enumeration, while duplicate left keys each produce a result.
            var rights = right.ToDictionary(getRightKey, r => r);

            foreach (var l in left)
            {
                TKey key = getLeftKey(l);
                TRight r;
                // Left items with no matching right key are dropped, so this is an inner join that
                // keeps left order.
                if (rights.TryGetValue(key, out r))
                {
                    yield return result(l, r);
                }
            }
        }

        /// <summary>
        /// Copies and removes elements from list by predicate.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static List<T> Extract<T>(List<T> source, Predicate<T> predicate)
        {
            // A null source yields an empty result instead of throwing.
            if (source == null) return new List<T>();
            var res = new List<T>(source.Count);
            // Walking backwards lets RemoveAt shift only items already visited; for [1,2,3,4] with
            // an even predicate, res becomes [4,2], the Reverse below restores [2,4], and the
            // source is left as [1,3].
            for (var i = source.Count - 1; i >= 0; --i)
            {
                var item = source[i];
                if (predicate(item))
                {
                    res.Add(item);
                    source.RemoveAt(i);
                }
            }
            res.Reverse();
            return res;
        }

        public static string ListToString<T>(this IEnumerable<T> col)
        {
            // A null element throws here because ToString is called on it directly.
            return ListToString(col, item => item.ToString());
        }

        public static string ListToString<T>(this IEnumerable<T> col, Func<T, string> str)
        {
            var sb = new StringBuilder();
            var count = 0;
            // Value types are separated by commas and other types by newlines, and the separator
            // follows every item, so ints 1 and 2 give "1,2,\ntotal: 2 items".
            var formatString = "{0}" + (typeof (T).IsValueType ? "," : "\n");
            foreach (var item in col)
            {
                sb.AppendFormat(formatString, str(item));
                count++;
            }
            sb.AppendFormat("\ntotal: {0} items", count);
            return sb.ToString();
        }

        public static string MapToString<TKey, TValue>(IEnumerable<KeyValuePair<TKey, TValue>> col)
        {
            var sb = new StringBuilder();
            var count = 0;
            foreach (var item in col)
            {
                // Each entry ends with its own newline, which is why the total line needs no
                // leading one.
                sb.AppendFormat("{0}:{1}\n", item.Key, item.Value);
                count++;
            }
            sb.AppendFormat("total: {0} items", count);
            return sb.ToString();
        }

        public static string ExpandCamelCasing(this string src)
        {
            var sb = new StringBuilder();
            var isPrevLower = false;
            var isPrevDigit = false;
            var isFirst = true;
            foreach (var ch in src)
            {
                // A space goes before an uppercase letter that follows a lowercase one, and at
                // each switch between digit and non-digit; isFirst stops a leading space before an
                // initial non-digit. "Max10Days" becomes "Max 10 Days", while runs of capitals
                // such as "ABCd" are left whole.
                if ((isPrevLower && Char.IsUpper(ch))
                    || (!isFirst && isPrevDigit ^ Char.IsDigit(ch)))
                {
                    sb.Append(' ');
                }
                sb.Append(ch);
                isPrevLower = Char.IsLower(ch);
                isPrevDigit = Char.IsDigit(ch);
                isFirst = false;
            }
            return sb.ToString();
        }

        public static string[] Split(string str)
        {
            // Only the space character splits, and runs of spaces produce no empty entries.
            return str.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string[] Split(string str, int count)
        {
            // At most count pieces are returned, and the last one keeps the rest of the string.
            return str.Split(new[] { ' ' }, count, StringSplitOptions.RemoveEmptyEntries);
        }

        public static bool StrEqual(this string str, string str2)
        {
            if (str == null || str2 == null) return false;
            // Comparison ignores case under the current culture, and two nulls count as unequal.
            return string.Compare(str, str2, true) == 0;
        }

        public static bool IsNullOrEmpty<T>(IEnumerable<T> src)
        {
            // Any starts enumerating the source, which matters for sources that can be read only
            // once.
            return src == null || !src.Any();
        }

        /// <summary>The start of the bar of <paramref name="minutes"/> that holds <paramref name="time"/>, bars counted from <paramref name="start"/>.</summary>
        public static DateTime AlignTime(DateTime time, int minutes, DateTime start)
        {
            var bar = TimeSpan.FromMinutes(minutes).Ticks;
            // Floor rounds toward negative infinity, so times before start fall into earlier bars:
            // with start 10:00 and 15 minutes, 10:37 gives 2.46 bars and maps to 10:30, and 9:50
            // gives -0.67 bars and maps to 9:45.
            return start.AddTicks((long)Math.Floor((double)(time - start).Ticks / bar) * bar);
        }

        public static Range GetLimitedRange(DateTime today, int maxDays)
        {
            // The range is built from tomorrow and a negative span of maxDays + 1 days.
            var range = new Range(today.AddDays(1), TimeSpan.FromDays(-(maxDays + 1)));
            var holidays = range.Holidays;
            if (holidays > 0)
            {
                // The start moves back by the holiday count rounded up to even, so 3 holidays add
                // 4 days and 2 add 2, while the end stays fixed.
                range = new Range(range.Start.AddDays(-(holidays + (holidays%2))), range.End);
            }
            return range;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static int? NullifyZero(this int value)
        {
            return value == 0 ? null : (int?) value;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static float? NullifyZero(this float value)
        {
            // Equality is exact, and negative zero also compares equal to 0.
            return value == 0 ? null : (float?) value;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static float? NullifyZero(this float? value)
        {
            // The lifted comparison is false for null, so null passes through unchanged.
            return value == 0 ? null : value;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static double? NullifyZero(this double value)
        {
            return value == 0 ? null : (double?) value;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static double? NullifyNaN(this double value)
        {
            return double.IsNaN(value) ? null : (double?)value;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static double? NullifyZero(this double? value)
        {
            // Unlike the non-nullable double overload, zero is tested with GFTools.IsZero rather
            // than exact equality.
            return value != null && GFTools.IsZero(value.Value) ? null : value;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static LanguageExt.Option<double> NoneIfZero(this double value)
        {
            return GFTools.IsZero(value) ? LanguageExt.Option<double>.None : value;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static LanguageExt.Option<double> NoneIfZero(this double? value)
        {
            // Null becomes None through ToOption, and a zero value also becomes None.
            return value != null && GFTools.IsZero(value.Value) ? LanguageExt.Option<double>.None : LanguageExt.NullableExtensions.ToOption(value);
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static LanguageExt.Option<double> NoneIfZero(this LanguageExt.Option<double> value)
        {
            // Bind leaves None as it is and sends Some values through the double overload.
            return value.Bind(doubleValue => doubleValue.NoneIfZero());
        }

        public static bool IsBetween(int value, int? minValue, int? maxValue)
        {
            // Both bounds are inclusive, and a null bound leaves that side open, so 5 with min 5
            // and no max is in range.
            if (minValue.HasValue && value < minValue.Value) return false;
            if (maxValue.HasValue && value > maxValue.Value) return false;
            return true;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static DateTime? NullifyDefault(this DateTime value)
        {
            // default(DateTime) is DateTime.MinValue, which is the only value mapped to null.
            return value == default(DateTime) ? null : (DateTime?)value;
        }

        public static IEnumerable<byte[]> RSAChunkEncrypt(this RSACryptoServiceProvider rsa, byte[] source)
        {
            // PKCS#1 v1.5 padding (fOAEP false) uses 11 bytes of each block, so a 2048-bit key
            // takes 245 bytes per chunk; 600 bytes split into 245, 245 and 110, each encrypted to
            // 256 bytes.
            int maxDataSize = rsa.KeySize / 8 - 11;
            using (var ms = new MemoryStream(source))
            {
                int bytesRead;
                var inBuff = new byte[maxDataSize];
                while ((bytesRead = ms.Read(inBuff, 0, maxDataSize)) > 0)
                {
                    // Copying into an array of exact size keeps the shorter last chunk from
                    // carrying stale bytes left by the previous read.
                    var outBuff = new byte[bytesRead];
                    Array.Copy(inBuff, outBuff, bytesRead);
                    yield return rsa.Encrypt(outBuff, false);
                }
            }
        }

        public static byte[] RSAChunkDecrypt(RSACryptoServiceProvider rsa, IEnumerable<byte[]> chunks)
        {
            using (var ms = new MemoryStream())
            {
                foreach (var chunk in chunks)
                {
                    // Chunks must arrive in encryption order and need the matching private key,
                    // and their plaintexts are concatenated in that order.
                    var encrBuff = rsa.Decrypt(chunk, false);
                    ms.Write(encrBuff, 0, encrBuff.Length);
                }
                return ms.ToArray();
            }
        }

        public static bool CompareArrays<T>(T[] x, T[] y)
        {
            if (x == null && y == null) return true;
            if (x == null || y == null || x.Length != y.Length) return false;
            // Elements are compared with static object.Equals at the same index, which also
            // handles null elements.
            return !x.Where((t, i) => !Equals(t, y[i])).Any();
        }

        public static IEnumerable<int> Generate(int start, int end, int step)
        {
            // The direction comes from start and end, and step is applied as a positive amount
            // both ways: (1,7,3) gives 1,4,7 and (7,1,3) gives 7,4,1.
            if (start <= end)
            {
                for (int i = start; i <= end; i += step)
                    yield return i;
            }
            else
            {
                for (int i = start; i >= end; i -= step)
                    yield return i;
            }
        }

        public static string GetEnumDescription(Enum limitType)
        {
            // Undefined values, such as combined flags or cast integers, have no matching field,
            // so they are described as "TypeName: value".
            if (Enum.IsDefined(limitType.GetType(), limitType) == false) return $"{limitType.GetType().Name}: {limitType}";

            var attributes = (DescriptionAttribute[]) limitType.GetType()
                .GetField(limitType.ToString())
                .GetCustomAttributes(typeof (DescriptionAttribute), false);

            // Without a Description attribute the member name is split by ExpandCamelCasing;
            // otherwise the first attribute's text is used.
            if (attributes.Length == 0)
                return ExpandCamelCasing(limitType.ToString());
            else
                return attributes[0].Description;
        }

        /// <summary>
        /// Parses a command line argument string into a dictionary of Key-Value pairs. Each parameter can be separated by a Space or dash ("-").
        /// The key is determined by values proceding a dash.  Values not proceeded by a dash are sequentialy asigned the key equal to their position in the array.
        /// </summary>
        /// <param name="args">The command line arguments.</param>
        /// <returns>Dictionary of Key-Value pairs.</returns>
        public static Dictionary<string, string> CreateCommandLineParameters(string[] args)
        {
            // ToDictionary throws if a key repeats, for example when the same switch is given
            // twice.
            return ParseCommandLinePairs(args).ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// key holds the last dash argument and value gathers the arguments that follow it.
        /// Positional arguments before the first dash each get keys "0", "1" and so on:
        /// ["a","b","-x","1","2","-y"] gives 0=a, 1=b, x="1 2", y="".
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> ParseCommandLinePairs(string[] args)
        {
            var commandLineDelimiters = new[] {'-', ' '};
            var emptyKeyCounter = 0;
            string key = null;
            string value = string.Empty;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-"))
                {
                    if (key != null)
                        yield return new KeyValuePair<string, string>(key.TrimStart(commandLineDelimiters), value.Trim());
                    else if (!string.IsNullOrEmpty(value))
                        yield return new KeyValuePair<string, string>(emptyKeyCounter++.ToString(), value.Trim());

                    key = args[i];
                    value = string.Empty;
                }
                else
                {
                    // While no key has been seen, each positional argument is emitted alone; after
                    // a key, every later non-dash argument is added to that key's value.
                    if (!string.IsNullOrEmpty(value) && key == null)
                    {
                        yield return new KeyValuePair<string, string>(emptyKeyCounter++.ToString(), value.Trim());
                        value = string.Empty;
                    }
                    // The leading space added here is removed by the Trim calls when the pair is
                    // emitted.
                    value += " " + args[i];
                }
            }
            if (key != null)
                yield return new KeyValuePair<string, string>(key.TrimStart(commandLineDelimiters), value.Trim());
            else if (!string.IsNullOrEmpty(value))
                yield return new KeyValuePair<string, string>(emptyKeyCounter++.ToString(), value.Trim());
        }

        public static List<T> CreateNotDefaultList<T>(T value) where T : struct, IEquatable<T>
        {
            // A default value gives null rather than an empty list.
            return value.Equals(default(T)) ? null : value.AsList();
        }

        /// <summary>
        /// Ограничивает <paramref name="value"/> диапазоном <paramref name="minValue"/> -- <paramref name="maxValue"/>.
        /// </summary>
        public static float Restrict(float minValue, float maxValue, float value)
        {
            // Max is applied last, so if minValue exceeds maxValue the result is minValue; (5, 1,
            // 3) gives 5.
            return Math.Max(minValue, Math.Min(maxValue, value));
        }

        /// <summary>
        /// EndPoint.ToString() returns "ip:port" which is not convenient. Better to reverse lookup hostname.
        /// </summary>
        public static String GetDNSName(this EndPoint endPoint)
        {
            try
            {
                // Endpoints that are not IPEndPoint skip the lookup, and a null endPoint throws at
                // the ToString below.
                var ep = endPoint as IPEndPoint;
                if (ep != null && ep.Address != null)
                    return Dns.GetHostEntry(ep.Address).HostName;
            }
            catch (SocketException)
            {
                // Host Not Found
            }
            catch (ArgumentException)
            {
                // Hostname is a null reference (Nothing in Visual Basic). - or - Hostname is an empty string ("").  - or - The length of hostname is greater than 255 characters. 
            }

            // We can't get host name from DNS so just return whatever EndPoint give us (usually IP address)
            return endPoint.ToString();
        }

        public static void CreateDirectoryIfNecessary(string path)
        {
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }

        public static void CreateDirectoryOfFile(string filePath)
        {
            var directoryName = Path.GetDirectoryName(filePath);
            // A bare file name gives an empty directory and a root path gives null, and both skip
            // creation.
            if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName)) Directory.CreateDirectory(directoryName);
        }

        public static void ReloadAndCheck(this ApplicationSettingsBase settings, IEnumerable<string> values = null)
        {
            // Values are read before and after Reload so that changes can be reported.
            var checkValues = values != null ? values.ToList() : null;
            if (checkValues == null) checkValues = new List<string>();
            var savedValues = checkValues.Select(v => settings[v]).ToList();
            settings.Reload();
            //Get settings again to force them to be correct format
            var newValues = checkValues.Select(v => settings[v]).ToList();
            // With no names to check, only ForceLoaded runs after the reload.
            if (checkValues.Any())
            {
                for (int i = 0; i < savedValues.Count; i++)
                {
                    var prop = settings.Properties[checkValues[i]];
                    // && binds tighter than ||, so a property is skipped when it is missing, or
                    // when it is not stored as a string and its type keeps object.Equals, which
                    // would compare references.
                    if (prop == null || prop.SerializeAs != SettingsSerializeAs.String && prop.PropertyType.GetMethod("Equals", new[] { typeof(object) }).DeclaringType == typeof(Object))
                    {
                        Log.WriteLine(Severity.Inf, @"Unable to determine if  ""{0}.{1}"" changed, but it would require a server restart to take effect", settings.GetType().FullName, checkValues[i]);
                        continue;
                    }
                    var value = savedValues[i];
                    var newValue = newValues[i];
                    // A change is only logged as a warning; the reloaded value stays in effect.
                    if ((value == null && newValue != null) || (value != null && !value.Equals(newValue)))
                    {
                        Log.WriteLine(Severity.Wrn, "Setting \"{0}.{1}\" requires a server restart to take effect.",
                            settings.GetType().FullName, checkValues[i]);
                    }
                }
                return;
            }
            settings.ForceLoaded();
        }

        /// <summary>
        /// Reads the first property so the settings object loads its values again after Reload.
        /// </summary>
        static object ForceLoaded(this ApplicationSettingsBase settings)
        {
            var enumerator = settings.Properties.GetEnumerator();
            if (enumerator == null) return null;

            enumerator.MoveNext();
            return settings[((SettingsProperty)enumerator.Current).Name];
        }

        public static IEnumerable<Pair<K, IList<T>>> GroupBy<K, T>(List<T> list, Converter<T, K> getKey)
            where K : IComparable
        {
            var begin = 0;
            // Sorting changes the caller's list in place, and this happens only once enumeration
            // begins.
            list.Sort((x, y) => getKey(x).CompareTo(getKey(y)));
            while (begin < list.Count)
            {
                var key = getKey(list[begin]);
                // FindIndex finds the first item from begin whose key differs; sorting uses
                // CompareTo but grouping uses Equals, so keys [2,1,2] give groups (1,[1]) and
                // (2,[2,2]).
                var after = list.FindIndex(begin, item => !getKey(item).Equals(key));
                var last = after < 0 ? list.Count : after;
                yield return new Pair<K, IList<T>>(key, GetRange(list, begin, last));
                begin = last;
            }
        }

        public static IList<T> GetRange<T>(List<T> list, int begin, int end)
        {
            // Turns an exclusive end into a count, so begin 2 and end 5 give 3 items.
            return new ListSegment<T>(list, begin, end - begin);
        }

        public static IEnumerable<T> Intersect<T>(params IEnumerable<T>[] lists)
        {
            // Items are counted at most once per list, through ContainsKey for the first list and
            // Distinct for the others, so a count equal to the number of lists means the item is
            // in every list. [3,1,1], [1,3] and [3] yield only 3, in ascending key order.
            var map = new SortedDictionary<T, int>();
            // First throws when no lists are passed, and the SortedDictionary rejects null items
            // and needs T to be comparable.
            foreach (var item in lists.First())
            {
                if (!map.ContainsKey(item))
                    map.Add(item, 1);
            }
            foreach (var list in lists.Skip(1))
            {
                foreach (var item in list.Distinct())
                {
                    int count;
                    if (map.TryGetValue(item, out count))
                        map[item] = count + 1;
                }
            }
            foreach (var pair in map)
            {
                if (pair.Value == lists.Length) yield return pair.Key;
            }
        }
    }
}
