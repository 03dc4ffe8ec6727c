namespace InstallLicense.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("InstallLicense.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Sidebar_BongoValidationComplete
        {
            get
            {
                object obj = ResourceManager.GetObject("Sidebar_BongoValidationComplete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Sidebar_BongoValidationFailed
        {
            get
            {
                object obj = ResourceManager.GetObject("Sidebar_BongoValidationFailed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Sidebar_BongoValidationNoCheck
        {
            get
            {
                object obj = ResourceManager.GetObject("Sidebar_BongoValidationNoCheck", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Sidebar_BongoValidationPending
        {
            get
            {
                object obj = ResourceManager.GetObject("Sidebar_BongoValidationPending", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Sidebar_RhinoValidationComplete
        {
            get
            {
                object obj = ResourceManager.GetObject("Sidebar_RhinoValidationComplete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Sidebar_RhinoValidationFailed
        {
            get
            {
                object obj = ResourceManager.GetObject("Sidebar_RhinoValidationFailed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Sidebar_RhinoValidationNoCheck
        {
            get
            {
                object obj = ResourceManager.GetObject("Sidebar_RhinoValidationNoCheck", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Sidebar_RhinoValidationPending
        {
            get
            {
                object obj = ResourceManager.GetObject("Sidebar_RhinoValidationPending", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
