namespace MathEditor.Services;

interface IBrowserHost
{
    event Action LoadCompleted;

    object InvokeScript(string scriptName, params object[] args);
    void Navigate(Uri source);
}
