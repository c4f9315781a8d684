using System;
using System.Drawing;

namespace WcfServiceLibraryBackLED
{
    /// <summary>
    /// One frame of the panel, unrotated, and the state of the scrolling text it belongs to
    /// (None when it is not about text).
    /// </summary>
    public class BackLEDEventArgs : EventArgs
    {
        public ServiceHey.State stateMarquesina;
        public Bitmap frame;

        public BackLEDEventArgs(ServiceHey.State stateMarquesina, Bitmap frame)
        {
            this.stateMarquesina = stateMarquesina;
            this.frame = frame;
        }
    }
}
