using MathEditor.Models;
using MathEditor.Services;

namespace MathEditor.Tests;

public class DuxburyTranslatorTests
{
    [Fact]
    public void TranslatesBrailleAsciiToLaTeX()
    {
        using var translator = new DuxburyTranslator(new FileLocationResolver());

        Assert.True(translator.TranslateBrailleAsciiToLaTeX("SIN(X)+#2", out var latex));
        Assert.Equal(@"\sin{(x)}+2", latex);
    }

    [Fact]
    public void FailsOnEngineErrorAndOnOutputWithNoBody()
    {
        var translator = new DuxburyTranslator(new FileLocationResolver());

        Assert.False(translator.TranslateBrailleAsciiToLaTeX("!", out var latex));
        Assert.Equal(string.Empty, latex);
        Assert.False(translator.TranslateBrailleAsciiToLaTeX("", out latex));
        Assert.Equal(string.Empty, latex);

        translator.Dispose();
        translator.Dispose();
    }
}
