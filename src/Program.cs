using MathEditor.Models;
using MathEditor.Services;

namespace MathEditor;

/// <summary>
/// Reads lines of ASCII braille, or of Unicode braille cells from a braille keyboard, until the
/// input ends. Each line is shown back as braille cells, translated to LaTeX, previewed, converted
/// to MathML and handed to the Math Viewer.
/// </summary>
class Program : IDisposable
{
    /// <summary>
    /// Unicode braille cells run from here to BRAILLE_CELL_LAST; a cell minus this is its dot pattern.
    /// </summary>
    private const char BRAILLE_CELL_BLANK = '\u2800';
    private const char BRAILLE_CELL_LAST = '\u28FF';

    private readonly ChromiumBrowserHost m_browserHost;
    private readonly DuxburyTranslator m_brailleTranslator;
    private readonly IMathRenderer m_mathRenderer;
    private readonly IMathServer m_mathServer;
    private readonly TextWriter m_output;

    public Program(bool headless, TextWriter output)
    {
        var appConfig = new AppConfig();
        var fileLocationResolver = new FileLocationResolver();

        m_browserHost = new ChromiumBrowserHost(headless);
        m_mathRenderer = new MathJax(fileLocationResolver, m_browserHost);
        m_brailleTranslator = new DuxburyTranslator(fileLocationResolver);
        m_mathServer = new MathServerInterop(appConfig);
        m_output = output;
    }

    static void Main()
    {
        using var program = new Program(headless: false, Console.Out);

        string? line;
        while ((line = Console.ReadLine()) != null)
        {
            program.HandleLine(line);
        }
    }

    public void HandleLine(string line)
    {
        // Braille keyboard entry.
        if (line.Length > 0 && line.All(c => c >= BRAILLE_CELL_BLANK && c <= BRAILLE_CELL_LAST))
        {
            line = BrailleAscii.StringFromDotPatterns(line.Select(c => (byte)(c - BRAILLE_CELL_BLANK)));
        }

        if (!BrailleAscii.IsValidString(line))
        {
            m_output.WriteLine($"Error: not ASCII braille: {line}");
            return;
        }

        // Braille display output.
        var cells = BrailleAscii.DotPatternsFromString(line).Select(dotPattern => (char)(BRAILLE_CELL_BLANK + dotPattern));
        m_output.WriteLine($"Braille: {string.Concat(cells)}");

        m_mathRenderer.ShowPreviewLoading();
        if (!m_brailleTranslator.TranslateBrailleAsciiToLaTeX(line, out var latex))
        {
            m_output.WriteLine($"Error: could not translate: {line}");
            return;
        }

        m_mathRenderer.ShowPreviewFinal(latex);
        m_output.WriteLine($"LaTeX: {latex}");

        var mathML = m_mathRenderer.ConvertLatexToMathML(latex);
        m_output.WriteLine(mathML.Length > 0 ? $"MathML: {mathML}" : $"Error: {m_mathRenderer.GetLastError()}");

        var viewerShown = m_mathServer.ShowMathViewer(mathML);
        m_output.WriteLine(viewerShown ? "Math Viewer: opened" : "Math Viewer: not available");
    }

    /// <summary>
    /// Unloads the translation engine and closes the browser.
    /// </summary>
    public void Dispose()
    {
        m_brailleTranslator.Dispose();
        m_browserHost.Dispose();
    }
}
