/*
 * A compact combo-box view that shows a question's chosen answer text, or a gray placeholder when
 * there is none. When the binding context is set, OnPropertyChanged looks up the list item
 * matching the stored integer answer, shows it, then loads attachments and refreshes controls, at
 * most once per context. Tapping a list item hides the list, shows the item's text and stores it
 * as the view model's selected item.
 */
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestComboBoxCompact : ContentView
    {
        /// <summary>
        /// Latches the combo setup below once per BindingContext so later property changes do not
        /// reset the shown answer or reload attachments.
        /// </summary>
        bool HasSetCombo;
        public RMSQQuestComboBoxCompact()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Clearing the latch lets a newly assigned context get its own combo setup.
            if (propertyName == "BindingContext")
                HasSetCombo = false;
            if (BindingContext != null)
            {
                var viewModel = ((RMSQQuestComboBoxViewModel)BindingContext);
                if (listCombo != null && !HasSetCombo)
                {
                    // If no item id matches the stored answer, including when RespostaItem is
                    // null, Find returns null and SetInfoCombo shows the placeholder.
                    FormQuestaoItem itemSelect = viewModel.QuestaoAtual.listItens.Find(p => p.itemId == viewModel.RespostaItem?.answerInteger);
                    SetInfoCombo(viewModel, itemSelect);
                    HasSetCombo = true;
                    viewModel.LoadAttachFiles();
                    viewModel.UpdateControles();
                }
            }
        }

        private void ArrowDown_Clicked(object sender, System.EventArgs e)
        {
            this.frmCombo.Focus();
        }

        private void SetComboPlaceholder()
        {
            ((RMSQQuestComboBoxViewModel)BindingContext).ComboText = Resx.Resources.CaptionSelecioneItem;
            lblCombo.TextColor = Color.FromHex("#9da7a9");
        }

        private void ComboTapped(object sender, System.EventArgs e)
        {
            if(e != null)
            {
                var itemSel = (FormQuestaoItem)((TappedEventArgs)e).Parameter;
                SetInfoCombo((RMSQQuestComboBoxViewModel)BindingContext, itemSel);

                // A null tap parameter still shows the placeholder but leaves the previous
                // itemSelecionado in place.
                if (itemSel != null)
                {
                    ((RMSQQuestComboBoxViewModel)BindingContext).itemSelecionado = itemSel;
                }
            }
        }

        void SetInfoCombo(RMSQQuestComboBoxViewModel viewModel, FormQuestaoItem qstItem)
        {
            // The list is hidden on every call, whether an answer or the placeholder is shown.
            viewModel.ViewComboList = false;
            if (qstItem != null && !string.IsNullOrEmpty(qstItem.textitem))
            {
                ((RMSQQuestComboBoxViewModel)BindingContext).ComboText = qstItem.textitem;

                lblCombo.TextColor = Color.FromHex("#4a5c60");
            }
            else
            {
                SetComboPlaceholder();
            }
        }
    }
}
