using MathEditor.Models;

namespace MathEditor.Tests;

public class LatexKnownSubstitutionsTests
{
    [Fact]
    public void PerformAllReplacesFunctionNamesAndUnicodeCodesAndBracesParentheses()
    {
        Assert.Equal(@"\log{(x)}+\unicode{x221E}-cosh", LatexKnownSubstitutions.PerformAll("log(x)+*u221E*-cosh"));
    }
}
