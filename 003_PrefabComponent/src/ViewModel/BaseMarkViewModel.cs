/*
 * Gathers the size, maximum size, blur, background, image, padding and corner settings of a mask
 * surface into one BaseMarkModel, which is exposed as the observable MaskModel property. Each Set
 * method changes properties on the current model instance rather than replacing it, so these calls
 * never raise a MaskModel change notification.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI.Attach;
using PrefabComponent.Base;
using PrefabComponent.Model;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    public partial class BaseMarkViewModel : BaseViewModel
    {
        /// <summary>
        /// The toolkit generates a public MaskModel property from this field. Assigning a new model
        /// through that property changes which instance every Set method below writes to.
        /// </summary>
        [ObservableProperty]
        private BaseMarkModel _maskModel = new BaseMarkModel();

        public void SetMaxSize(double maxWidth, double maxHeight)
        {
            MaskModel.MaxWidth = maxWidth;
            MaskModel.MaxHeight = maxHeight;
        }
        public void SetBlur(int blurRadius, double magnification, string blurBackgroundKey)
        {

            MaskModel.BlurRadius = blurRadius;
            MaskModel.Magnification = magnification;
            MaskModel.BlurBackgroundKey = blurBackgroundKey;
        }
        /// <summary>
        /// This is the mask's own width and height, stored apart from the MaxWidth and MaxHeight
        /// limits written by SetMaxSize.
        /// </summary>
        public void SetSize(double width, double height)
        {
            MaskModel.Width = width;
            MaskModel.Height = height;
        }

        public void SetBackground(string backgroundKey)
        {
            MaskModel.BackgroundKey = backgroundKey;
        }

        public void SetBackImage(string backImageKey)
        {
            MaskModel.BackImageKey = backImageKey;
        }
        public void SetPadding(double padding)
        {
            MaskModel.PaddingValue = padding;

        }
        public void SetCornerRadius(double cornerRadius)
        {
            MaskModel.RadiusCornerValue = cornerRadius;
        }
    }
}
