namespace nxt4.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("nxt4.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap tyhjenna
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("tyhjenna")));
            }
        }

        internal static System.Drawing.Bitmap kaynnista
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("kaynnista")));
            }
        }

        internal static System.Drawing.Bitmap fwd
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("fwd")));
            }
        }

        internal static System.Drawing.Bitmap bkwd
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bkwd")));
            }
        }

        internal static System.Drawing.Bitmap left
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("left")));
            }
        }

        internal static System.Drawing.Bitmap right
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("right")));
            }
        }

        internal static System.Drawing.Bitmap action
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("action")));
            }
        }
    }
}
