// Stand-in for the Android host: java.text.SimpleDateFormat, parsing numeric patterns such as dd.MM.yyyy and HH:mm.
using System;
using System.Collections.Generic;
using Java.Util;

namespace Java.Text
{
    public class SimpleDateFormat : DateFormat
    {
        private readonly string _pattern;

        public SimpleDateFormat(string pattern)
        {
            _pattern = pattern;
        }

        // Lenient, as Java's default: a number may have fewer digits than its letters, a field past its
        // range rolls over into the next one, and text after the pattern is ignored.
        public override Date Parse(string source)
        {
            var fields = new Dictionary<char, int> { { 'y', 1970 }, { 'M', 1 }, { 'd', 1 }, { 'H', 0 }, { 'm', 0 } };
            int position = 0;
            for (int i = 0; i < _pattern.Length; i++)
            {
                char letter = _pattern[i];
                if (!char.IsLetter(letter))
                {
                    if (position >= source.Length || source[position] != letter)
                    {
                        throw Unparseable(source, position);
                    }
                    position++;
                    continue;
                }
                while (i + 1 < _pattern.Length && _pattern[i + 1] == letter)
                {
                    i++;
                }
                int start = position;
                while (position < source.Length && char.IsDigit(source[position]))
                {
                    position++;
                }
                if (position == start || !int.TryParse(source.Substring(start, position - start), out int value))
                {
                    throw Unparseable(source, start);
                }
                fields[letter] = value;
            }
            try
            {
                return new Date(new DateTime(fields['y'], 1, 1).AddMonths(fields['M'] - 1).AddDays(fields['d'] - 1)
                    .AddHours(fields['H']).AddMinutes(fields['m']));
            }
            catch (ArgumentOutOfRangeException)
            {
                throw Unparseable(source, 0);
            }
        }

        private static ParseException Unparseable(string source, int position)
        {
            return new ParseException("Unparseable date: \"" + source + "\"", position);
        }
    }
}
