/*
 * Subclass of ContentControlBase with only an empty constructor, adding nothing to the base.
 */
using DevExpress.Xpf.Core;

namespace Entity.Designer
{
    public class ImageContainer : ContentControlBase
    {
        public ImageContainer()
        {
        }
    }
}
