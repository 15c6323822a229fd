/*
 * Writes CSV text. Write checks its arguments, writes the header row and then every data row, each
 * padded or cut to the header's column count; WriteToText runs Write into a StringWriter and
 * returns the result. WriteLine decides per field whether to wrap it in double quotes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Csv
{
    /// <summary>
    /// Class to write data to a CSV file
    /// </summary>
    public static class CsvWriter
    {
        /// <summary>
        /// Writes a set of headers and lines to a CSV text writer
        /// </summary>
        /// <param name="writer">Text writer</param>
        /// <param name="headers">An array of column names</param>
        /// <param name="lines">An IEnumerable list of string arrays of values</param>
        /// <param name="separator">An optional character separator (defaults to ',')</param>
        public static void Write(TextWriter writer, string[] headers, IEnumerable<string[]> lines, char separator = ',')
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (headers == null)
            {
                throw new ArgumentNullException("headers");
            }

            if (lines == null)
            {
                throw new ArgumentNullException("lines");
            }

            // The header length fixes every row's width: with 3 headers the row {"a"} is written
            // as a,, and values past the third are dropped.
            int headerCount = headers.Length;
            WriteLine(writer, headers, headerCount, separator);
            foreach (string[] line in lines)
            {
                WriteLine(writer, line, headerCount, separator);
            }
        }

        /// <summary>
        /// Write to a text string
        /// </summary>
        public static string WriteToText(string[] headers, IEnumerable<string[]> lines, char separator = ',')
        {
            using (StringWriter writer = new StringWriter())
            {
                Write(writer, headers, lines, separator);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Writes a single line to a CSV text writer
        /// </summary>
        /// <param name="writer">Text writer</param>
        /// <param name="data">An array of column values</param>
        /// <param name="columnCount">Number of columns</param>
        /// <param name="separator">An optional character separator (defaults to ',')</param>
        private static void WriteLine(TextWriter writer, string[] data, int columnCount, char separator)
        {
            // Built per line because the separator can vary; a field holding the separator, a
            // single quote or a line feed gets quoted.
            char[] mustBeQuotedCharacters = new char[] { separator, '\'', '\n' };

            for (int i = 0; i < columnCount; i++)
            {
                if (i > 0)
                {
                    writer.Write(separator);
                }

                if (i < data.Length)
                {
                    bool quote = false;

                    // Each value within the column count must be non-null, as Contains is called
                    // on it.
                    string value = data[i];
                    // Inner double quotes are doubled and the field quoted: He said "hi" becomes
                    // "He said ""hi""".
                    if (value.Contains("\""))
                    {
                        quote = true;
                        value = value.Replace("\"", "\"\"");
                    }
                    else if (value.IndexOfAny(mustBeQuotedCharacters) >= 0)
                    {
                        quote = true;
                    }

                    if (quote)
                    {
                        writer.Write('"');
                    }

                    writer.Write(value);

                    if (quote)
                    {
                        writer.Write('"');
                    }
                }
            }

            // Ends the row with the writer's own NewLine string.
            writer.WriteLine();
        }
    }
}
