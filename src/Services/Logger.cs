namespace MathEditor.Services;

enum Logger
{
    BrailleTranslator,
    MathRenderer,
    MathServer,
}
