using System.Windows.Media;

namespace Privotec.UI
{
    /// <summary>
    /// The theme's drawings by key, as image sources; a Drawing resource is wrapped in a
    /// DrawingImage.
    /// </summary>
    public class ThemeDrawings
    {
        public ImageSource this[string key]
        {
            get
            {
                object value = Theme.FindResource(key);
                if (value is ImageSource image)
                {
                    return image;
                }
                if (value is Drawing drawing)
                {
                    return new DrawingImage(drawing);
                }
                return null;
            }
        }
    }
}
