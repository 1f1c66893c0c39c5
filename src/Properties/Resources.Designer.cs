namespace Cybelio.Free.YoutubeDownloader.Properties
{
    /// <summary>
    /// A strongly-typed resource class for looking up the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager(
                        "Cybelio.Free.YoutubeDownloader.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap CancelDownload
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("CancelDownload"); }
        }

        internal static global::System.Drawing.Bitmap LogoWithServicesAndShadow
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LogoWithServicesAndShadow"); }
        }

        internal static global::System.Drawing.Bitmap RemoveControl
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("RemoveControl"); }
        }
    }
}
