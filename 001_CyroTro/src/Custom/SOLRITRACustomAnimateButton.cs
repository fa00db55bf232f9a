/*
 * Plays a short press animation. The element shrinks to 95% about its centre over 100 ms, pauses
 * for 100 ms, then grows back to full size over 100 ms.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyroTro.Custom
{
    /// <summary>
    /// Shared press animation used by SOLRITRACustomImage and SOLRITRACustomListView.
    /// </summary>
    public class SOLRITRACustomAnimateButton
    {
        /// <summary>
        /// Static, so one flag is shared by every caller. Callers set it to drop taps while an
        /// animation runs, because Execute never touches it.
        /// </summary>
        public static bool IsAnimate { get; set; }

        public static async Task Execute(VisualElement visualElement)
        {
            visualElement.AnchorX = .5;
            visualElement.AnchorY = .5;
            await visualElement.ScaleTo(0.95, 100, Easing.Linear);
            await Task.Delay(100);
            await visualElement.ScaleTo(1, 100, Easing.Linear);
        }
    }
}
