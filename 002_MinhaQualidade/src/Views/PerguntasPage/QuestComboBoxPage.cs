/*
 * Shows a combo-box question bound to a new QuestComboBoxViewModel; closing runs the base close
 * logic, then has the context return to the previous question.
 */
using CyroTro.Qualidade.Views;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestComboBoxPage:RMSQQuestComboBoxPage
    {
        public QuestComboBoxPage()
        {
            this.BindingContext = new ViewModels.PerguntasViewModel.QuestComboBoxViewModel();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
