namespace MathEditor.Services;

class AppConfig : IAppConfig
{
    private const string SETTINGS_FOLDER_NAME = "MathEditor";

    public string UserSettingsPath { get; } = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), SETTINGS_FOLDER_NAME);

    public string SharedSettingsPath { get; } = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SETTINGS_FOLDER_NAME);

    /// <summary>
    /// The braille math code that the translator's tables are for.
    /// </summary>
    public string BrailleMathCode { get; } = "Nemeth";
}
