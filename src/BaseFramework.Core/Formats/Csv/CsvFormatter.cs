/*
 * Converts between delimited text and a rectangular string grid. Each public method turns
 * CsvFormatOptions into concrete line, value and escape strings and passes them to a private
 * worker. Parse scans the text one position at a time, testing the line delimiter, then the value
 * delimiter, then the escape string. It collects values row by row into one flat list and copies
 * them into a two-dimensional array whose width is fixed by the first kept row. Format wraps every
 * cell in the escape string, doubles any escape string inside it, and joins cells and rows with
 * the delimiters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseFramework.Core.Exceptions;
using BaseFramework.Formats.Csv;

namespace BaseFramework.Core.Formats.Csv
{
    public static class CsvFormatter
    {
        private const string CARET_RETURN = "\r";
        private const string NEW_LINE = "\n";
        private const string CARET_RETURN_AND_NEW_LINE = CARET_RETURN + NEW_LINE;
        private const string COMMA = ",";
        private const string SEMICOLON = ";";
        private const string TABULATION = "\t";
        private const string DOUBLE_QUOTES = "\"";
        private const string SINGLE_QUOTE = "'";

        /// <summary>
        /// Null options mean defaults. Auto picks the line delimiter from the document, a comma for
        /// values and a double quote for escaping. A Custom type with a null or empty custom string
        /// throws.
        /// </summary>
        public static string[,] Parse(string document, CsvFormatOptions options = null)
        {
            if (document == null) throw new ParameterException(nameof(document), document);
            if (options == null) options = new CsvFormatOptions();

            string lineDelimiter;
            switch (options.LineDelimiterType)
            {
                case CsvFormatLineDelimiterType.Auto: lineDelimiter = DetectLineDelimiter(document); break;
                case CsvFormatLineDelimiterType.CaretReturn: lineDelimiter = CARET_RETURN; break;
                case CsvFormatLineDelimiterType.NewLine: lineDelimiter = NEW_LINE; break;
                case CsvFormatLineDelimiterType.Both: lineDelimiter = CARET_RETURN_AND_NEW_LINE; break;
                case CsvFormatLineDelimiterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomLineDelimiter)) throw new ParameterException(nameof(options), options);
                    lineDelimiter = options.CustomLineDelimiter;
                    break;
                default: throw new ParameterException(nameof(options), options);
            }
            
            string valueDelimiter;
            switch (options.ValueDelimiterType)
            {
                case CsvFormatValueDelimiterType.Auto: valueDelimiter = COMMA; break;
                case CsvFormatValueDelimiterType.Comma: valueDelimiter = COMMA; break;
                case CsvFormatValueDelimiterType.SemiColon: valueDelimiter = SEMICOLON; break;
                case CsvFormatValueDelimiterType.Tabulation: valueDelimiter = TABULATION; break;
                case CsvFormatValueDelimiterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomValueDelimiter)) throw new ParameterException(nameof(options), options);
                    valueDelimiter = options.CustomValueDelimiter;
                    break;
                default: throw new ParameterException(nameof(options), options);
            }

            string escapeCharacter;
            switch (options.EscapeCharacterType)
            {
                case CsvFormatEscapeCharacterType.Auto: escapeCharacter = DOUBLE_QUOTES; break;
                case CsvFormatEscapeCharacterType.DoubleQuotes: escapeCharacter = DOUBLE_QUOTES; break;
                case CsvFormatEscapeCharacterType.SingleQuote: escapeCharacter = SINGLE_QUOTE; break;
                case CsvFormatEscapeCharacterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomEscapeCharacter)) throw new ParameterException(nameof(options), options);
                    escapeCharacter = options.CustomEscapeCharacter;
                    break;
                default: throw new ParameterException(nameof(options), options);
            }
            // Inside an escaped value this pair stands for one literal escape string, so with a
            // double quote the text "a""b" parses to a"b.
            string escapeCharacterDoubled = escapeCharacter + escapeCharacter;

            return Parse(document, lineDelimiter, valueDelimiter, escapeCharacter, escapeCharacterDoubled);
        }
        /// <summary>
        /// col is the 1-based position of the current value in its row, and cols is the row width
        /// once a row has been kept. A non-null value means an escaped value has just been closed
        /// and its text is held there. Any characters after that must be whitespace, which is then
        /// dropped.
        /// </summary>
        private static string[,] Parse(string document, string lineDelimiter, string valueDelimiter, string escapeCharacter, string escapeCharacterDoubled)
        {
            List<string> values = new List<string>();
            int row = 0, rows = 0, cols = 0, col = 1;
            int characterIndex = 0, lineIndex = 0, lineCharacterIndex = 0;
            // True between an opening and a closing escape string, where delimiters are taken as
            // plain text.
            bool isValueEscapePoint = false;
            StringBuilder valueBuilder = new StringBuilder();
            string value = null;
            while (true)
            {
                // Reaching the end of the document is handled like a line delimiter so the last
                // row is flushed, and the loop exits only from this branch.
                if (Match(ref document, ref lineDelimiter, characterIndex) || document.Length <= characterIndex)
                {
                    if (isValueEscapePoint)
                    {
                        if (document.Length <= characterIndex) throw new CsvFormatException(CsvFormatErrorType.UnexpectedDocumentEnd, lineIndex, characterIndex - lineCharacterIndex, "No closing escape-symbols were found at the end of the content.");
                        // A line delimiter inside an escaped value becomes part of the value, and
                        // the line counters still advance so that error positions stay correct.
                        valueBuilder.Append(lineDelimiter);
                        characterIndex += lineDelimiter.Length;
                        lineIndex++;
                        lineCharacterIndex = characterIndex;
                        continue;
                    }
                    // This keeps an escaped empty value apart from a blank line, so a line holding
                    // just two escape characters still yields one row with one empty value.
                    bool isEscapedValue = value != null;
                    // An unescaped value is the raw text, whitespace included, while for an
                    // escaped value any whitespace gathered after the closing escape is thrown
                    // away.
                    if (value == null) value = valueBuilder.Pop();
                    else valueBuilder.Clear();
                    // A row holding a single unescaped empty value is skipped, so blank lines,
                    // including a trailing line break, add no row. With "a,b\r\n\r\n" only one row
                    // of two values results.
                    if (!string.Equals(value, string.Empty) || 1 < col || isEscapedValue)
                    {
                        values.Add(value);
                        // The first kept row fixes the width, and a shorter row fails here. For
                        // "a,b\nc" the second row ends with col 1 against cols 2 and throws.
                        // Longer rows are caught at the value delimiter.
                        if (cols == 0) cols = col;
                        else if (col < cols) throw new CsvFormatException(CsvFormatErrorType.TableSizeMismatch, lineIndex, characterIndex - lineCharacterIndex, "The number of values in the current row is less than in the previous one");
                        rows++;
                        col = 1;
                    }
                    value = null;
                    // Leaving the loop only at the end of the document stops characterIndex from
                    // moving past the end.
                    if (document.Length <= characterIndex) break;
                    characterIndex += lineDelimiter.Length;
                    lineIndex++;
                    lineCharacterIndex = characterIndex;
                    continue;
                }
                if (Match(ref document, ref valueDelimiter, characterIndex))
                {
                    if (isValueEscapePoint)
                    {
                        // A value delimiter inside an escaped value is kept as text.
                        valueBuilder.Append(valueDelimiter);
                    }
                    else
                    {
                        if (value == null) value = valueBuilder.Pop();
                        else valueBuilder.Clear();
                        values.Add(value);
                        // During the first row cols is still 0, so any width is accepted.
                        // Afterwards, with cols 2, "c,d,e" throws at the second comma, because col
                        // is already 2 there.
                        if (cols != 0 && cols <= col) throw new CsvFormatException(CsvFormatErrorType.TableSizeMismatch, lineIndex, characterIndex - lineCharacterIndex, "The number of values in the current row is greater than in the previous one.");
                        col++;
                        value = null;
                    }
                    characterIndex += valueDelimiter.Length;
                    continue;
                }
                if (Match(ref document, ref escapeCharacter, characterIndex))
                {
                    if (isValueEscapePoint)
                    {
                        // A doubled escape adds one literal escape. This step plus the one below
                        // moves past the whole pair, so the second half of the pair is not read
                        // again as a closing escape.
                        if (Match(ref document, ref escapeCharacterDoubled, characterIndex))
                        {
                            valueBuilder.Append(escapeCharacter);
                            characterIndex += escapeCharacterDoubled.Length - escapeCharacter.Length;
                        }
                        else
                        {
                            // The closing escape moves the finished text into value, which makes
                            // later non-whitespace characters in this field an error.
                            value = valueBuilder.Pop();
                            isValueEscapePoint = false;
                        }
                    }
                    else
                    {
                        // An opening escape may follow only whitespace, which is dropped: ' "a"'
                        // gives a, but 'x"a"' throws.
                        if (!string.IsNullOrWhiteSpace(valueBuilder.Pop())) throw new CsvFormatException(CsvFormatErrorType.UnexpectedCharacterFound, lineIndex, characterIndex - lineCharacterIndex, "An opening escape character was detected after a significant character in the value.");
                        isValueEscapePoint = true;
                    }
                    characterIndex += escapeCharacter.Length;
                    continue;
                }
                char c = document[characterIndex];
                // A plain character is accepted inside an escaped value, in an unescaped value, or
                // when it is whitespace after a closing escape.
                if (isValueEscapePoint || value == null || char.IsWhiteSpace(c))
                {
                    valueBuilder.Append(c);
                }
                else
                {
                    throw new CsvFormatException(CsvFormatErrorType.UnexpectedCharacterFound, lineIndex, characterIndex - lineCharacterIndex, "A significant character was detected after the closing escape character in the value.");
                }
                characterIndex++;
            }

            // An empty document, or one holding only blank lines, keeps no row and fails here.
            if (cols == 0) throw new CsvFormatException(CsvFormatErrorType.NoCsvDataDetected, lineIndex, characterIndex - lineCharacterIndex, "No data found in CSV-format.");
            string[,] edoc = new string[rows, cols];
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    // The values are stored row by row, so cell (y, x) sits at index y * cols + x.
                    // With cols 3, cell (1, 2) is at index 5.
                    edoc[y, x] = values[y * cols + x];
                }
            }
            return edoc;
        }
        private static bool Match(ref string document, ref string pattern, int index)
        {
            // The length check comes first, so Substring is never asked for text past the end of
            // the document.
            return index + pattern.Length <= document.Length && string.Equals(document.Substring(index, pattern.Length), pattern);
        }
        private static string Pop(this StringBuilder o)
        {
            // Returns the text gathered so far and empties the builder for the next value.
            string result = o.ToString();
            o.Clear();
            return result;
        }
        private static string DetectLineDelimiter(string document)
        {
            // Only the counts of the two characters are compared. "a\r\nb\n" has r 1 and n 2, so
            // "\n" is chosen and the "\r" stays in the first value as whitespace. Equal counts,
            // zero included, give "\r\n".
            int r = document.Count(o => Equals(o, '\r'));
            int n = document.Count(o => Equals(o, '\n'));
            if (r < n) return NEW_LINE;
            if (n < r) return CARET_RETURN;
            return CARET_RETURN_AND_NEW_LINE;
        }

        public static string Format(string[,] document, CsvFormatOptions options = null)
        {
            if (document == null) throw new ParameterException(nameof(document), document);
            if (options == null) options = new CsvFormatOptions();

            string lineDelimiter;
            switch (options.LineDelimiterType)
            {
                // With no text to inspect, Auto writes "\r\n".
                case CsvFormatLineDelimiterType.Auto: lineDelimiter = CARET_RETURN_AND_NEW_LINE; break;
                case CsvFormatLineDelimiterType.CaretReturn: lineDelimiter = CARET_RETURN; break;
                case CsvFormatLineDelimiterType.NewLine: lineDelimiter = NEW_LINE; break;
                case CsvFormatLineDelimiterType.Both: lineDelimiter = CARET_RETURN_AND_NEW_LINE; break;
                case CsvFormatLineDelimiterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomLineDelimiter)) throw new ParameterException(nameof(options), options);
                    lineDelimiter = options.CustomLineDelimiter;
                    break;
                default: throw new ParameterException(nameof(options), options);
            }

            string valueDelimiter;
            switch (options.ValueDelimiterType)
            {
                case CsvFormatValueDelimiterType.Auto: valueDelimiter = COMMA; break;
                case CsvFormatValueDelimiterType.Comma: valueDelimiter = COMMA; break;
                case CsvFormatValueDelimiterType.SemiColon: valueDelimiter = SEMICOLON; break;
                case CsvFormatValueDelimiterType.Tabulation: valueDelimiter = TABULATION; break;
                case CsvFormatValueDelimiterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomValueDelimiter)) throw new ParameterException(nameof(options), options);
                    valueDelimiter = options.CustomValueDelimiter;
                    break;
                default: throw new ParameterException(nameof(options), options);
            }

            string escapeCharacter;
            switch (options.EscapeCharacterType)
            {
                case CsvFormatEscapeCharacterType.Auto: escapeCharacter = DOUBLE_QUOTES; break;
                case CsvFormatEscapeCharacterType.DoubleQuotes: escapeCharacter = DOUBLE_QUOTES; break;
                case CsvFormatEscapeCharacterType.SingleQuote: escapeCharacter = SINGLE_QUOTE; break;
                case CsvFormatEscapeCharacterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomEscapeCharacter)) throw new ParameterException(nameof(options), options);
                    escapeCharacter = options.CustomEscapeCharacter;
                    break;
                default: throw new ParameterException(nameof(options), options);
            }
            string escapeCharacterDoubled = escapeCharacter + escapeCharacter;

            return Format(document, lineDelimiter, valueDelimiter, escapeCharacter, escapeCharacterDoubled);
        }
        private static string Format(string[,] document, string lineDelimiter, string valueDelimiter, string escapeCharacter, string escapeCharacterDoubled)
        {
            var rows = document.GetLength(0);
            var cols = document.GetLength(1);
            var outRows = new string[rows];
            // One array is reused for every row, and each of its elements is overwritten before
            // the row is joined.
            var outColns = new string[cols];

            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    // Every cell is wrapped, even an empty one. Text such as say "hi" becomes "say
                    // ""hi""". A null cell becomes two escape characters, which Parse reads back
                    // as an empty string.
                    outColns[c] = escapeCharacter + document[r, c]?.Replace(escapeCharacter, escapeCharacterDoubled) + escapeCharacter;
                }
                outRows[r] = string.Join(valueDelimiter, outColns);
            }
            // Rows are joined with no delimiter after the last row, and a grid with no rows gives
            // an empty string.
            return string.Join(lineDelimiter, outRows);
        }
    }
}
