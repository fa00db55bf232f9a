using MinhaQualidade.Repository;
using CyroTro.Models;
using CyroTro.Qualidade.Resx;
using CyroTro.Qualidade.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyroTro.Qualidade.Models
{
    /// <summary>
    /// Holds the navigation state of a form being answered: the loaded forms, the ordered question
    /// list, the index of the current question and the answer records tied to it. Subclasses supply
    /// the question page.
    /// </summary>
    public abstract class RMSQContexto : SOLRITRAContextModel
    {
        public List<Form> ListForms { get; set; } = new List<Form>();
        private int _indiceQuestaoAtual;
        public int indiceQuestaoAtual
        {
            get
            {
                return _indiceQuestaoAtual;
            }
            set
            {
                // The index is stored before the lookup, so GetQuestao sees the new value; an
                // out-of-range index leaves RespostaItem unchanged rather than clearing it.
                _indiceQuestaoAtual = value;

                if (RespostaAtual != null)
                {
                    FormQuestao questaoAtual = GetQuestao(value);

                    if (questaoAtual != null)
                    {
                        // Matches by questionId only, so if the answer list holds two items for
                        // the same question, the first one wins.
                        RespostaItem = RespostaAtual?.listQuestoesRespostas?.Find(p => p.questionId == questaoAtual.questionId);
                    }
                }

                this.OnPropertyChanged(nameof(indiceQuestaoAtual));
            }
        }
        public List<FormQuestao> ListFormQuestoes { get; set; }

        private FormResposta _respostaAtual;

        public FormResposta RespostaAtual
        {
            get
            {
                return _respostaAtual;
            }
            set
            {
                _respostaAtual = value;

                this.OnPropertyChanged(nameof(RespostaAtual));
            }
        }

        private FormRespostaItem _respostaItem;

        public FormRespostaItem RespostaItem
        {
            get
            {
                return _respostaItem;
            }
            set
            {
                _respostaItem = value;

                this.OnPropertyChanged(nameof(RespostaItem));
            }
        }
        /// <summary>
        /// Método para avançar para a próxima questão. 
        /// </summary>
        /// <returns></returns>
        public async Task<bool> AvancarProximaQuestao()
        {
            // Saves before moving so the answer on the page being left is persisted even when
            // there is no next question.
            await SalvarRespostaQuestao();

            // With 5 questions, moving is allowed from indices 0 to 3; at index 4 the method
            // returns false. A null question list makes the comparison false, so it also returns
            // false.
            if (this.indiceQuestaoAtual < ListFormQuestoes?.Count - 1)
            {
                this.indiceQuestaoAtual = this.indiceQuestaoAtual + 1;
            }
            else
            {
                return false;
            }

            // Goes through the application context rather than this instance, so the item comes
            // from whichever context is registered there.
            this.RespostaItem = RMSQApplication.GetContexto().GetRespostaItemAsync();

            return true;
        }

        /// <summary>
        /// Método para voltar para a questão anterior.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> VoltarQuestaoAnterior()
        {
            await SalvarRespostaQuestao();

            // From the first question (index 0) there is no previous one, so it stays there.
            if (this.indiceQuestaoAtual > 0)
            {
                this.indiceQuestaoAtual = this.indiceQuestaoAtual - 1;
            }
            else
            {
                return false;
            }

            this.RespostaItem = RMSQApplication.GetContexto().GetRespostaItemAsync();

            return true;
        }

        /// <summary>
        /// Método que obtém um formulário dado o identificador dele.
        /// </summary>
        /// <param name="formId"></param>
        /// <returns></returns>
        public async Task<Form> GetForm(int formId)
        {
            Form form = null;

            // The in-memory cache is checked first; only a miss reaches the database, and only a
            // found form is cached, so a missing id is queried again on every call.
            form = this.ListForms.Find(p => p != null && p.formId == formId);

            if (form != null)
            {
                return form;
            }

            var formRepository = new FormRepository();

            form = await formRepository.GetFirst(p => p.formId == formId);

            if (form != null)
            {
                this.ListForms.Add(form);
            }

            return form;
        }
        /// <summary>
        /// Método para salvar as respostas da questão atual
        /// </summary>
        /// <returns></returns>
        private async Task SalvarRespostaQuestao()
        {
            // Saves only when the current page is bound to a question view model; on any other
            // page nothing is written.
            if (Shell.Current.CurrentPage.BindingContext is RMSQBaseQuestViewModel)
            {
                var vModel = (RMSQBaseQuestViewModel)Shell.Current.CurrentPage.BindingContext;

                await SalvarRespostaQuestaoCompact(vModel);
            }
        }
        /// <summary>
        /// Método para salvar a resposta da questão
        /// </summary>
        /// <param name="vModel"></param>
        /// <returns></returns>
        public async Task SalvarRespostaQuestaoCompact(RMSQBaseQuestViewModel vModel)
        {
            // The item is stamped with the current user on every save, so the per-user lookups in
            // GetQuestoes find it later.
            vModel.RespostaItem.recCreatedBy = this.User;

            var formRespostaItemRepository = new FormRespostaItemRepository();
            // The item is saved before its parent answer; the two saves are separate calls, so a
            // failure on the second leaves the item saved alone.
            await formRespostaItemRepository.SaveAsync(vModel.RespostaItem);

            var formRespostaRepository = new FormRespostaRepository();
            await formRespostaRepository.SaveAsync(vModel.Resposta);
        }

        /// <summary>
        /// Método para verificar se a questão atual é a última.
        /// </summary>
        /// <returns></returns>
        public bool IsUltimaQuestao()
        {
            // Returns false when the question list is null, since the lifted comparison with null
            // is false.
            return this.indiceQuestaoAtual == this.ListFormQuestoes?.Count - 1;
        }

        /// <summary>
        /// Método para obter a questão atual.
        /// </summary>
        /// <returns></returns>
        public FormQuestao GetQuestaoAtual()
        {
            if (this.indiceQuestaoAtual >= 0 && this.indiceQuestaoAtual < ListFormQuestoes?.Count)
            {
                return ListFormQuestoes[this.indiceQuestaoAtual];
            }
            return null;
        }
        /// <summary>
        /// Método para obter uma questão dado o índice da questão na lista de questões
        /// </summary>
        /// <param name="indice"></param>
        /// <returns></returns>
        public FormQuestao GetQuestao(int indice)
        {
            if (indice >= 0 && indice < ListFormQuestoes?.Count)
            {
                return ListFormQuestoes[indice];
            }
            return null;
        }

        /// <summary>
        /// Método para obter o total de questões.
        /// </summary>
        /// <returns></returns>
        public int GetTotalQuestoes()
        {
            // Unlike the other helpers, this one throws when ListFormQuestoes is null.
            return this.ListFormQuestoes.Count();
        }

        /// <summary>
        /// Busca as questões do formulário da resposta informada, ordenadas por "order", e as alternativas de cada questão.
        ///Se a resposta não possuir uma lista de respostas das questões, cria a lista com a resposta mais recente do usuário para cada questão
        ///(ou uma nova resposta, se não houver), carrega os anexos de cada resposta e calcula o percentual concluído.
        /// </summary>
        /// <param name="formResposta"></param>
        /// <returns></returns>
        public virtual async Task<List<FormQuestao>> GetQuestoes(FormResposta formResposta)
        {
            var messageError = string.Empty;
            try
            {
                var formQuestaoRepository = new FormQuestaoRepository();
                var formQuestaoItemRepository = new FormQuestaoItemRepository();

                //Busca questões do formulário atual
                var listQuestoes = await formQuestaoRepository.GetAllItems(x => x.formId == formResposta.formId).OrderBy(p => p.order).ToListAsync();

                // A form with no questions is an error; the message names the form when it is
                // attached, and the catch shows it instead of the exception text.
                if (listQuestoes.Count == 0)
                {
                    if (formResposta.form != null)
                    {
                        messageError = string.Format(Resources.FormularioSemQuestoes, formResposta.form.formId, formResposta.form.title);
                    }
                    else
                    {
                        messageError = Resources.FormularioSemQuestoesExistentes;
                    }

                    throw new Exception(messageError);
                }

                //Itera a lista de questões para obter as alternativas de cada questão
                foreach (var questao in listQuestoes)
                {
                    questao.listItens = await formQuestaoItemRepository.GetAllItems(x => x.formId == questao.formId && x.questionId == questao.questionId).OrderBy(p => p.order).ToListAsync();
                }

                //Atualiza lista de questões da resposta do Form atual
                if (formResposta.listQuestoesRespostas == null)
                {
                    formResposta.listQuestoesRespostas = new List<FormRespostaItem>();

                    foreach (var formQuestao in listQuestoes)
                    {
                        //Busca respostas para uma questão e usuário, qualquer resposta
                        var formRespostaItemRespository = new FormRespostaItemRepository();

                        var listQuestoesRespostas = await formRespostaItemRespository.GetAllItems(x => x.formId == formQuestao.formId && x.answerId == formResposta.answerId && x.recCreatedBy.ToLower() == this.User.ToLower() && x.questionId == formQuestao.questionId).ToListAsync();

                        FormRespostaItem formRespostaItem = null;

                        if (listQuestoesRespostas.Count > 0)
                        {
                            // When the user has several items for a question, the one with the
                            // highest answerItemId is taken as the latest.
                            var maxIdAnswer = listQuestoesRespostas.Max(p => p.answerItemId);

                            formRespostaItem = listQuestoesRespostas.Where(p => p.answerItemId == maxIdAnswer).FirstOrDefault();
                        }

                        if (formRespostaItem == null)
                        {
                            formRespostaItem = new FormRespostaItem();

                            formRespostaItem.questionId = formQuestao.questionId;
                            formRespostaItem.formId = formQuestao.formId;
                            // The new item takes its answerId from RespostaAtual, not from
                            // formResposta, so RespostaAtual must be set before this runs.
                            formRespostaItem.answerId = this.RespostaAtual.answerId;
                            // Each new item starts at 1; later items for the same question are
                            // told apart by a higher answerItemId.
                            formRespostaItem.answerItemId = 1;
                            formRespostaItem.recCreatedBy = this.User;

                            await formRespostaItemRespository.InsertAsync(formRespostaItem);
                        }

                        formRespostaItem.formResposta = formResposta;

                        formRespostaItem.formQuestao = formQuestao;

                        var attachFileRepository = new CyroTro.Repository.AttachFileRepository();

                        (await attachFileRepository.GetAllItems(p => p.idReferenceKey == formRespostaItem.IdSqlite && p.recCreatedBy.ToLower() == this.User.ToLower()).ToListAsync()).ForEach(q =>
                        {
                            formRespostaItem.listAnexos.Add(q);
                        });

                        formResposta.listQuestoesRespostas.Add(formRespostaItem);
                    }

                    formResposta.CalculaPercentualConcluido();
                }

                return listQuestoes;
            }
            catch (Exception ex)
            {
                // A message set for an empty form takes priority over the exception's own text.
                if (string.IsNullOrEmpty(messageError))
                {
                    messageError = ex.Message;
                }

                await Shell.Current.DisplayAlert(Resources.Atencao, messageError, Resources.OK);
            }

            // Any failure is reported to the user in an alert, and the method then returns null,
            // so callers must handle null.
            return null;
        }


        /// <summary>
        /// Método para obter a resposta da questão atual.
        /// </summary>
        /// <returns></returns>
        public virtual FormRespostaItem GetRespostaItemAsync()
        {
            FormQuestao questaoAtual = GetQuestaoAtual();

            if (questaoAtual == null)
            {
                return null;
            }

            if (this.RespostaAtual == null)
            {
                return null;
            }

            // Throws when the answer list has not been built yet by GetQuestoes.
            var respostaItem = this.RespostaAtual.listQuestoesRespostas.Find(p => p.questionId == questaoAtual.questionId);

            if (respostaItem != null)
            {
                this.RespostaItem = respostaItem;

                return respostaItem;
            }

            return null;
        }

        /// <summary>
        /// Método que o operador chama para obter a página de questão.
        /// </summary>
        /// <returns></returns>
        public abstract Task<ContentPage> GetPageQuestaoAsync();
    }
}
