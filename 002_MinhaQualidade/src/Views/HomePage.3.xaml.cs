using MinhaQualidade.Views.Auxiliar;
using MinhaQualidade.Data;
using Plugin.InputKit.Shared.Controls;
using CyroTro.Qualidade;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CyroTro.Qualidade.CrudQualidade;
using static CyroTro.Qualidade.CrudQualidadeOff;
using static CyroTro.Qualidade.Auxiliar;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.Helpers;

namespace MinhaQualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
    }
}
