using System.Text.RegularExpressions;

namespace MathEditor.Models;

class LatexKnownSubstitutions
{
    /// <summary>
    /// Caps the passes per pattern so a replacement that keeps changing the text cannot loop
    /// forever; deeper nesting may stay partly unbraced.
    /// </summary>
    private const int MultiPassMaxCount = 5;

    private const RegexOptions DefaultRegexOptions =
        RegexOptions.Compiled;

    // Key: matching pattern; Value: replacement
    private static readonly Dictionary<Regex, string> m_simpleSubstitutions = new()
    {
        { new Regex(@"\\partialup", DefaultRegexOptions), @"\partial" },
        { new Regex(@"(?<![a-zA-Z])sin(?![a-zA-Z])", DefaultRegexOptions), @"\sin" },
        { new Regex(@"(?<![a-zA-Z])cos(?![a-zA-Z])", DefaultRegexOptions), @"\cos" },
        { new Regex(@"(?<![a-zA-Z])sec(?![a-zA-Z])", DefaultRegexOptions), @"\sec" },
        { new Regex(@"(?<![a-zA-Z])csc(?![a-zA-Z])", DefaultRegexOptions), @"\csc" },
        { new Regex(@"(?<![a-zA-Z])tan(?![a-zA-Z])", DefaultRegexOptions), @"\tan" },
        { new Regex(@"(?<![a-zA-Z])cot(?![a-zA-Z])", DefaultRegexOptions), @"\cot" },
        { new Regex(@"(?<![a-zA-Z])log(?![a-zA-Z])", DefaultRegexOptions), @"\log" },
        { new Regex(@"(?<![a-zA-Z])ln(?![a-zA-Z])", DefaultRegexOptions), @"\ln" },
        { new Regex(@"\*u([0-9a-fA-F]{4})\*", DefaultRegexOptions), @"\unicode{x$1}" },
        { new Regex(@"\\,", DefaultRegexOptions), @"" },
    };

    // For each pass through the input text, apply this substitution zero or more times while Regex.Replace() finds matches.
    // Key: matching pattern; Value: replacement.
    private static readonly Dictionary<Regex, string> m_multiPassSubstitutions = new()
    {
        { new Regex(@"(?<!{)(\((?:[^(]|{\()+?\))(?!})", DefaultRegexOptions), "{$1}" },
    };

    public static string PerformAll(string input)
    {
        var result = input;

        // Simple 1:1 substitutions.
        foreach (var (matchingPattern, replacement) in m_simpleSubstitutions)
        {
            result = matchingPattern.Replace(result, replacement);
        }

        // Multi-pass substitutions.
        // This is to support insertion of curly braces when they're missing, e.g. where:
        // -  f(g(h)) will become f{g{h}} after the first pass
        // - f{g(h)} will become f{g{h}} after the second pass
        foreach (var (matchingPattern, replacement) in m_multiPassSubstitutions)
        {
            for (int i = 0; i < MultiPassMaxCount; ++i)
            {
                var replacedResult = matchingPattern.Replace(result, replacement);
                // An unchanged string means no further match is possible, so the pass loop stops
                // early.
                if (replacedResult == result)
                {
                    // No more to be done for this expression.
                    break;
                }

                result = replacedResult;
            }
        }

        return result;
    }
}
