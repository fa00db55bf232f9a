/*
 * Models one answered question inside a FormResposta, keyed by form, answer, question and
 * answer-item ids. Each answer setter (text, integer, decimal, date and the signature image flag)
 * raises its own change notice plus those of QuestaoRespondida and BorderColorQuestionCompact. It
 * then asks the parent FormResposta to recompute its completion percentage and broadcasts a
 * RefreshInListDetails message so list screens reload. IsRespondido holds the rule for "answered":
 * it reads the parent's read-only flag, the linked FormQuestao's evidence and observation
 * requirements, and the attachments in listAnexos. The formResposta and formQuestao links are
 * neither stored nor serialized and must be set by the loading code.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using SQLite;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace CyroTro.Qualidade.Models
{
    public class FormRespostaItem : SOLRITRABaseModel, IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }

        /// <summary>
        /// Key such as "7|42|3|10" for form 7, answer 42, question 3 and answer item 10. The empty
        /// setter discards assigned values.
        /// </summary>
        public string id { get => formId + "|" + answerId + "|" + questionId + "|" + answerItemId; set { } }

        [JsonIgnore]
        [Ignore]
        public FormResposta formResposta { get; set; }

        [JsonIgnore]
        [Ignore]
        public FormQuestao formQuestao { get; set; }

        public int formId { get; set; }
        public int answerId { get; set; }
        public int questionId { get; set; }
        public int answerItemId { get; set; }

        public int imageId { get; set; }

        public int? itemId { get; set; }

        private string _observation;
        /// <summary>
        /// Raises only its own notice and does not recompute the parent's percentage, although
        /// IsRespondido can depend on it.
        /// </summary>
        public string observation
        {
            get { return _observation; }
            set
            {
                _observation = value;
                OnPropertyChanged();
            }
        }

        private string _answerText;
        public string answerText 
        { 
            get { return _answerText; }
            set
            {
                _answerText = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(QuestaoRespondida));
                OnPropertyChanged(nameof(BorderColorQuestionCompact));
                AtualizaPercentualConcluido();
            }
        }

        /// <summary>
        /// Recomputes the parent's percentage only when a parent is linked, but the refresh message
        /// is sent either way. The sender is the enum value TipoFiltroInListEnum.None typed as
        /// object, so subscribers must register with sender type object and the same message name.
        /// </summary>
        private void AtualizaPercentualConcluido()
        {
            if (formResposta != null)
            {
                formResposta.CalculaPercentualConcluido();
            }
         
            // atualiza a tela da lista
            MessagingCenter.Send<object>(Qualidade.Enums.TipoFiltroInListEnum.None, "RefreshInListDetails");
        }

        private int? _answerInteger;
        public int? answerInteger 
        { 
            get { return _answerInteger; }
            set 
            {
                _answerInteger = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(QuestaoRespondida));
                OnPropertyChanged(nameof(BorderColorQuestionCompact));
                AtualizaPercentualConcluido();
            } 
        }

        private decimal? _answerDecimal;
        public decimal? answerDecimal 
        { 
            get { return _answerDecimal; }
            set
            {
                _answerDecimal = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(QuestaoRespondida));
                OnPropertyChanged(nameof(BorderColorQuestionCompact));
                AtualizaPercentualConcluido();
            }
        }

        private DateTime? _answerDate;
        public DateTime? answerDate 
        { 
            get { return _answerDate; }
            set
            {
                _answerDate = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(QuestaoRespondida));
                OnPropertyChanged(nameof(BorderColorQuestionCompact));
                AtualizaPercentualConcluido();
            }
        }

        private bool? _hasImageSign;
        public bool? HasImageSign
        {
            get { return _hasImageSign; }
            set 
            {
                _hasImageSign = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(QuestaoRespondida));
                OnPropertyChanged(nameof(BorderColorQuestionCompact));
                AtualizaPercentualConcluido();
            }
        }

        /// <summary>
        /// Checks run in order and the first one that matches decides the result.
        /// </summary>
        public bool IsRespondido()
        {
            // An item with no parent counts as unanswered.
            if (formResposta == null)
            {
                return false;
            }

            // A read-only parent makes every item count as answered, and none of the later checks
            // run.
            if (formResposta.isReadOnly == true)
            {
                return true;
            }

            // A mandatory evidence image on a question that is not a signature needs at least one
            // attachment. formQuestao must be set for the code to reach here.
            if (this.formQuestao.evidenceImage && this.formQuestao.evidenceImageMandatory && this.formQuestao.typeId != (int)TipoControleEnum.Assinatura && this.listAnexos.Count == 0)
            {
                return false;
            }

            // A mandatory observation on a question that is not a signature needs non-empty text.
            if (this.formQuestao.observation && this.formQuestao.observationMandatory && (this.formQuestao.typeId != (int)TipoControleEnum.Assinatura) && string.IsNullOrEmpty(this.observation))
            {
                return false;
            }
            
            // With no text, integer, decimal or date answer, only a true HasImageSign counts, and
            // null counts as false. For example, a signature question with just a captured image
            // and all answers empty returns true.
            if (string.IsNullOrEmpty(this.answerText) && this.answerInteger == null && this.answerDecimal == null && this.answerDate == null)
            {
                return this.HasImageSign ?? false;
            }

            return true;
        }

        /// <summary>
        /// Optional questions pass whatever their content. Mandatory ones pass only when
        /// IsRespondido does, so the no-parent and read-only rules apply here too.
        /// </summary>
        public bool CanItemFinish()
        {
            if (this.formQuestao.mandatory == false)
            {
                return true;
            }
            else
            {
                return this.IsRespondido();
            }
        }

        /// <summary>
        /// Computed on each read. The setter ignores its value and only raises a change notice so
        /// bindings re-read it.
        /// </summary>
        [Ignore]
        public bool QuestaoRespondida
        {
            get 
            {
                return this.IsRespondido();
            }
            set
            {
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Re-evaluates IsRespondido on each read and returns #00b28e for answered items, otherwise
        /// transparent. Like QuestaoRespondida, its setter only raises a notice.
        /// </summary>
        [Ignore]
        public Color BorderColorQuestionCompact
        {
            get
            {
                if (this.QuestaoRespondida == true)
                {
                    return Color.FromHex("#00b28e");
                }
                else
                {
                    return Color.Transparent;
                }
            }
            set
            {
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// guidFile, image64 and image are not stored in SQLite but are still serialized to JSON.
        /// </summary>
        [Ignore]
        public string guidFile { get; set; }

        [Ignore]
        public string image64 { get; set; }

        [Ignore]
        public byte[] image { get; set; }

        public string recCreatedBy { get; set; }

        public DateTime? recCreatedOn { get; set; }

        public string recModifiedBy { get; set; }

        public DateTime? recModifiedOn { get; set; }


        /// <summary>
        /// Starts empty so IsRespondido always has a collection to count. Adding or removing
        /// attachments raises no notice and does not recompute the parent percentage.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public ObservableCollection<AttachFileModel> listAnexos { get; set; } = new ObservableCollection<AttachFileModel>();

    }

}
