namespace MathEditor.Services;

class FileLocationResolver : IFileLocationResolver
{
    /// <summary>
    /// Names the folder where brltrn64.dll and its tables are installed.
    /// </summary>
    private const string DUXBURY_RUNTIME_VARIABLE = "DUXBURY_RUNTIME";

    public string GetPath(FileLocation fileLocation)
    {
        return fileLocation switch
        {
            FileLocation.CurrentAssembly => Path.GetDirectoryName(typeof(FileLocationResolver).Assembly.Location) ?? string.Empty,
            FileLocation.DuxburyRuntime => Environment.GetEnvironmentVariable(DUXBURY_RUNTIME_VARIABLE) ?? string.Empty,
            _ => throw new ArgumentOutOfRangeException(nameof(fileLocation)),
        };
    }
}
