namespace MathEditor.Services;

enum FileLocation
{
    CurrentAssembly,
    DuxburyRuntime,
}

interface IFileLocationResolver
{
    string GetPath(FileLocation fileLocation);
}
