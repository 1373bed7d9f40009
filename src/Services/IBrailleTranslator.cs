namespace MathEditor.Services;

interface IBrailleTranslator
{
    bool TranslateBrailleAsciiToLaTeX(string brailleAscii, out string latex);
}
