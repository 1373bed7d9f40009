using System.Text.Json;
using PuppeteerSharp;

namespace MathEditor.Services;

/// <summary>
/// Holds the page in Debian's Chromium, driven through PuppeteerSharp. Each call waits for the
/// browser, so calls on the same instance must not overlap.
/// </summary>
class ChromiumBrowserHost : IBrowserHost, IDisposable
{
    private const string CHROMIUM_PATH = "/usr/bin/chromium";

    /// <summary>
    /// Needed as root and on a closed network: no sandbox, no GPU, and no background connections.
    /// </summary>
    private static readonly string[] ChromiumArgs =
    {
        "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update",
        "--disable-sync", "--no-first-run", "--disable-quic",
    };

    /// <summary>
    /// Calls the page's function of the given name; a promise it returns is awaited.
    /// </summary>
    private const string INVOKE_SCRIPT_FUNCTION = "(name, ...args) => window[name](...args)";

    private readonly IBrowser m_browser;
    private readonly IPage m_page;

    public event Action? LoadCompleted;

    public ChromiumBrowserHost(bool headless)
    {
        m_browser = Run(() => Puppeteer.LaunchAsync(new LaunchOptions
        {
            ExecutablePath = CHROMIUM_PATH,
            Headless = headless,
            Args = ChromiumArgs,
        }));
        m_page = Run(async () => (await m_browser.PagesAsync()).FirstOrDefault() ?? await m_browser.NewPageAsync());
    }

    public object InvokeScript(string scriptName, params object[] args)
    {
        var result = Run(() => m_page.EvaluateFunctionAsync<object>(INVOKE_SCRIPT_FUNCTION, args.Prepend(scriptName).ToArray()));
        return result is JsonElement { ValueKind: JsonValueKind.String } value ? value.GetString()! : result;
    }

    public void Navigate(Uri source)
    {
        Run(() => m_page.GoToAsync(source.AbsoluteUri));
        LoadCompleted?.Invoke();
    }

    public void Dispose()
    {
        Task.Run(m_browser.CloseAsync).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Waits on the thread pool, so no caller's synchronization context is blocked.
    /// </summary>
    private static T Run<T>(Func<Task<T>> action)
    {
        return Task.Run(action).GetAwaiter().GetResult();
    }
}
