/*
 * Compact in-list view of a text question. A new non-null binding context makes the view model
 * load its attached files and refresh its controls, and leaving the editor saves the answer
 * through that same view model.
 */
using CyroTro.Qualidade.ViewModel;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestTextCompact : ContentView
    {
        public RMSQQuestTextCompact()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every loss of focus, so the answer is saved again even when the text has not
        /// changed.
        /// </summary>
        private async void editorText_Unfocused(object sender, FocusEventArgs e)
        {
            // The text binding is TwoWay, so RespostaItem.answerText already holds the typed text.
            await ((RMSQQuestTextViewModel)BindingContext).SaveRespostaItemCompact();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "BindingContext" && BindingContext != null)
            {
                ((RMSQQuestTextViewModel)BindingContext).LoadAttachFiles();
                ((RMSQQuestTextViewModel)BindingContext).UpdateControles();
            }
        }
    }
}
