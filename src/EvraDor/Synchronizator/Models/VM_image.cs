/*
 * View model holding an image path and description; each setter ignores an unchanged value and
 * otherwise calls OnPropertyChanged with the property's name.
 */
using PRITENIX;

namespace EvraDor.Synchronizator.Models
{
    public class VM_image : VM_base
    {
        private string _imagePath;
        private string _imageDescription;

        public VM_image()
        {
        }

        public string ImagePath
        {
            get => _imagePath;
            set
            {
                // The == comparison is ordinal string equality, so changing null to "" counts as a
                // change and raises a notification.
                if (value == _imagePath)
                    return;

                _imagePath = value;
                OnPropertyChanged(nameof(ImagePath));
            }
        }

        public string ImageDescription
        {
            get => _imageDescription;
            set
            {
                if (value == _imageDescription)
                    return;

                _imageDescription = value;
                OnPropertyChanged(nameof(ImageDescription));
            }
        }
    }
}
