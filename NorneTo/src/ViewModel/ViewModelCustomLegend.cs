/*
 * Holds a legend entry's name, image string and click count as plain properties, with no change
 * notification.
 */
using System;

namespace NorneTo.ViewModel
{
    class ViewModelCustomLegend
    {
        private String _name;
        private String _image;
        private int _clicks;

        public string Name { get => _name; set => _name = value; }
        public string Image { get => _image; set => _image = value; }
        public int Clicks { get => _clicks; set => _clicks = value; }
    }
}
