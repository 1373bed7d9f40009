namespace MathEditor.Services;

interface IMathRenderer
{
    string ConvertLatexToMathML(string latex);
    string GetLastError();
    void SetInvalidPreviewMessage(string message);
    void ShowPreviewFinal(string latex);
    void ShowPreviewLoading();
}
