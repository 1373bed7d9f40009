/*
 * Renders LaTeX and converts it to MathML by calling named JavaScript functions in a page loaded
 * into the browser host. The constructor navigates the host to that page immediately. Each public
 * method forwards its argument to one script function, catching and logging any exception so that
 * callers never see one. Results come back as the script's return value cast to string.
 */
using MathEditor.Services;

namespace MathEditor.Models;
class MathJax : IMathRenderer
{
    private readonly IBrowserHost m_browserHost;
    private readonly IFileLocationResolver m_fileLocationResolver;

    public MathJax(IFileLocationResolver fileLocationResolver,
        IBrowserHost browserHost)
    {
        m_fileLocationResolver = fileLocationResolver;
        m_browserHost = browserHost;

        // Runs during construction so the page starts loading before any script call is made.
        Initialize();
    }

    /// <summary>
    /// Calls the MathJax engine to convert the given LaTeX syntax to MathML.
    /// </summary>
    /// <param name="latex">The LaTeX syntax as a string</param>
    /// <returns>The LaTeX translated to MathML XML syntax, or
    /// an empty string if some error was encountered while translating.</returns>
    public string ConvertLatexToMathML(string latex)
    {
        string result = string.Empty;

        try
        {
            // An exception, including a failed cast of the script's result, is logged and leaves
            // the empty string as the result.
            result = (string)m_browserHost.InvokeScript(
                "convertLatexToMathML",
                latex
            );
        }
        catch (Exception ex)
        {
            FSLogging.Logging.FSLogError(Logger.MathRenderer, $"Error converting to MathML: {ex}");
        }

        return result;
    }

    public string GetLastError()
    {
        string result = string.Empty;

        try
        {
            // Returns whatever getLastError gives back, or the empty string if the call throws.
            result = (string)m_browserHost.InvokeScript(
                "getLastError"
            );
        }
        catch (Exception ex)
        {
            FSLogging.Logging.FSLogError(Logger.MathRenderer, $"Error getting last error: {ex}");
        }
        return result;
    }

    public void SetInvalidPreviewMessage(string message)
    {
        try
        {
            m_browserHost.InvokeScript(
                "setInvalidPreviewMessage",
                message
            );
        }
        catch (Exception ex)
        {
            FSLogging.Logging.FSLogError(Logger.MathRenderer, $"Error setting Invalid Preview message: {ex}");
        }
    }

    public void ShowPreviewFinal(string latex)
    {
        try
        {
            m_browserHost.InvokeScript(
                "previewLatexEquation",
                latex
            );
        }
        catch (Exception ex)
        {
            FSLogging.Logging.FSLog(Logger.MathRenderer, $"Error showing preview final: {ex}");
        }
    }

    public void ShowPreviewLoading()
    {
        try
        {
            m_browserHost.InvokeScript(
                "showLoading"
            );
        }
        catch (Exception ex)
        {
            FSLogging.Logging.FSLogError(Logger.MathRenderer, $"Error showing loading: {ex}");
        }
    }

    /// <summary>
    /// Performs all initialization tasks to ensure the MathJax
    /// rendering engine is ready when the program runs.
    /// </summary>
    private void Initialize()
    {
        try
        {
            var srcFilename = m_fileLocationResolver.GetPath(FileLocation.CurrentAssembly);

            // Subscribed before Navigate so the handler is in place when the page finishes
            // loading. On each load it sets the localized invalid-preview message.
            m_browserHost.LoadCompleted += () =>
            {
                SetInvalidPreviewMessage(Localization.LocalizedStrings.InvalidPreviewMessage);
            };

            // The page name is joined to the path resolved for the current assembly.
            m_browserHost.Navigate(new Uri(
                Path.Combine(srcFilename, "MathEditor.index.html")
            ));
        }
        catch (Exception ex)
        {
            FSLogging.Logging.FSLogError(Logger.MathRenderer, $"Error initializing MathJax: {ex}");
        }
    }
}
