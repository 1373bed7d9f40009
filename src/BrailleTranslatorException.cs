/*
 * The translator throws this exception when the Duxbury engine cannot be created or configured. It
 * exposes the standard exception constructors, including the serialization one.
 */
namespace MathEditor.Models;

[Serializable]
public class BrailleTranslatorException : Exception
{
    public BrailleTranslatorException() { }
    public BrailleTranslatorException(string message)
        : base(message) { }
    public BrailleTranslatorException(string message, Exception inner)
        : base(message, inner) { }
    protected BrailleTranslatorException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) { }
}
