namespace MathEditor.Services;

interface IMathServer
{
    bool ShowMathViewer(string mathML);
}
