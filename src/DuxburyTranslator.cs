/*
 * Translates ASCII Braille text to LaTeX by driving a native Duxbury engine through P/Invoke. The
 * constructor loads and configures the engine straight away, so any setup failure surfaces as a
 * BrailleTranslatorException from construction. Every translation reuses the one engine handle and
 * the one output buffer held in fields. The engine's output is split into lines, the parts wrapped
 * in \( and \) are joined, and LatexKnownSubstitutions rewrites the result. Dispose or the
 * finalizer releases the engine, and a flag ensures this happens only once.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using MathEditor.Services;

namespace MathEditor.Models;

/// <summary>
/// Uses Duxbury's runtime library to translate ASCII Braille to LaTeX.
/// </summary>
/// <remarks>
/// The generated LaTeX markup includes the document body, including the surrounding delimiters.
/// Example output:
///	<code>
///	\(...output latex only...\)
///	</code>
/// </remarks>
partial class DuxburyTranslator : IBrailleTranslator, IDisposable
{
    private const string DUXBURY_DLL = "brltrn64.dll";

    // Duxbury Reference: https://www.duxburysystems.com/Downloads/DBT_11.8.0/English/DBTRuntimeEng.pdf
    // DUXBURY SCHEMA REF: https://www.duxburysystems.com/bty/schema.asp
    [DllImport(DUXBURY_DLL, CharSet = CharSet.Unicode)]
    static extern ushort BRLTRN_CreateW(
        string lpTranslationTable,
        string? lpScanningTable,
        out IntPtr lpHandleRet,
        string? lpLicenseFile,
        string? lpChiTab);

    [DllImport(DUXBURY_DLL)]
    static extern ushort BRLTRN_Destroy(IntPtr hEngine);

    [DllImport(DUXBURY_DLL, CharSet = CharSet.Unicode)]
    static extern ushort BRLTRN_AddScrub(
        IntPtr hEngine,
        string lpScrubTable,
        int iStage,
        int iInitialState);

    [DllImport(DUXBURY_DLL, CharSet = CharSet.Unicode)]
    static extern ushort BRLTRN_TranslateString(
        IntPtr hEngine,
        string lpInput,
        StringBuilder lpOutput,
        ushort wOutputSize,
        ushort wInputCursorPos,
        ref ushort pwOutputCursorPos);

    [DllImport(DUXBURY_DLL, CharSet = CharSet.Unicode)]
    static extern ushort BRLTRN_AddSecondaryTranslator(
        IntPtr hEngine,
        string btb,
        string sct);

    private const string DUXBURY_TRANSLATIONTABLE_NAME = "qmtncb.btb";
    private const string DUXBURY_SCANNINGTABLE_NAME = "gebdxb.sct";
    private const string DUXBURY_CHITAB_NAME = "chitab.txt";
    private const string DUXBURY_SCRUB_NAME = "txxtex.sbt";
    private const string DUXBURY_BINARY_NAME = "binary.sct";
    private const string DUXBURY_TXXTXA_NAME = "txxtxa.btb";

    /// <summary>
    /// Capacity of the shared output buffer, passed to the engine as the output size on every
    /// translation.
    /// </summary>
    private const ushort DUXBURY_BUFFER_SIZE = 2000;
    /// <summary>
    /// Every engine call returns a status code, and only this value counts as success.
    /// </summary>
    private const ushort DUXBURY_ERROR_SUCCESS = 0;

    private readonly IFileLocationResolver m_fileLocationResolver;
    /// <summary>
    /// Matches a whole line that starts with \( and ends with \), capturing what lies between; for
    /// example, the line \(x+1\) yields x+1.
    /// </summary>
    private readonly Regex m_latexBodyRegex = new Regex(@"^\\\((.+)\\\)$");

    private bool m_disposed;
    private IntPtr m_engine = IntPtr.Zero;
    private StringBuilder m_translationOutputBuffer = new StringBuilder(DUXBURY_BUFFER_SIZE);

    public DuxburyTranslator(IFileLocationResolver fileLocationResolver)
    {
        m_fileLocationResolver = fileLocationResolver;
        LoadEngine();
    }

    ~DuxburyTranslator()
    {
        // Runs only when Dispose was not called, so the native engine is still released.
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        // The engine has already been released, so the finalizer does not need to run.
        GC.SuppressFinalize(this);
    }

    public bool TranslateBrailleAsciiToLaTeX(string brailleAscii, out string latex)
    {
        latex = string.Empty;

        ushort outputCursorPos = 0;
        // Translation starts at input cursor 0. The engine writes its result into the shared
        // buffer, limited to DUXBURY_BUFFER_SIZE characters.
        ushort result = BRLTRN_TranslateString(
            m_engine,
            brailleAscii,
            m_translationOutputBuffer,
            DUXBURY_BUFFER_SIZE,
            0,
            ref outputCursorPos);

        if (result != DUXBURY_ERROR_SUCCESS)
        {
            // Codes are shown in hex with at least two digits; for example, 10 is logged as 0x0A.
            FSLogging.Logging.FSLogError(Logger.BrailleTranslator, $"Error translating Braille ASCII to LaTeX: 0x{result:X2}");
            return false;
        }

        var documentBody = string.Empty;

        // Both line-break characters act as separators and empty entries are dropped, so CRLF
        // output leaves no blank lines to test.
        foreach (var line in m_translationOutputBuffer.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            var m = m_latexBodyRegex.Match(line);
            if (m.Success)
            {
                // Bodies from several matching lines are joined with nothing between them.
                documentBody += m.Groups[1].Value;
            }
        }

        // Output with no \(...\) line counts as a failure, and latex stays empty.
        if (string.IsNullOrEmpty(documentBody))
        {
            FSLogging.Logging.FSLogError(Logger.BrailleTranslator, "Error finding LaTeX document body.");
            return false;
        }

        latex = LatexKnownSubstitutions.PerformAll(documentBody);
        return true;
    }

    protected virtual void Dispose(bool disposing)
    {
        if (m_disposed)
        {
            return;
        }

        // The m_disposed check above makes any second Dispose call return before reaching this
        // point, whichever value disposing has.
        UnloadEngine();

        m_disposed = true;
    }

    private void LoadEngine()
    {
        var runtimeLibraryPath = m_fileLocationResolver.GetPath(FileLocation.DuxburyRuntime);

        // Set allowed load path to limit LOAD_WITH_ALTERED_SEARCH_PATH usage.
        NativeMethods.SetDefaultDllDirectories((uint) LoadLibrarySearchFlags.LOAD_LIBRARY_SEARCH_DEFAULT_DIRS);
        // These calls run before the first call into brltrn64.dll, which is loaded on first use,
        // so that its folder is among the directories searched.
        NativeMethods.AddDllDirectory(runtimeLibraryPath);

        var translationTablePath = Path.Combine(runtimeLibraryPath, DUXBURY_TRANSLATIONTABLE_NAME);
        var scanningTablePath = Path.Combine(runtimeLibraryPath, DUXBURY_SCANNINGTABLE_NAME);
        var chitabPath = Path.Combine(runtimeLibraryPath, DUXBURY_CHITAB_NAME);
        var scrubPath = Path.Combine(runtimeLibraryPath, DUXBURY_SCRUB_NAME);
        var binaryPath = Path.Combine(runtimeLibraryPath, DUXBURY_BINARY_NAME);
        var txxtxaPath = Path.Combine(runtimeLibraryPath, DUXBURY_TXXTXA_NAME);

        // A null license file is passed. Both a non-zero status and a zero handle are treated as
        // failure.
        var result = BRLTRN_CreateW(translationTablePath, scanningTablePath, out m_engine, null, chitabPath);
        if (result != DUXBURY_ERROR_SUCCESS || m_engine == IntPtr.Zero)
        {
            throw new BrailleTranslatorException($"Error creating Braille translator: 0x{result:X2}");
        }

        // The scrub table is added at stage 3 with initial state 0. This call needs the handle
        // returned by BRLTRN_CreateW, so it must come after creation.
        result = BRLTRN_AddScrub(m_engine, scrubPath, 3, 0);
        if (result != DUXBURY_ERROR_SUCCESS)
        {
            throw new BrailleTranslatorException($"Error adding scrub file: 0x{result:X2}");
        }

        result = BRLTRN_AddSecondaryTranslator(m_engine, txxtxaPath, binaryPath);
        if (result != DUXBURY_ERROR_SUCCESS)
        {
            throw new BrailleTranslatorException($"Error adding secondary translator: 0x{result:X2}");
        }

        FSLogging.Logging.FSLog(Logger.BrailleTranslator, "Loaded Duxbury Braille translation engine.");
    }
}
