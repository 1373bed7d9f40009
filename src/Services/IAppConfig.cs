namespace MathEditor.Services;

interface IAppConfig
{
    string UserSettingsPath { get; }
    string SharedSettingsPath { get; }
    string BrailleMathCode { get; }
}
