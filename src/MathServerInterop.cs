/*
 * Opens a math viewer through a COM server located by CLSID, using late binding to call its
 * methods by name. Each ShowMathViewer call creates a new server object and passes it the settings
 * directories and the Braille math code from the app config. It then calls ShowMathViewer on that
 * object with the MathML.
 */
using MathEditor.Services;
using System.Reflection;

namespace MathEditor.Models;

class MathServerInterop : IMathServer
{
    private readonly IAppConfig m_appConfig;
    private readonly Type m_mathServerType;

    public MathServerInterop(IAppConfig appConfig)
    {
        m_appConfig = appConfig;

        Guid mathServerClsId = Guid.Parse("496AC365-C0C4-43E9-8472-CA8EC5162F12");
        // The type is resolved once here and reused for creating and invoking every server object.
        m_mathServerType = Type.GetTypeFromCLSID(mathServerClsId);
    }

    public bool ShowMathViewer(string mathML)
    {
        var mathServerObject = GetMathServerObject();
        if (mathServerObject == null)
        {
            // Returns false when creation failed, without invoking the viewer.
            return false;
        }

        try
        {
            FSLogging.Logging.FSLog(Logger.MathServer, "Launching MathViewer with MathML: " + mathML);
            m_mathServerType.InvokeMember(
                "ShowMathViewer",
                BindingFlags.InvokeMethod,
                null,
                mathServerObject,
                new object[] { mathML }
            );
        }
        catch (Exception ex)
        {
            FSLogging.Logging.FSLogError(Logger.MathServer, $"Error showing Math Viewer: {ex}");
            return false;
        }

        return true;
    }

    private object? GetMathServerObject()
    {
        object? mathServerObject = null;

        try
        {
            mathServerObject = Activator.CreateInstance(m_mathServerType);

            m_mathServerType.InvokeMember(
                "SetSettingsDirectories",
                BindingFlags.InvokeMethod,
                null,
                mathServerObject,
                new object[] { m_appConfig.UserSettingsPath, m_appConfig.SharedSettingsPath }
            );

            m_mathServerType.InvokeMember(
                "SetBrailleCode",
                BindingFlags.InvokeMethod,
                null,
                mathServerObject,
                new object[] { m_appConfig.BrailleMathCode }
            );
        }
        catch (Exception ex)
        {
            FSLogging.Logging.FSLogError(Logger.MathServer, $"Error getting MathServer object: {ex}");
        }

        // The result is null only if creation throws. If a later setup call throws, the error is
        // logged and the object already created is still returned.
        return mathServerObject;
    }
}
