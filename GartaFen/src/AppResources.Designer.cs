using System.Drawing;
using System.Globalization;
using System.Resources;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class AppResources
{
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal AppResources()
    {
    }

    internal static ResourceManager GetResourceManager()
    {
        if (object.ReferenceEquals(resourceMan, null))
        {
            ResourceManager temp = new ResourceManager("QuadaNex.Propriedades.Resources", typeof(AppResources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }

    internal static CultureInfo GetResourceCulture()
    {
        return resourceCulture;
    }

    internal static void SetResourceCulture(CultureInfo value)
    {
        resourceCulture = value;
    }

    internal static Icon GetIcon()
    {
        object obj = GetResourceManager().GetObject("Icon", resourceCulture);
        return ((Icon)(obj));
    }

    // Texts of the updater window; no resource file ships with the code, so each name comes back as its own text.
    internal static string TextDetails => nameof(TextDetails);
    internal static string TextErrorOccured => nameof(TextErrorOccured);
    internal static string TextExceptionInitializingPGWebLib => nameof(TextExceptionInitializingPGWebLib);
    internal static string TextOk => nameof(TextOk);
    internal static string TextPGWebLibTimerStarted => nameof(TextPGWebLibTimerStarted);
}
