using MathEditor.Models;

namespace MathEditor.Tests;

public class BrailleAsciiTests
{
    [Fact]
    public void DotPatternsRoundTripAndUnknownPatternsReadAsBlank()
    {
        var dotPatterns = BrailleAscii.DotPatternsFromString("x^2\" .k #4");

        Assert.Equal(new byte[] { 0b101101, 0b011000, 0b000110, 0b010000, 0, 0b101000, 0b000101, 0, 0b111100, 0b110010 }, dotPatterns);
        Assert.Equal("X^2\" .K #4", BrailleAscii.StringFromDotPatterns(dotPatterns));
        Assert.Equal(' ', BrailleAscii.CharFromDotPattern(0b01000000));
    }

    [Fact]
    public void IsValidStringRejectsCharactersOutsideAsciiBraille()
    {
        Assert.True(BrailleAscii.IsValidString("sin(x)+#2"));
        Assert.False(BrailleAscii.IsValidString("x{1}"));
    }
}
