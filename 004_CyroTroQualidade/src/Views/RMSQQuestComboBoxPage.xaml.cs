/*
 * Code-behind for a question page answered by a picker. It hides the tab bar and binds a combo-box
 * view model, and each time the page appears it reloads attachments, selects the stored answer and
 * disables the container when the answer is read-only.
 */
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.ViewModel;
using CyroTro.Services;
using CyroTro.Views;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestComboBoxPage : SOLRITRAContentPage
    {
        public RMSQQuestComboBoxPage()
        {
            Shell.SetTabBarIsVisible(this, false);
            InitializeComponent();
            BindingContext = new RMSQQuestComboBoxViewModel();
        }

        protected override void OnAppearing()
        {
            var viewModel = (RMSQBaseQuestViewModel)BindingContext;
            viewModel.LoadAttachFiles();
            base.OnAppearing();
            // When no answer item exists or no item id matches answerInteger, Find returns null,
            // so nothing is selected.
            picker.SelectedItem = viewModel.QuestaoAtual.listItens.Find(p => p.itemId == viewModel.RespostaItem?.answerInteger);
            SOLRITRAViewUtilsClass.SetDisabledByCondition(slContainer, viewModel.Resposta.isReadOnly);
        }

        private void picker_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void ArrowDown_Clicked(object sender, EventArgs e)
        {
            // Focusing the picker opens its list, so the arrow acts as a second way to open it.
            picker.Focus();
        }
    }
}
