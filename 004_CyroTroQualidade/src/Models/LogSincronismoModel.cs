/*
 * Records one synchronisation log entry, stored in SQLite and serialized to JSON. It holds the
 * user, a reference key, direction, status, timestamp, retry count and error texts. Display
 * properties such as the status text, colours, shadow and item height are marked Ignore and
 * JsonIgnore. Other code fills them, and most raise change notices so a bound list updates. When
 * ObjetoLog holds a FormResposta, the Log View properties read that answer's fields instead of
 * their own backing fields. ObjetoLog itself is neither stored nor serialized.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Resx;
using SQLite;
using System;
using Xamarin.Forms;

namespace CyroTro.Qualidade.Models
{
    public partial class LogSincronismoModel : SOLRITRABaseModel, IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }

        public string id { get; set; }


        public string usuario { get; set; }

        public string keyReference { get; set; } 

        /// <summary>
        /// Envio ou Recebimento?
        /// </summary>
        public TipoLogSincronismo logType { get; set; }

        /// <summary>
        /// Status do log
        /// </summary>
        public StatusLogSincronismo status { get; set; } = StatusLogSincronismo.Enviando;

        private string _DescriptionStatus;
        /// <summary>
        /// Retorna o texto do status
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public string DescriptionStatus
        {
            get => _DescriptionStatus;
            set 
            {
                _DescriptionStatus = value;
                OnPropertyChanged();
            }
        }

        private Color _ColorStatusText;
        /// <summary>
        /// Retorna a cor do status
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public Color ColorStatusText
        {
            get => _ColorStatusText;
            set 
            {
                _ColorStatusText = value;
                OnPropertyChanged();
            }
        }

        public DateTime dataLog { get; set; }

        public int tryCount { get; set; }

        public string headerMensagemErro { get; set; }

        public string mensagemErro { get; set; }

        private bool _isRead;
        public bool isRead
        {
            get { return _isRead; }
            set 
            { 
                _isRead = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to false for new entries. Unlike the display properties, it is stored and
        /// serialized.
        /// </summary>
        public bool CanResend { get; set; } = false;

        /// <summary>
        /// Must be null or a FormResposta, because the Log View getters below cast it. Any other
        /// type would throw InvalidCastException there: always in CategoryObjectLog, and in the
        /// other two outside the Alerta status.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public object ObjetoLog { get; set; }


        private string _ElapsedTime;
        /// <summary>
        /// Tempo decorrido do envio ou recebimento de informações
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public string ElapsedTime
        {
            // Raises no change notice when set, so a bound view picks up a new value only on its
            // next read.
            get => _ElapsedTime;
            set => _ElapsedTime = value;
        }

        private Color _BorderColor;
        [Ignore]
        [JsonIgnore]
        public Color BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                _BorderColor = value;
                OnPropertyChanged();
            }
        }

        private Color _StageColor;
        [Ignore]
        [JsonIgnore]
        public Color StageColor
        {
            get
            {
                return _StageColor;
            }
            set
            {
                _StageColor = value;
                OnPropertyChanged();
            }
        }

        private int _ShadowSize = 1;
        [Ignore]
        [JsonIgnore]
        public int ShadowSize
        {
            get
            {
                return _ShadowSize;
            }
            set
            {
                _ShadowSize = value;
                OnPropertyChanged();
            }
        }

        #region Log View FormResposta

        private string _descriptionLog;
        /// <summary>
        /// Not marked Ignore, so SQLite stores it and JSON carries it. Writing an entry that holds
        /// a FormResposta outside Alerta saves the answer's description. After reloading, with
        /// ObjetoLog null, that saved text comes back from the backing field. While the answer is
        /// attached, a value written through the setter stays hidden.
        /// </summary>
        public string DescriptionLog
        {
            get 
            {
                if (ObjetoLog != null && status != StatusLogSincronismo.Alerta)
                {
                    FormResposta formResposta = (FormResposta)ObjetoLog;
                    return formResposta.description;
                }

                return _descriptionLog;
            }
            set => _descriptionLog = value;
        }

        private string _localdescriptionLog;
        /// <summary>
        /// Same rule as DescriptionLog, returning the answer's localDescription.
        /// </summary>
        public string LocalDescriptionLog
        {
            get
            {
                if (ObjetoLog != null && status != StatusLogSincronismo.Alerta)
                {
                    FormResposta formResposta = (FormResposta)ObjetoLog;
                    return formResposta.localDescription;
                }

                return _localdescriptionLog;
            }
            set => _localdescriptionLog = value;
        }

        private string _categoryObjectLog;
        /// <summary>
        /// Unlike the two properties above, this reads the attached FormResposta whatever the
        /// status, including Alerta.
        /// </summary>
        public string CategoryObjectLog
        {
            get 
            {
                if (ObjetoLog != null)
                {
                    FormResposta formResposta = (FormResposta)ObjetoLog;
                    return formResposta.categoryObject;
                }

                return _categoryObjectLog;
            }
            set => _categoryObjectLog = value;
        }

        /// <summary>
        /// Stored and serialized, and raises no change notice.
        /// </summary>
        public bool ShowDetailInspection { get; set; }
        
        private int _itemHeigth;
        [Ignore]
        [JsonIgnore]
        public int ItemHeigth
        { 
            get
            {
                return _itemHeigth;
            }
            set 
            { 
                _itemHeigth = value; 
                OnPropertyChanged();
            }
        }
        #endregion Log View FormResposta

    }

}
