/*
 * A Xamarin.Forms view that lists form answers and opens the inspection detail for the tapped one.
 * While a tap is being handled, further taps are ignored. For answers marked as cloud, a wait page
 * is shown on the enclosing page during navigation. SetItemsList hides the list view for one
 * second and then shows it again.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyroTro;
using CyroTro.Qualidade.Models;
using CyroTro.Custom;
using MinhaQualidade.Resx;

namespace MinhaQualidade.Views.UserControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormList : ContentView
    {
        /// <summary>
        /// Re-entrancy guard: set at the start of tap handling so that overlapping taps return
        /// early.
        /// </summary>
        public bool isTapped;
        public FormList()
        {
            InitializeComponent();
            var t = Shell.Current?.CurrentItem?.CurrentItem.Title;

        }

        public async Task SetItemsList(ObservableCollection<FormResposta> listAnswer)
        {
            listAnswersView.IsVisible = false;
            await Task.Delay(1000);
            listAnswersView.IsVisible = true;
        }

        async void listAnswersView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            try
            {
                FormResposta formResposta = (FormResposta)e.Item;
                var isCloud =  formResposta.isCloud;
                var currPage = this.GetParentPage(this.Parent);

                if(isCloud && currPage != null)
                    await SOLRITRAApplication.CreateWaitPage(Color.Black, MinhaQualidade.Resx.Resources.Buscando, currPage);
                // The inner finally removes the wait page even if navigation throws, under the
                // same condition used to create it.
                try
                {
                    await App.GetApp().GoToInspectionByDetail(formResposta, false);
                }
                finally
                {
                    if (isCloud && currPage != null)
                        SOLRITRAApplication.DestroiWaitPage(currPage);
                }

            }
            finally
            {
                // Reset in the outer finally so taps keep working after a failed navigation.
                isTapped = false;
            }

        }

        /// <summary>
        /// Checks the ancestors of element, not element itself, and returns the first Page found.
        /// Returns null if element is null or no ancestor is a Page.
        /// </summary>
        public Page GetParentPage(Element element)
        {
            if (element != null)
            {
                Element parent = element.Parent;
                while (parent != null)
                {
                    if (parent is Page)
                        return parent as Page;
                    parent = parent.Parent;
                }
            }
            return null;
        }
    }
}
