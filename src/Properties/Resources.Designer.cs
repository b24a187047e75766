namespace VmsCommandline.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The images of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("VmsCommandline.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Icon Icon_VMS
        {
            get { return ((Icon)(ResourceManager.GetObject("Icon_VMS"))); }
        }

        internal static Bitmap control_play
        {
            get { return ((Bitmap)(ResourceManager.GetObject("control_play"))); }
        }

        internal static Bitmap control_pause
        {
            get { return ((Bitmap)(ResourceManager.GetObject("control_pause"))); }
        }

        internal static Bitmap control_rewind
        {
            get { return ((Bitmap)(ResourceManager.GetObject("control_rewind"))); }
        }

        internal static Bitmap control_fastforward
        {
            get { return ((Bitmap)(ResourceManager.GetObject("control_fastforward"))); }
        }

        internal static Bitmap control_nextFrame
        {
            get { return ((Bitmap)(ResourceManager.GetObject("control_nextFrame"))); }
        }

        internal static Bitmap control_previousFrame
        {
            get { return ((Bitmap)(ResourceManager.GetObject("control_previousFrame"))); }
        }

        internal static Bitmap blue_document_attribute_l
        {
            get { return ((Bitmap)(ResourceManager.GetObject("blue_document_attribute_l"))); }
        }

        internal static Bitmap surveillance_camera
        {
            get { return ((Bitmap)(ResourceManager.GetObject("surveillance_camera"))); }
        }

        internal static Bitmap camera_lens
        {
            get { return ((Bitmap)(ResourceManager.GetObject("camera_lens"))); }
        }

        internal static Bitmap eye
        {
            get { return ((Bitmap)(ResourceManager.GetObject("eye"))); }
        }
    }
}
