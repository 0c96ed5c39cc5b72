namespace BaseFramework.Formats.Csv
{
    using BaseFramework.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Represents methods to format values between CSV-formatted string and string table.
    /// </summary>
    public static class CsvFormatter
    {
        /// <summary>
        /// Represents a caret return symbol that uses especially for detection of delimiters in the document.
        /// </summary>
        private const string CARET_RETURN = "\r";
        /// <summary>
        /// Represents a new line symbol that uses especially for detection of delimiters in the document.
        /// </summary>
        private const string NEW_LINE = "\n";
        /// <summary>
        /// Represents a pair of carer return and new line symbols that uses especially for detection of delimiters in the document.
        /// </summary>
        private const string CARET_RETURN_AND_NEW_LINE = CARET_RETURN + NEW_LINE;
        /// <summary>
        /// Represents a comma symbol that uses especially for detection of delimiters in the document.
        /// </summary>
        private const string COMMA = ",";
        /// <summary>
        /// Represents a semicolon symbol that uses especially for detection of delimiters in the document.
        /// </summary>
        private const string SEMICOLON = ";";
        /// <summary>
        /// Represents a tabulation symbol that uses especially for detection of delimiters in the document.
        /// </summary>
        private const string TABULATION = "\t";
        /// <summary>
        /// Represents a double-quotes symbol that uses especially for detection of escape symbols in the document.
        /// </summary>
        private const string DOUBLE_QUOTES = "\"";
        /// <summary>
        /// Represents a single quote symbol that uses especially for detection of escape symbols in the document.
        /// </summary>
        private const string SINGLE_QUOTE = "\'";

        /// <summary>
        /// Parses a CSV-formatted string into a string table.
        /// </summary>
        /// <param name="document">A CSV-formatted string.</param>
        /// <param name="options">Additional options to format values.</param>
        /// <returns>Parsed string table.</returns>
        /// <exception cref="ParameterException">Value of "document" is NULL.</exception>
        /// <exception cref="CsvFormatException">Document is not a CSV-formatted string.</exception>
        public static string[,] Parse(string document, CsvFormatOptions options = null)
        {
            // An empty document is allowed past this check and is later reported as
            // NoCsvDataDetected.
            if (document == null) throw new ParameterException(nameof(document), document);
            if (options == null) options = new CsvFormatOptions();

            string lineDelimiter;
            switch (options.LineDelimiterType)
            {
                case CsvFormatLineDelimiterType.Auto:
                    // Only the line delimiter is actually detected; Auto for value delimiter and
                    // escape below falls back to comma and double quotes.
                    lineDelimiter = DetectLineDelimiter(document);
                    break;
                case CsvFormatLineDelimiterType.CaretReturn:
                    lineDelimiter = CARET_RETURN;
                    break;
                case CsvFormatLineDelimiterType.NewLine:
                    lineDelimiter = NEW_LINE;
                    break;
                case CsvFormatLineDelimiterType.Both:
                    lineDelimiter = CARET_RETURN_AND_NEW_LINE;
                    break;
                case CsvFormatLineDelimiterType.Custom:
                    // Custom requires a non-empty string; an empty delimiter would match at every
                    // position and never advance the reader.
                    if (string.IsNullOrEmpty(options.CustomLineDelimiter)) throw new ParameterException(nameof(options), options);

                    lineDelimiter = options.CustomLineDelimiter;
                    break;
                default:
                    throw new ParameterException(nameof(options), options);
            }

            string valueDelimiter;
            switch (options.ValueDelimiterType)
            {
                case CsvFormatValueDelimiterType.Auto:
                    valueDelimiter = COMMA;
                    break;
                case CsvFormatValueDelimiterType.Comma:
                    valueDelimiter = COMMA;
                    break;
                case CsvFormatValueDelimiterType.SemiColon:
                    valueDelimiter = SEMICOLON;
                    break;
                case CsvFormatValueDelimiterType.Tabulation:
                    valueDelimiter = TABULATION;
                    break;
                case CsvFormatValueDelimiterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomValueDelimiter)) throw new ParameterException(nameof(options), options);

                    valueDelimiter = options.CustomValueDelimiter;
                    break;
                default:
                    throw new ParameterException(nameof(options), options);
            }

            string escapeSymbol;
            switch (options.EscapeCharacterType)
            {
                case CsvFormatEscapeCharacterType.Auto:
                    escapeSymbol = DOUBLE_QUOTES;
                    break;
                case CsvFormatEscapeCharacterType.DoubleQuotes:
                    escapeSymbol = DOUBLE_QUOTES;
                    break;
                case CsvFormatEscapeCharacterType.SingleQuote:
                    escapeSymbol = SINGLE_QUOTE;
                    break;
                case CsvFormatEscapeCharacterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomEscapeCharacter)) throw new ParameterException(nameof(options), options);

                    escapeSymbol = options.CustomEscapeCharacter;
                    break;
                default:
                    throw new ParameterException(nameof(options), options);
            }

            // Inside an escaped value a doubled escape stands for one literal escape, e.g. ""
            // inside "a""b" yields a"b.
            string escapeSymbolDoubled = escapeSymbol + escapeSymbol;

            return Parse(document, lineDelimiter, valueDelimiter, escapeSymbol, escapeSymbolDoubled);
        }

        /// <summary>
        /// Parses a CSV-formatted string into a table.
        /// </summary>
        /// <param name="document">A CSV-formatted string.</param>
        /// <param name="lineDelimiter">A string that separates lines.</param>
        /// <param name="valueDelimiter">A string that separates values.</param>
        /// <param name="escapeCharacter">A symbol to escape value.</param>
        /// <param name="escapeCharacterDoubled">A double escape symbol that is interpreted as a single one.</param>
        /// <returns>Parsed table.</returns>
        private static string[,] Parse(string document, string lineDelimiter, string valueDelimiter, string escapeCharacter, string escapeCharacterDoubled)
        {
            // The parser tests, at each position, the line delimiter first, then the value
            // delimiter, then the escape, then takes one literal character; a delimiter that is a
            // prefix of another must keep this order.
            string[,] table;
            List<string> values = new List<string>();
            int readPosition = 0;

            int rowCount = 0;
            int columnCount = 0;
            // Starts at 1 because a row with no value delimiter still holds one value.
            int currentValueCount = 1;

            bool isEscaped = false;
            int lineNumber = 0;
            int lineStartPosition = 0;
            StringBuilder sb = new StringBuilder();
            // Null means no closing escape has been seen for the current value; once set, only
            // whitespace may follow until the next delimiter.
            string value = null;

            while (true)
            {
                // End of document is treated like a line delimiter so the last row is flushed
                // without a trailing delimiter.
                if (Match(ref document, ref lineDelimiter, readPosition) || document.Length <= readPosition)
                {
                    if (isEscaped)
                    {
                        if (document.Length <= readPosition)
                        {
                            // An escaped value still open at the end of the document is the only
                            // case where end of input is an error.
                            throw new CsvFormatException(CsvFormatErrorType.UnexpectedDocumentEnd, lineNumber, readPosition - lineStartPosition, "No closing escape-symbols were found at the end of the content.");
                        }

                        // A line delimiter inside an escaped value is kept as text and does not
                        // end the row, but the line counter still advances.
                        sb.Append(lineDelimiter);
                    }
                    else
                    {
                        bool wasEscapedValue = value != null;
                        if (value == null)
                        {
                            // An unescaped value keeps its surrounding whitespace; an escaped one
                            // takes the text captured at its closing escape and drops whitespace
                            // after it.
                            value = sb.Pop();
                        }
                        else
                        {
                            sb.Clear();
                        }

                        // A line holding a single unescaped empty value is skipped as blank, so
                        // empty lines and a trailing delimiter add no row; "a\r\n\r\nb" gives two
                        // rows.
                        if (!string.Equals(value, string.Empty) || 1 < currentValueCount || wasEscapedValue)
                        {
                            values.Add(value);

                            // Validate table size.
                            if (columnCount == 0)
                            {
                                // The first non-blank row fixes the column count; later rows must
                                // match it.
                                columnCount = currentValueCount;
                            }
                            else if (currentValueCount < columnCount)
                            {
                                // Too few values is detected here at row end; too many is caught
                                // earlier at the value delimiter.
                                throw new CsvFormatException(CsvFormatErrorType.TableSizeMismatch, lineNumber, readPosition - lineStartPosition, "The number of values in the current row is less than in the previous one");
                            }

                            rowCount++;
                            currentValueCount = 1;
                        }

                        value = null;

                        if (document.Length <= readPosition)
                            break;
                    }

                    readPosition += lineDelimiter.Length;
                    // Lines are counted per delimiter, including blank lines and delimiters inside
                    // escaped values, so Line matches the raw text.
                    lineNumber++;
                    lineStartPosition = readPosition;
                }
                else if (Match(ref document, ref valueDelimiter, readPosition))
                {
                    if (isEscaped)
                    {
                        sb.Append(valueDelimiter);
                    }
                    else
                    {
                        if (value == null)
                        {
                            value = sb.Pop();
                        }
                        else
                        {
                            sb.Clear();
                        }

                        values.Add(value);

                        // Validate table size.
                        if (columnCount != 0 && columnCount <= currentValueCount)
                        {
                            // With columnCount 3, the third delimiter in a row would start a
                            // fourth value, so it fails when currentValueCount reaches 3.
                            throw new CsvFormatException(CsvFormatErrorType.TableSizeMismatch, lineNumber, readPosition - lineStartPosition, "The number of values in the current row is greater than in the previous one.");
                        }

                        currentValueCount++;
                        value = null;
                    }

                    readPosition += valueDelimiter.Length;
                }
                else if (Match(ref document, ref escapeCharacter, readPosition))
                {
                    if (isEscaped)
                    {
                        if (Match(ref document, ref escapeCharacterDoubled, readPosition))
                        {
                            sb.Append(escapeCharacter);

                            // Together with the advance below this skips the whole doubled escape,
                            // leaving the escaped state open.
                            readPosition += escapeCharacterDoubled.Length - escapeCharacter.Length;
                        }
                        else
                        {
                            // A lone escape closes the value; its text is fixed here and any later
                            // non-whitespace before a delimiter is an error.
                            value = sb.Pop();
                            isEscaped = false;
                        }
                    }
                    else
                    {
                        // An opening escape may follow only whitespace; the leading whitespace is
                        // discarded, e.g. '  "a"' parses as a.
                        if (!string.IsNullOrWhiteSpace(sb.Pop()))
                        {
                            throw new CsvFormatException(CsvFormatErrorType.UnexpectedCharacterFound, lineNumber, readPosition - lineStartPosition, "An opening escape character was detected after a significant character in the value.");
                        }

                        isEscaped = true;
                    }

                    readPosition += escapeCharacter.Length;
                }
                else
                {
                    char c = document[readPosition];
                    // After a closed escape only whitespace is accepted, and it is collected but
                    // then discarded when the value ends.
                    if (isEscaped || value == null || char.IsWhiteSpace(c))
                    {
                        sb.Append(c);
                    }
                    else
                    {
                        throw new CsvFormatException(CsvFormatErrorType.UnexpectedCharacterFound, lineNumber, readPosition - lineStartPosition, "A significant character was detected after the closing escape character in the value.");
                    }

                    readPosition++;
                }
            }

            // A document with only blank lines or no text at all gives no row and is reported
            // rather than returning an empty table.
            if (columnCount == 0)
            {
                throw new CsvFormatException(CsvFormatErrorType.NoCsvDataDetected, lineNumber, readPosition - lineStartPosition, "No data found in CSV-format.");
            }

            table = new string[rowCount, columnCount];
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    // Values are stored row by row, so row r, column c is at index r * columnCount
                    // + c; with 3 columns, row 1 column 2 is at 5.
                    table[row, column] = values[row * columnCount + column];
                }
            }

            return table;
        }

        /// <summary>
        /// Determines whether the specified pattern occurs within the specified document starting from the specified index.
        /// </summary>
        /// <param name="document">A string.</param>
        /// <param name="pattern">A string.</param>
        /// <param name="index">A text index.</param>
        /// <returns>True if document contains pattern; otherwise false.</returns>
        private static bool Match(ref string document, ref string pattern, int index)
        {
            // The length check comes first so Substring never reads past the end; a pattern
            // overhanging the end does not match.
            return (index + pattern.Length) <= document.Length && string.Equals(document.Substring(index, pattern.Length), pattern);
        }

        /// <summary>
        /// Returns a string based on the content of StringBuilder and clears content from the string builder.
        /// </summary>
        /// <param name="o">A source string builder.</param>
        /// <returns>The string with all values from the specified string builder contained.</returns>
        private static string Pop(this StringBuilder o)
        {
            // Reading and clearing together ensures text from one value never leaks into the next.
            string text = o.ToString();

            o.Clear();

            return text;
        }

        /// <summary>
        /// Detects line delimiter in CSV-document.
        /// </summary>
        /// <param name="document">A CSV-document.</param>
        /// <returns>Carry return symbol; new line character; or combination of both of them.</returns>
        private static string DetectLineDelimiter(string document)
        {
            // The second count holds LF characters despite its name.
            int crCount = document.Count(c => object.Equals(c, '\r'));
            int crlfCount = document.Count(c => object.Equals(c, '\n'));

            // Equal counts, including zero of both, select CRLF; otherwise the more frequent
            // character wins, e.g. 3 CR and 5 LF gives LF.
            if (crCount <= crlfCount)
            {
                if (crlfCount <= crCount)
                {
                    return CARET_RETURN_AND_NEW_LINE;
                }
                else
                {
                    return NEW_LINE;
                }
            }
            else
            {
                return CARET_RETURN;
            }
        }

        /// <summary>
        /// Formats a string table into CSV-formatted string.
        /// </summary>
        /// <param name="document">A string table.</param>
        /// <param name="options">An additional set of string formatting options.</param>
        /// <returns>Formatted CSV-string.</returns>
        /// <exception cref="ParameterException">Value of "document" is NULL.</exception>
        public static string Format(string[,] document, CsvFormatOptions options = null)
        {
            if (document == null) throw new ParameterException(nameof(document), document);
            if (options == null) options = new CsvFormatOptions();

            string lineDelimiter;
            switch (options.LineDelimiterType)
            {
                case CsvFormatLineDelimiterType.Auto:
                    // Auto cannot detect anything when writing, so it always emits CRLF.
                    lineDelimiter = CARET_RETURN_AND_NEW_LINE;
                    break;
                case CsvFormatLineDelimiterType.CaretReturn:
                    lineDelimiter = CARET_RETURN;
                    break;
                case CsvFormatLineDelimiterType.NewLine:
                    lineDelimiter = NEW_LINE;
                    break;
                case CsvFormatLineDelimiterType.Both:
                    lineDelimiter = CARET_RETURN_AND_NEW_LINE;
                    break;
                case CsvFormatLineDelimiterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomLineDelimiter)) throw new ParameterException(nameof(options), options);

                    lineDelimiter = options.CustomLineDelimiter;
                    break;
                default:
                    throw new ParameterException(nameof(options), options);
            }

            string valueDelimiter;
            switch (options.ValueDelimiterType)
            {
                case CsvFormatValueDelimiterType.Auto:
                    valueDelimiter = COMMA;
                    break;
                case CsvFormatValueDelimiterType.Comma:
                    valueDelimiter = COMMA;
                    break;
                case CsvFormatValueDelimiterType.SemiColon:
                    valueDelimiter = SEMICOLON;
                    break;
                case CsvFormatValueDelimiterType.Tabulation:
                    valueDelimiter = TABULATION;
                    break;
                case CsvFormatValueDelimiterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomValueDelimiter)) throw new ParameterException(nameof(options), options);

                    valueDelimiter = options.CustomValueDelimiter;
                    break;
                default:
                    throw new ParameterException(nameof(options), options);
            }

            string escapeSymbol;
            switch (options.EscapeCharacterType)
            {
                case CsvFormatEscapeCharacterType.Auto:
                    escapeSymbol = DOUBLE_QUOTES;
                    break;
                case CsvFormatEscapeCharacterType.DoubleQuotes:
                    escapeSymbol = DOUBLE_QUOTES;
                    break;
                case CsvFormatEscapeCharacterType.SingleQuote:
                    escapeSymbol = SINGLE_QUOTE;
                    break;
                case CsvFormatEscapeCharacterType.Custom:
                    if (string.IsNullOrEmpty(options.CustomEscapeCharacter)) throw new ParameterException(nameof(options), options);

                    escapeSymbol = options.CustomEscapeCharacter;
                    break;
                default:
                    throw new ParameterException(nameof(options), options);
            }

            // Each escape inside a value is written doubled so Parse reads it back as one literal
            // escape.
            string escapeSymbolDoubled = escapeSymbol + escapeSymbol;

            return Format(document, lineDelimiter, valueDelimiter, escapeSymbol, escapeSymbolDoubled);
        }

        /// <summary>
        /// Formats a string table into a CSV-formatted string.
        /// </summary>
        /// <param name="document">A string table.</param>
        /// <param name="lineDelimiter">A line delimiter.</param>
        /// <param name="valueDelimiter">A value delimitater.</param>
        /// <param name="escapeCharacter">An escape character.</param>
        /// <param name="escapeCharacterDoubled">A doubled escape character.</param>
        /// <returns>Fomatted CSV-string.</returns>
        private static string Format(string[,] document, string lineDelimiter, string valueDelimiter, string escapeCharacter, string escapeCharacterDoubled)
        {
            // A table with zero rows gives an empty string, which Parse would reject as having no
            // data.
            int rowCount = document.GetLength(0);
            int colCount = document.GetLength(1);

            string[] lines = new string[rowCount];
            // The buffer is reused for every row; string.Join copies it before the next row
            // overwrites it.
            string[] values = new string[colCount];

            for (int row = 0; row < rowCount; row++)
            {
                for (int col = 0; col < colCount; col++)
                {
                    // Every value is wrapped in escapes, so delimiters and line breaks inside
                    // values survive; a null cell becomes an empty escaped value and parses back
                    // as an empty string.
                    values[col] = escapeCharacter + document[row, col]?.Replace(escapeCharacter, escapeCharacterDoubled) + escapeCharacter;
                }

                lines[row] = string.Join(valueDelimiter, values);
            }

            return string.Join(lineDelimiter, lines);
        }
    }
}
