/*
 * Date-question page that, each time it appears, loads attachments through its bound question view
 * model and sets the container's disabled state from the answer's read-only flag.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyroTro.Qualidade.ViewModel;
using CyroTro.Qualidade.Views.UserControl;
using CyroTro.Views;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestDate : SOLRITRAContentPage
    {
        public RMSQQuestDate()
        {
            InitializeComponent();
            this.datePicker.OnNullableDateChanged += DatePicker_OnNullableDateChanged;
        }

        private void DatePicker_OnNullableDateChanged(object sender, EventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            // BindingContext must already hold an RMSQBaseQuestViewModel here, or this cast
            // throws.
            var viewModel = (RMSQBaseQuestViewModel)BindingContext;
            viewModel.LoadAttachFiles();
            base.OnAppearing();
            // Re-evaluated on every appearance, so the container tracks the current isReadOnly
            // value.
            SOLRITRAViewUtilsClass.SetDisabledByCondition(this.slContainer, viewModel.Resposta.isReadOnly);

        }
    }
}
