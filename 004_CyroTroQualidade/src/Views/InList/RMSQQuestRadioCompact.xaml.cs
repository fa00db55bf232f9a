/*
 * Shows one question as a compact list of radio buttons and keeps the chosen item id in the view
 * model's answer. Setting a BindingContext rebuilds the buttons from the question's items, then
 * checks the saved answer once. A selection change stores the new id and saves it. Clicking the
 * already chosen option again clears and saves the answer.
 */
using CyroTro.Qualidade.ViewModel;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.InList
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestRadioCompact : ContentView
    {  
        /// <summary>
        /// Shared by every generated radio button as its click command, and each button passes
        /// itself as the parameter.
        /// </summary>
        public Command ItemSelected { get; }
        private bool HasSetRadio;
        /// <summary>
        /// Counts clicks since the last selection change or cleared answer; OnItemSelected clears
        /// an answer only when this is above 1.
        /// </summary>
        private int count;
        public RMSQQuestRadioCompact()
        {
            InitializeComponent();
            ItemSelected = new Command(OnItemSelected);
        }

        private async void radioGroupOptions_SelectedItemChanged(object sender, EventArgs e)
        {
            // Resetting here means a repeated click on the same option is needed before it can be
            // unchecked.
            count = 0;
            var viewModel = (RMSQQuestRadioViewModel)BindingContext;
            // SelectedItem holds the itemId that GetOptions stored as the button's Value, so it
            // casts to a nullable int.
            viewModel.RespostaItem.answerInteger = (int?)radioGroupOptions.SelectedItem;
            await viewModel.SaveRespostaItemCompact();
        }       

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "BindingContext" && BindingContext != null)
            {
                // Options are rebuilt before HasSetRadio is reset, so the block below checks the
                // saved answer against the new buttons.
                GetOptions();
                HasSetRadio = false;
                ((RMSQQuestRadioViewModel)BindingContext).UpdateControles();
            }
            // The saved answer is pushed to the radio buttons only once per BindingContext, and
            // only after options exist and a BindingContext is set.
            if (radioGroupOptions != null && radioGroupOptions.Children != null && radioGroupOptions.Children.Count > 0 && !HasSetRadio && BindingContext != null)
            {
                var viewModel = (RMSQQuestRadioViewModel)BindingContext;
                for (int i = 0; i < radioGroupOptions.Children.Count; i += 1)
                {
                    if (viewModel.RespostaItem.answerInteger != null)
                    {
                        // Value is typed as object while the answer is an int?, so both are
                        // compared through their string forms.
                        if (((Plugin.InputKit.Shared.Controls.RadioButton)radioGroupOptions.Children[i]).Value.ToString() == viewModel.RespostaItem.answerInteger.Value.ToString())
                        {
                            ((Plugin.InputKit.Shared.Controls.RadioButton)radioGroupOptions.Children[i]).IsChecked = true;
                            break;
                        }
                    }
                }
                // Set even when the answer is null or matches no option, so later property changes
                // don't retry for this context.
                HasSetRadio = true;
            }
        }

        private void GetOptions()
        {
            radioGroupOptions.SelectedItem = null;
            // Removing the old buttons first keeps a reused view from mixing in options from a
            // previous question.
            radioGroupOptions.Children.Clear();

            RMSQQuestRadioViewModel viewModel = (RMSQQuestRadioViewModel)BindingContext;
            if (viewModel.QuestaoAtual.listItens.Any())
            {
                foreach (var item in viewModel.QuestaoAtual.listItens)
                {
                    var option = new Plugin.InputKit.Shared.Controls.RadioButton();
                    option.AutomationId = item.itemId.ToString();
                    option.Value = item.itemId;
                    option.Text = item.textitem;
                    option.CircleColor = Color.FromHex("#0C9ABE");
                    option.Color = Color.FromHex("#0C9ABE");
                    option.TextColor = Color.FromHex("#4a5c60");
                    option.TextFontSize = 14;
                    option.ClickCommand = ItemSelected;
                    // Read-only questions still list their options, but the buttons are disabled.
                    option.IsEnabled = !viewModel.QuestionIsReadOnly;
                    option.CommandParameter = option;
                    radioGroupOptions.Children.Add(option);
                }
            }
            viewModel.LoadAttachFiles();
            this.pancakePanel.ForceLayout();
        }

        public virtual async void OnItemSelected(object sender)
        {
            count++;
            var option = (Plugin.InputKit.Shared.Controls.RadioButton)sender;
            var viewModel = (RMSQQuestRadioViewModel)BindingContext;
            // The Contains check ignores clicks from buttons that are no longer in the group, for
            // example after the options were rebuilt.
            if ((int?)option.Value == viewModel.RespostaItem.answerInteger && count > 1
                && radioGroupOptions.Children.Contains<object>(sender))
            {
                option.IsChecked = false;
                // Unchecking raises no selection change, so the cleared answer is saved here.
                viewModel.RespostaItem.answerInteger = null;
                count = 0;
                await viewModel.SaveRespostaItemCompact();
            }
        }
    }
}
