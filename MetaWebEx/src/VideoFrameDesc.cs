/*
 * Describes one video frame's dimensions and pixel format as seven unsigned integers, all zeroed
 * by the constructor and then filled in through public setters.
 */
using System;

namespace MetaWebEx
{
    public class VideoFrameDesc
    {

        public VideoFrameDesc()
        {
            Reset();
        }


        public UInt32 Width { get; set; }
        public UInt32 Height { get; set; }
        public UInt32 Pitch { get; set; }
        public UInt32 Size { get; set; }
        public UInt32 FourCc { get; set; }
        public UInt32 FourCcEx { get; set; }
        public UInt32 Bpp { get; set; }
        #region Methods ---------------------------------------------------------

        /// <summary>
        /// Private, so it runs only from the constructor; an instance cannot be cleared back to
        /// zeros after creation.
        /// </summary>
        private void Reset()
        {
            Width = 0;
            Height = 0;
            Pitch = 0;
            Size = 0;
            FourCc = 0;
            FourCcEx = 0;
            Bpp = 0;
        }

        #endregion
    }
}
