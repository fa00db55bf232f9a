/*
 * Shows the current question's items as radio buttons and stores the chosen item id as the view
 * model's integer answer. The options are rebuilt each time the page appears, and the saved answer
 * is selected again. Clicking the option that is already chosen clears the answer.
 */
using System;
using System.Linq;
using CyroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyroTro.Qualidade.ViewModel;
using Plugin.InputKit.Shared.Controls;
using CyroTro.Qualidade.Models;
using RadioButton = Plugin.InputKit.Shared.Controls.RadioButton;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestRadio : SOLRITRAContentPage
    {
        #region PROPERTIES

        /// <summary>
        /// Counts clicks since the selection last changed; the branch that clears the answer needs
        /// more than one.
        /// </summary>
        int count = 0;
        public Command ItemSelected { get; }

        #endregion

        #region LOAD

        public RMSQQuestRadio()
        {
            Shell.SetTabBarIsVisible(this, false);
            InitializeComponent();
            ItemSelected = new Command(OnItemSelected);
            this.BindingContext = new RMSQQuestRadioViewModel();
        }

        protected override void OnAppearing()
        {
            GetOptions();
            base.OnAppearing();
            // Runs after GetOptions, so the read-only flag also covers the radio buttons that were
            // just built.
            SOLRITRAViewUtilsClass.SetDisabledByCondition(slContainer, ((RMSQQuestRadioViewModel)BindingContext).Resposta.isReadOnly);
        }

        #endregion

        #region R A D I O


        private void radioGroupOptions_SelectedItemChanged(object sender, EventArgs e)
        {
            // Resetting here means a click that changes the selection never counts toward clearing
            // it.
            count = 0;
            ((RMSQQuestRadioViewModel)BindingContext).RespostaItem.answerInteger = (int?)radioGroupOptions.SelectedItem;
        }

        void GetOptions()
        {
            // The selection is cleared before the buttons are removed, and the saved answer is set
            // again once they are rebuilt.
            radioGroupOptions.SelectedItem = null;
            radioGroupOptions.Children.Clear();
            var model = (RMSQQuestRadioViewModel)BindingContext;
            if (model.QuestaoAtual.listItens.Any())
            {
                foreach (var item in model.QuestaoAtual.listItens)
                {
                    RadioButton radio = new RadioButton
                    {
                        AutomationId = item.itemId.ToString(),
                        Value = item.itemId,
                        Text = item.textitem,
                        CircleColor = Color.FromHex("#0C9ABE"),
                        Color = Color.FromHex("#0C9ABE"),
                        TextColor = Color.FromHex("#4a5c60"),
                        TextFontSize = 16,
                        ClickCommand = ItemSelected
                    };
                    // The button passes itself as the command parameter, so OnItemSelected gets it
                    // as sender.
                    radio.CommandParameter = radio;
                    radioGroupOptions.Children.Add(radio);
                }
            }
            radioGroupOptions.SelectedItem = model.RespostaItem.answerInteger;
            model.LoadAttachFiles();
        }

        public virtual void OnItemSelected(object sender)
        {
            count++;
            RadioButton rb = (RadioButton)sender;
            var model = (RMSQQuestRadioViewModel)BindingContext;
            // Example: the answer is 3. After a click on item 3 with no selection change in
            // between, count goes above 1, so the button is unchecked and the answer becomes null.
            if ((int?)rb.Value == model.RespostaItem.answerInteger
                && count > 1
                && radioGroupOptions.Children.Contains(sender))
            {
                rb.IsChecked = false;
                model.RespostaItem.answerInteger = null;
                count = 0;
            }
        }

        #endregion
    }
}
