/*
 * Models a form answer record, keyed by formId and answerId, that is stored in SQLite and
 * exchanged as JSON. Setting statusId looks up the matching FormRespostaStatus. Setting
 * percentualConcluido clamps and rounds the value and mirrors it as a 0–100 figure.
 * CalculaPercentualConcluido counts the answered entries in listQuestoesRespostas. Each
 * FormRespostaItem calls it when one of its answer values changes, so the percentage follows
 * edits. Properties marked Ignore (form, status and the item list) are in-memory links filled by
 * other code and are not stored.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Repository;
using CyroTro.Utils;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyroTro.Qualidade.Models
{

    public class FormResposta : SOLRITRABaseModel, IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }

        /// <summary>
        /// Composite key, e.g. form 7 and answer 42 give "7|42". The empty setter discards any
        /// assigned value, so a key read back from SQLite or JSON is always rebuilt from the two
        /// ids.
        /// </summary>
        public string id { get => formId + "|" + answerId; set { } }

        public int formId { get; set; }

        [JsonIgnore]
        [Ignore]
        public Form form { get; set; }

        public int answerId { get; set; }

        public string userCode { get; set; }

        public int? usergroupId { get; set; }

        private int _statusId;
        public int statusId
        {
            get { return _statusId; }
            // The cast accepts any int. The lookup runs on every assignment, including when SQLite
            // or JSON fills the object, so status is refreshed with each statusId change.
            set
            {
                _statusId = value;
                status = FormRespostaStatusService.GetStatus((FormRespostaStatusEnum)value);
                OnPropertyChanged();
            }
        }

        private FormRespostaStatus _status;
        [JsonIgnore]
        [Ignore]
        public FormRespostaStatus status 
        { 
            get { return _status; }
            set {
                _status = value;
                OnPropertyChanged();
            }
        }

        public string description { get; set; }
        public string localDescription { get; set; }

        public DateTime dueDate { get; set; }

        private DateTime? _answerDate;
        public DateTime? answerDate 
        { 
            get { return _answerDate; } 
            set 
            {
                _answerDate = value;
                OnPropertyChanged();
            } 
        }

        public string categoryObject { get; set; }
        public string userCodeGroup { get; set; }
        public string reccreatedby { get; set; }
        public DateTime? reccreatedon { get; set; }
        public string recmodifiedby { get; set; }
        public DateTime? recmodifiedon { get; set; }

        /// <summary>
        /// These flags are stored in SQLite but left out of JSON. isReadOnly is read by
        /// FormRespostaItem.IsRespondido, which then counts every item as answered.
        /// </summary>
        [JsonIgnore]
        public bool isSyncNow { get; set; }
        [JsonIgnore]
        public bool isReadOnly { get; set; }

        [JsonIgnore]
        public bool isFinishNotSync { get; set; }

        [JsonIgnore]
        public bool isResend { get; set; }

        private bool _isCloud;
        [JsonIgnore]
        public bool isCloud
        {
            get { return _isCloud; }
            set 
            { 
                _isCloud = value; 
                OnPropertyChanged(); 
            }
        }

        [JsonIgnore]
        public DateTime? syncDate { get; set; }

        private double _percentualConcluido;
        [JsonIgnore]
        public double percentualConcluido 
        {
            get { return _percentualConcluido; }
            set
            {
                // While the record is EmAndamento, a value above 0.99 is held at 0.99, so an
                // in-progress form with every item answered shows 99, not 100. The check uses
                // statusId at the moment of setting, so a later status change does not re-clamp.
                // Other values are rounded to four places, e.g. 2/3 becomes 0.6667.
                if (value > 0.99 && statusId == (int)FormRespostaStatusEnum.EmAndamento)
                {
                    _percentualConcluido = 0.99;
                }
                else
                {
                    _percentualConcluido = Math.Round(value, 4);
                }

                // Kept in step here. Assigning percentualConcluido100 directly does not change
                // percentualConcluido.
                percentualConcluido100 = _percentualConcluido * 100;

                OnPropertyChanged();
            }
        }

        private double _percentualConcluido100;
        [JsonIgnore]
        public double percentualConcluido100
        {
            get { return _percentualConcluido100; }
            set
            {
                _percentualConcluido100 = value;
                OnPropertyChanged();
            }
        }

        [JsonIgnore]
        [Ignore]
        public List<FormRespostaItem> listQuestoesRespostas { get; set; }

        public void CalculaPercentualConcluido()
        {
            // The list must be set before this runs. Only items whose IsRespondido returns true
            // count as answered, e.g. 3 of 4 gives 0.75, shown as 75.
            var totalItens = (from l in listQuestoesRespostas select l).Count();
            var totalItensRespondidos = (from l in listQuestoesRespostas where l.IsRespondido() == true select l).Count();

            // With no items the percentage is left as it was, which avoids dividing by zero.
            if (totalItens > 0)
            {
                this.percentualConcluido = (double)totalItensRespondidos / totalItens;
            }  
        }

    }

}
