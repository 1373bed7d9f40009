// Replacement for the maker's logging library, which can't be had: only the two calls the
// program makes, each writing one line to standard error.
namespace FSLogging;

public static class Logging
{
    public static void FSLog(Enum logger, string message)
    {
        Write(logger, "INFO", message);
    }

    public static void FSLogError(Enum logger, string message)
    {
        Write(logger, "ERROR", message);
    }

    private static void Write(Enum logger, string level, string message)
    {
        Console.Error.WriteLine($"[{logger}] {level}: {message}");
    }
}
