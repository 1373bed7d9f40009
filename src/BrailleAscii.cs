/*
 * Converts between six-dot Braille cell patterns, each held in one byte, and the characters of the
 * ASCII Braille set, using a single static lookup table. Going from a byte to a character is a
 * direct key lookup. Going from a character to a byte scans the table's values, and lowercase
 * input is folded to uppercase first. The string methods apply the single-character methods to
 * each element in order. No state changes after the table is built, so the methods can be called
 * in any order.
 */
namespace MathEditor.Models;

/// <summary>
/// Implementation of ASCII-BRAILLE 03
/// https://storage.googleapis.com/books/japan-2018/resources/47_-_BRF_Ascii.pdf
/// </summary>
class BrailleAscii
{
    /// <summary>
    /// Returned for any byte the table does not map, so unknown patterns come out as a space.
    /// </summary>
    public static readonly char DefaultCharacter = ' ';

    /// <summary>
    /// Per the ASCII-BRAILLE specification, chars 0x00-0x1F are reserved.
    /// </summary>
    private static readonly Dictionary<byte, char> CharacterMap = new Dictionary<byte, char>()
    {
        { 0b00000000, ' ' },
        { 0b00101110, '!' },
        { 0b00010000, '"' },
        { 0b00111100, '#' },
        { 0b00101011, '$' },
        { 0b00101001, '%' },
        { 0b00101111, '&' },
        { 0b00000100, '\'' },
        { 0b00110111, '(' },
        { 0b00111110, ')' },
        { 0b00100001, '*' },
        { 0b00101100, '+' },
        { 0b00100000, ',' },
        { 0b00100100, '-' },
        { 0b00101000, '.' },
        { 0b00001100, '/' },
        { 0b00110100, '0' },
        { 0b00000010, '1' },
        { 0b00000110, '2' },
        { 0b00010010, '3' },
        { 0b00110010, '4' },
        { 0b00100010, '5' },
        { 0b00010110, '6' },
        { 0b00110110, '7' },
        { 0b00100110, '8' },
        { 0b00010100, '9' },
        { 0b00110001, ':' },
        { 0b00110000, ';' },
        { 0b00100011, '<' },
        { 0b00111111, '=' },
        { 0b00011100, '>' },
        { 0b00111001, '?' },
        { 0b00001000, '@' },
        { 0b00000001, 'A' },
        { 0b00000011, 'B' },
        { 0b00001001, 'C' },
        { 0b00011001, 'D' },
        { 0b00010001, 'E' },
        { 0b00001011, 'F' },
        { 0b00011011, 'G' },
        { 0b00010011, 'H' },
        { 0b00001010, 'I' },
        { 0b00011010, 'J' },
        { 0b00000101, 'K' },
        { 0b00000111, 'L' },
        { 0b00001101, 'M' },
        { 0b00011101, 'N' },
        { 0b00010101, 'O' },
        { 0b00001111, 'P' },
        { 0b00011111, 'Q' },
        { 0b00010111, 'R' },
        { 0b00001110, 'S' },
        { 0b00011110, 'T' },
        { 0b00100101, 'U' },
        { 0b00100111, 'V' },
        { 0b00111010, 'W' },
        { 0b00101101, 'X' },
        { 0b00111101, 'Y' },
        { 0b00110101, 'Z' },
        { 0b00101010, '[' },
        { 0b00110011, '\\' },
        { 0b00111011, ']' },
        { 0b00011000, '^' },
        { 0b00111000, '_' },
    };

    /// <summary>
    /// Indicates whether the string contains chars only of the ASCII-BRAILLE characters.
    /// </summary>
    /// <remarks>
    /// The check is based on Char.ToUpper on the target char as ASCII-BRAILLE doesn't differentiate between upper/lower case.
    /// </remarks>
    public static bool IsValidString(string input)
    {
        // An empty string has no characters to reject and so returns true.
        foreach(char c in input)
        {
            // ContainsValue scans every entry for each character. Folding with ToUpper lets 'a'
            // pass as 'A', while a character whose uppercase form is not in the table, such as a
            // tab, makes the result false.
            if (!CharacterMap.ContainsValue(Char.ToUpper(c)))
            {
                return false;
            }
        }

        return true;
    }

    public static char CharFromDotPattern(byte dotPattern)
    {
        char result = DefaultCharacter;

        // A byte that is not present as a key leaves result at DefaultCharacter instead of
        // throwing.
        if (CharacterMap.TryGetValue(dotPattern, out char value))
        {
            result = value;
        }

        return result;
    }

    public static string StringFromDotPatterns(IEnumerable<byte> dotPatterns)
    {
        string result = "";

        foreach(byte dotPattern in dotPatterns)
        {
            // The output has one character per input byte, so its length equals the number of
            // patterns.
            result += CharFromDotPattern(dotPattern);
        }

        return result;
    }

    public static byte DotPatternFromChar(char brailleAsciiCharacter)
    {
        var upperBrailleAsciiCharacter = Char.ToUpper(brailleAsciiCharacter);
        // When no entry has this value, FirstOrDefault yields a default pair whose Key is 0, and 0
        // is the byte the table maps to space. Lowercase letters match because they were
        // uppercased above.
        return CharacterMap.Where(x => x.Value == upperBrailleAsciiCharacter).FirstOrDefault().Key;
    }

    /// <summary>
    /// Breaks the string into a list of characters converted to dot patterns.
    /// </summary>
    public static List<byte> DotPatternsFromString(string brailleAsciiText)
    {
        List<byte> result = new List<byte>();

        foreach (char c in brailleAsciiText)
        {
            // Each character is converted on its own, so the list holds one byte per input
            // character.
            result.Add(DotPatternFromChar(c));
        }

        return result;
    }
}
