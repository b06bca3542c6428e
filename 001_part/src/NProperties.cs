/*
 * A dictionary holds the string settings. Load fills it from a stream, Store writes it back, and
 * GetProperty and SetProperty read or replace single entries in between. Keys and values are taken
 * and written exactly as they appear, with no trimming or escaping.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cryptware.Util
{
    /// <summary>
    /// Settings kept as plain "key=value" lines. Lines starting with '#' are comments.
    /// </summary>
    public class NProperties
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void Load(Stream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int separator = line.IndexOf('=');
                // For example, "a=b=c" splits at its first '=', giving key "a" and value "b=c". A
                // line with no '=' or starting with '#' is skipped, and "=x" stores an empty key.
                if (line.StartsWith("#") || separator < 0)
                {
                    continue;
                }
                // Assigning through the indexer means a key that repeats later in the stream
                // overwrites its earlier value, and entries loaded before are kept.
                values[line.Substring(0, separator)] = line.Substring(separator + 1);
            }
        }

        public void Store(Stream stream, string comment)
        {
            // UTF8Encoding(false) writes no byte order mark. Because the writer is not disposed,
            // the caller's stream stays open; Flush then pushes out the buffered text.
            StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
            // Load skips this '#' line when the file is read back.
            writer.WriteLine("#" + comment);
            // Dictionary enumeration order is unspecified, so lines may come out in a different
            // order from the one they were loaded in.
            foreach (KeyValuePair<string, string> pair in values)
            {
                writer.WriteLine(pair.Key + "=" + pair.Value);
            }
            writer.Flush();
        }

        /// <summary>
        /// defaultValue is returned only when the key is absent; a key stored with an empty value
        /// returns the empty string.
        /// </summary>
        public string GetProperty(string key, string defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public void SetProperty(string key, string value)
        {
            values[key] = value;
        }
    }
}
