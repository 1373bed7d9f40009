using MathEditor.Models;
using MathEditor.Services;

namespace MathEditor.Tests;

public sealed class MathJaxTests : IDisposable
{
    private readonly ChromiumBrowserHost m_browserHost = new ChromiumBrowserHost(headless: true);
    private readonly MathJax m_mathJax;

    public MathJaxTests()
    {
        m_mathJax = new MathJax(new FileLocationResolver(), m_browserHost);
    }

    public void Dispose()
    {
        m_browserHost.Dispose();
    }

    [Fact]
    public void ConvertsLatexToMathMLOrReportsTheError()
    {
        var mathML = m_mathJax.ConvertLatexToMathML("x+1");
        Assert.Contains("<mi>x</mi>", mathML);
        Assert.Contains("<mo>+</mo>", mathML);
        Assert.Contains("<mn>1</mn>", mathML);

        Assert.Equal(string.Empty, m_mathJax.ConvertLatexToMathML(@"\frac{x"));
        Assert.NotEmpty(m_mathJax.GetLastError());
    }

    [Fact]
    public void PreviewDrawsTheEquationOrShowsTheInvalidPreviewMessage()
    {
        m_mathJax.ShowPreviewLoading();
        m_mathJax.ShowPreviewFinal(@"\sin{(x)}+1");
        Assert.Equal("MJX-CONTAINER", m_browserHost.InvokeScript("eval", "document.getElementById('preview').firstElementChild.tagName"));

        m_mathJax.ShowPreviewFinal(@"\frac{x");
        Assert.Equal(Localization.LocalizedStrings.InvalidPreviewMessage, m_browserHost.InvokeScript("eval", "document.getElementById('preview').textContent"));
    }
}
