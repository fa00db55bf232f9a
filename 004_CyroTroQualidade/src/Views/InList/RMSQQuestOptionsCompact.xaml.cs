/*
 * Compact in-list view of a question with options: it saves the answer each time the radio group's
 * selection changes. Whenever a view model is bound, it loads the question's attachments and
 * updates its controls.
 */
using CyroTro.Qualidade.ViewModel;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestOptionsCompact : ContentView
    {
        public RMSQQuestOptionsCompact()
        {
            InitializeComponent();
        }

        private async void radioGroupOptions_SelectedItemChanged(object sender, EventArgs e)
        {
            // SelectedItem is bound TwoWay to RespostaItem.answerInteger, which already holds the
            // chosen option's itemId here.
            await ((RMSQQuestOptionsViewModel)BindingContext).SaveRespostaItemCompact();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Runs each time a non-null context is assigned, and setting it to null skips the
            // reload. The context must be an RMSQQuestOptionsViewModel, or the cast throws.
            if (propertyName == "BindingContext" && BindingContext != null)
            {
                ((RMSQQuestOptionsViewModel)BindingContext).LoadAttachFiles();
                ((RMSQQuestOptionsViewModel)BindingContext).UpdateControles();
            }
        }
    }
}
