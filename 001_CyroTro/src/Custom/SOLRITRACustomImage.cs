/*
 * Makes an Image tappable. Subscribing to Clicked attaches a tap recognizer. A tap plays the
 * shared press animation, then calls the handlers, and the finally block clears the shared busy
 * flag even when a handler throws.
 */
using System;

using Xamarin.Forms;

namespace CyroTro.Custom
{
    public class SOLRITRACustomImage : Image
    {
        #region Properties
        public int Id { get; set; }

        private event EventHandler _clicked;

        public event EventHandler Clicked
        {
            add
            {
                _clicked += value;

                // Each subscription adds one more recognizer, so N handlers mean N recognizers on
                // the image.
                AddEventTapped();
            }
            remove
            {
                _clicked -= value;
                // Only once no handler is left are the recognizers removed, every one of them,
                // including any added from outside.
                if (_clicked == null)
                    RemoveEventTapped();
            }
        }
        #endregion

        #region Constructors
        public SOLRITRACustomImage(): base() { }
        #endregion

        #region Functions
        protected void AddEventTapped()
        {
            var singleTapGestureRecognizer = new TapGestureRecognizer();
            singleTapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            GestureRecognizers.Add(singleTapGestureRecognizer);
        }

        protected void RemoveEventTapped()
        {
            GestureRecognizers.Clear();
        }

        #endregion

        #region Events
        protected async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (this._clicked != null)
            {
                // IsAnimate is static. While any image or list view is animating, which takes
                // about 300 ms, further taps are dropped, not queued.
                if (!SOLRITRACustomAnimateButton.IsAnimate)
                {
                    SOLRITRACustomAnimateButton.IsAnimate = true;
                    try
                    {
                        await SOLRITRACustomAnimateButton.Execute(this);
                        // Handlers run only after the animation has finished.
                        this._clicked(this, e);
                    }
                    finally
                    {
                        SOLRITRACustomAnimateButton.IsAnimate = false;
                    }
                }
            }
        } 
        #endregion
    }
}
