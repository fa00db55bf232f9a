/*
 * Subclasses Editor without adding any behavior, which gives it a separate type.
 */
using Xamarin.Forms;

namespace CyroTro.Custom
{
    public class SOLRITRACustomEditor: Editor
    {
        public SOLRITRACustomEditor(): base(){}
    }
}
