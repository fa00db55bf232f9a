/*
 * Builds the Xamarin.Forms page for one question, choosing the page class from the question's
 * control type. The index overload creates the page and fills its view model with the current
 * answer and the index. The parameterless override passes the base context's current question
 * index.
 */
using MinhaQualidade.Views;
using MinhaQualidade.Views.PerguntasPage;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MinhaQualidade.Models
{
    public class Contexto : RMSQContexto
    {
        public async Task<ContentPage> GetPageQuestaoAsync(int questaoIndice)
        {
            ContentPage retorno = null;

            // The question is read from the app-wide context returned by App.GetContexto(), not
            // necessarily from this instance.
            FormQuestao quest = App.GetContexto().GetQuestao(questaoIndice);

            // An index with no question yields null instead of a page.
            if (quest == null)
            {
                return retorno;
            }

            switch ((TipoControleEnum)quest.typeId)
            {
                case TipoControleEnum.SimOuNao:
                    retorno = new QuestYorNPage();
                    break;
                case TipoControleEnum.Data:
                    retorno = new QuestDatePage();
                    break;
                case TipoControleEnum.ValorDecimal:
                    retorno = new QuestQuantPage();
                    break;
                case TipoControleEnum.ComboBox:
                    retorno = new QuestComboBoxPage();
                    break;
                case TipoControleEnum.RadioButton:
                    retorno = new QuestRadioPage();
                    break;
                case TipoControleEnum.MultiplaEscolha:
                    retorno = new QuestOptionsPage();
                    break;
                case TipoControleEnum.QRCode:
                    retorno = new QuestQRCodePage();
                    break;
                case TipoControleEnum.CodigoBarras:
                    retorno = new QuestBarCodePage();
                    break;
                case TipoControleEnum.Assinatura:
                    retorno = new QuestSignPage();
                    break;
                case TipoControleEnum.Texto:
                    retorno = new QuestTextPage();
                    break;
                // Any control type without a case here stops page creation with an exception.
                default:
                    throw new NotImplementedException("Tipo de questão não implementado: " + quest.typeId.ToString());
            }

            // Each page's BindingContext must be an RMSQBaseQuestViewModel, or this cast throws.
            RMSQBaseQuestViewModel vm = (RMSQBaseQuestViewModel)retorno.BindingContext;
            vm.Resposta = RespostaAtual;
            vm.indiceQuestao = questaoIndice;
            return retorno;
        }

        /// <summary>
        /// Uses indiceQuestaoAtual, so that index must be set before this is called.
        /// </summary>
        public override async Task<ContentPage> GetPageQuestaoAsync()
        {
            return await GetPageQuestaoAsync(indiceQuestaoAtual);
        }
    }
}
