/*
 * A compact date-question view that saves the answer through its view model when the picked date
 * changes, and loads attachments and refreshes controls whenever a new binding context is set.
 */
using CyroTro.Qualidade.ViewModel;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CyroTro.Qualidade.Views.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestDateCompact : ContentView
    {
        public RMSQQuestDateCompact()
        {
            InitializeComponent();
        }

        private async void DatePicker_OnNullableDateChanged(object sender, EventArgs e)
        {
            // The binding context must be an RMSQQuestDateViewModel here, or the cast throws.
            await ((RMSQQuestDateViewModel)BindingContext).SaveRespostaItemCompact();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);


            // This runs on each context replacement; a cleared (null) context is skipped.
            if (propertyName == "BindingContext" && BindingContext != null)
            {
                ((RMSQBaseQuestViewModel)BindingContext).LoadAttachFiles();
                ((RMSQBaseQuestViewModel)BindingContext).UpdateControles();
            }
        }
    }
}
