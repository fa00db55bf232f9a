/*
 * Replaces the local data with a demonstration dataset after the user confirms on a prompt.
 * CriarBaseDemonstracao marks the config as example mode and clears the server URL. It then wipes
 * the tables through LimparBase and inserts one login, one inspection form with sixteen questions
 * (two with choice items), and paired response records per city. Finally it logs out, so the next
 * sign-in uses the seeded account. The repository fields are the shared state that every helper
 * writes through.
 */
using MinhaQualidade.Repository;
using MinhaQualidade.Resx;
using CyroTro;
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using CyroTro.Repository;
using CyroTro.Utils;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MinhaQualidade.Services
{
    public class BaseExemploService
    {
        #region Properties

        /// <summary>
        /// Each instance creates its own repositories, and every helper below inserts or clears
        /// through these same fields.
        /// </summary>
        FormRepository formRepository = new FormRepository();
        FormQuestaoRepository formQuestaoRepository = new FormQuestaoRepository();
        FormQuestaoItemRepository formQuestaoItemRepository = new FormQuestaoItemRepository();
        FormRespostaRepository formRespostaRepository = new FormRespostaRepository();
        FormRespostaItemRepository formRespostaItemRepository = new FormRespostaItemRepository();
        LogSincronismoRepository logSincronismoRepository = new LogSincronismoRepository();

        UserParamsRepository userParamsRepository = new UserParamsRepository();
        UserLoginRepository userRepository = new UserLoginRepository();

        #endregion

        public async Task CriarBaseDemonstracao()
        {
            // DisplayAlert returns true only when the accept button (the "yes" label) is tapped.
            // Any other answer leaves config and data untouched.
            var resp = await Shell.Current.DisplayAlert(Resources.MsgAtencao, Resources.MsgInfoSeraoPerdidas, Resources.LabelSim, Resources.LabelNao);
            if (resp == true)
            {
                // The config is saved before any table is cleared. If a later step throws, the app
                // is already flagged as example mode with no server URL.
                var config = SOLRITRAApplication.GetConfigLib();
                config.IsBaseExemplo = true;
                config.UrlServidor = string.Empty;
                SOLRITRAApplication.SaveConfig(config);

                await LimparBase();

                // The seeded login stores only the encrypted form of its password, produced by the
                // library's Encrypt call. savePassword is set so the credential can be kept for
                // the login screen.
                var userMestre = new SOLRITRAUserLoginModel();
                userMestre.login = "mestre";
                userMestre.encryptedPassword = new SOLRITRACriptografia().Encrypt("valrelin");
                userMestre.lastLoginDate = DateTime.Now;
                userMestre.savePassword = true;

                await userRepository.SaveAsync(userMestre);

                // formId 1 is fixed. The questions, items and responses below copy it from this
                // object, so changing it here keeps them consistent.
                var formAlvenaria = new Form { formId = 1, categoryId = (int)CategoriaFormEnum.Tarefa, title = "Serviço Alvernaria de Elevação" };

                await formRepository.InsertAsync(formAlvenaria);

                #region Questoes

                // The post-increment passes the current value and then advances it. Questions
                // therefore get ids 1 to 16 in call order, and order equals id, so reordering
                // these lines reorders the form.
                var idQuestao = 1;

                await CriarQuestao(formAlvenaria, idQuestao++, "Data da inspeção", TipoControleEnum.Data);
                await CriarQuestao(formAlvenaria, idQuestao++, "A altura de janela e peitoril estão de acordo com o estabelecido em projeto?", TipoControleEnum.SimOuNao);
                await CriarQuestao(formAlvenaria, idQuestao++, "As alvenarias encontram-se planas?", TipoControleEnum.SimOuNao);
                await CriarQuestao(formAlvenaria, idQuestao++, "Foram obedecidos os esquadros nos encontros de alvenaria?", TipoControleEnum.SimOuNao);
                await CriarQuestao(formAlvenaria, idQuestao++, "Foram obedecidas as dimensões dos vãos de porta com a folga de 4cm para cada lado?", TipoControleEnum.SimOuNao);
                await CriarQuestao(formAlvenaria, idQuestao++, "As alvenarias encontram-se no prumo?", TipoControleEnum.SimOuNao);
                await CriarQuestao(formAlvenaria, idQuestao++, "O encontro das parede encontra-se amarrado?", TipoControleEnum.SimOuNao);
                await CriarQuestao(formAlvenaria, idQuestao++, "Foram aplicadas vergas e contra - vergas nas portas e janelas, com o apoio igual ou maior que 20cm para cada lado?", TipoControleEnum.SimOuNao);
                await CriarQuestao(formAlvenaria, idQuestao++, "O ambiente de trabalho encontra - se limpo e organizado?", TipoControleEnum.SimOuNao);
                await CriarQuestao(formAlvenaria, idQuestao++, "Responsável pela inspeção", TipoControleEnum.Texto);
                await CriarQuestao(formAlvenaria, idQuestao++, "QRCode do equipamento", TipoControleEnum.QRCode);
                await CriarQuestao(formAlvenaria, idQuestao++, "Código de barras do equipamento", TipoControleEnum.CodigoBarras);
                // As the 13th call, this question gets questionId 13. Its three choices are stored
                // as items 1, 2 and 3 under that same key.
                await CriarQuestaoComItems(formAlvenaria, idQuestao++, "Equipe de inspeção", TipoControleEnum.RadioButton, new string[] { "EQUIPE 1", "EQUIPE 2", "EQUIPE 3" });
                await CriarQuestaoComItems(formAlvenaria, idQuestao++, "Local da inspeção", TipoControleEnum.ComboBox, new string[] { "ANDAR 1", "ANDAR 2", "ANDAR 3" });
                await CriarQuestao(formAlvenaria, idQuestao++, "Valor da inspeção", TipoControleEnum.ValorDecimal);
                await CriarQuestao(formAlvenaria, idQuestao++, "Qual a cidade onde está sendo realizada a inspeção ?", TipoControleEnum.Texto);

                #endregion

                #region Respostas de formulario

                // answerId is passed explicitly rather than counted, so each call must use a value
                // not already inserted in this run. The second visit per city is due three months
                // after the first. AddMonths clamps a day past the end of the target month to that
                // month's last day.
                await CriaFormularioResposta(formAlvenaria, 1, "1a Inspeção", "BELO HORIZONTE", DateTime.Today.AddDays(2));
                await CriaFormularioResposta(formAlvenaria, 2, "2a Inspeção", "BELO HORIZONTE", DateTime.Today.AddDays(2).AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 3, "1a Inspeção", "SÃO PAULO", DateTime.Today.AddDays(1));
                await CriaFormularioResposta(formAlvenaria, 4, "2a Inspeção", "SÃO PAULO", DateTime.Today.AddDays(1).AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 7, "1a Inspeção", "RIO DE JANEIRO", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 8, "2a Inspeção", "RIO DE JANEIRO", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 9, "1a Inspeção", "GOIÂNIA", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 10, "2a Inspeção", "GOIÂNIA", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 11, "1a Inspeção", "BRASíLIA", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 12, "2a Inspeção", "BRASíLIA", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 13, "1a Inspeção", "VITÓRIA", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 14, "2a Inspeção", "VITÓRIA", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 15, "1a Inspeção", "FORTALEZA", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 16, "2a Inspeção", "FORTALEZA", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 17, "1a Inspeção", "CURITIBA", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 18, "2a Inspeção", "CURITIBA", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 19, "1a Inspeção", "PORTO ALEGRE", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 20, "2a Inspeção", "PORTO ALEGRE", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 21, "1a Inspeção", "FLORIANÓPOLIS", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 22, "2a Inspeção", "FLORIANÓPOLIS", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 23, "1a Inspeção", "CAMPO GRANDE", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 24, "2a Inspeção", "CAMPO GRANDE", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 25, "1a Inspeção", "SALVADOR", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 26, "2a Inspeção", "SALVADOR", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 27, "1a Inspeção", "CUIABÁ", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 28, "2a Inspeção", "CUIABÁ", DateTime.Today.AddMonths(3));

                await CriaFormularioResposta(formAlvenaria, 29, "1a Inspeção", "MANAUS", DateTime.Today);
                await CriaFormularioResposta(formAlvenaria, 30, "2a Inspeção", "MANAUS", DateTime.Today.AddMonths(3));

                #endregion

                // The shown credentials must match the login and password seeded above. Changing
                // one without the other breaks the instructions.
                await Xamarin.Forms.Shell.Current.DisplayAlert("Informação", "Base de demonstração criada com sucesso! Fazer o login com usuário 'mestre' e senha 'valrelin'.", "OK");

                // Logout runs only after everything was inserted. The user then returns to sign in
                // with the new account.
                await App.GetApp().Logout();
            }
        }

        /// <summary>
        /// Builds one response header with no answers yet. For the call with answerId 3, the
        /// description becomes the form title, then " - SÃO PAULO - 1a Inspeção". statusId starts
        /// as not started and answerDate is null until it is answered. The owner and creator are
        /// the seeded login, so that user sees these records.
        /// </summary>
        private async Task CriaFormularioResposta(Form formAlvenaria, int answerId, string tilulo, string local, DateTime prazo)
        {
            var formResposta = new FormResposta
            {
                formId = formAlvenaria.formId,
                answerId = answerId,
                description = formAlvenaria.title + " - " + local + " - " + tilulo,
                localDescription = local,
                userCode = "mestre",
                dueDate = prazo,
                statusId = (int)FormRespostaStatusEnum.NaoIniciado,
                reccreatedby = "mestre",
                reccreatedon = DateTime.Now,
                answerDate = null
            };
            await formRespostaRepository.InsertAsync(formResposta);
        }

        /// <summary>
        /// Every question created here is mandatory and allows an evidence image and an
        /// observation, neither of which is required. order is copied from questionId. The saved
        /// model is returned so callers can reuse its form and question keys.
        /// </summary>
        private async Task<FormQuestao> CriarQuestao(Form formulario, int questionId, string questao, TipoControleEnum tipoControle)
        {
            var formQuestao = new FormQuestao
            {
                formId = formulario.formId,
                questionId = questionId,
                question = questao,
                typeId = (int)tipoControle,
                order = questionId,
                mandatory = true,
                evidenceImage = true,
                observation = true,
                evidenceImageMandatory = false,
                observationMandatory = false
            };
            await formQuestaoRepository.InsertAsync(formQuestao);

            return formQuestao;
        }

        /// <summary>
        /// Creates the question first, then its items keyed by that question's formId and
        /// questionId. itemId and order both count from 1 in array order. An empty array leaves a
        /// question with no items.
        /// </summary>
        private async Task CriarQuestaoComItems(Form formulario, int questionId, string questao, TipoControleEnum tipoControle, string[] items)
        {
            var formQuestao = await CriarQuestao(formulario, questionId, questao, tipoControle);

            var indice = 1;
            foreach (var item in items)
            {
                // For the team question, the entries become items 1, 2 and 3 with matching order
                // values.
                var itemDataExample = new FormQuestaoItem
                {
                    formId = formQuestao.formId,
                    questionId = formQuestao.questionId,
                    itemId = indice,
                    textitem = item,
                    order = indice
                };

                await formQuestaoItemRepository.InsertAsync(itemDataExample);

                indice++;
            }
        }

        /// <summary>
        /// The method is public and is also the wipe step of CriarBaseDemonstracao. Within each
        /// group, item and question tables are cleared before the form table, and response items
        /// before responses. The login table is emptied last, so the previous account is gone once
        /// this completes.
        /// </summary>
        public async Task LimparBase()
        {
            // Formulario
            await formQuestaoItemRepository.ClearTable();
            await formQuestaoRepository.ClearTable();
            await formRepository.ClearTable();

            // Resposta
            await formRespostaItemRepository.ClearTable();
            await formRespostaRepository.ClearTable();

            // Param
            await userParamsRepository.ClearTable();
            await userParamsRepository.ClearTable();

            // Logreceber
            await logSincronismoRepository.ClearTable();

            // usuario
            await userRepository.ClearTable();
        }
    }
}
