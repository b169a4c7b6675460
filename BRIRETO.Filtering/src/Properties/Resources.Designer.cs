namespace BRIRETO.Filtering.Properties
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Resources;

    [
        global::System.CodeDom.Compiler.GeneratedCodeAttribute(
            "System.Resources.Tools.StronglyTypedResourceBuilder",
            "15.0.0.0"),
        DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager(
                                "BRIRETO.Filtering.Properties.Resources",
                                typeof(Resources).Assembly));

        [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;

            set => resourceCulture = value;
        }
    }
}
