/*
 * A compact view for a QR-code question item. When its code entry loses focus while holding text,
 * it asks the bound question view model to save the answer. Each time a new view model is bound,
 * the view loads that view model's attachments and refreshes its controls.
 */
using Plugin.InputKit.Shared.Views;
using CyroTro.Qualidade.ViewModel;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestQRCodeCompact : ContentView
    {
        public RMSQQuestQRCodeCompact()
        {
            InitializeComponent();
        }

        async void entryCode_Unfocused(object sender, FocusEventArgs e)
        {
            // An empty or cleared entry triggers no save, so blurring an empty field keeps any
            // earlier answer.
            if(!string.IsNullOrEmpty(entryCode.Text))
            {
               await (this.BindingContext as RMSQBaseQuestViewModel).SaveRespostaItemCompact();
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The view skips a null context, which covers the view being unbound.
            if (propertyName == "BindingContext" && BindingContext != null)
            {
                (BindingContext as RMSQBaseQuestViewModel).LoadAttachFiles();
                (BindingContext as RMSQBaseQuestViewModel).UpdateControles();
            }
        }
    }
}
