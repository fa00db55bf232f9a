/*
 * A Yes/No question screen keeps its answer in RespostaItem.answerInteger: 1 for Yes, 0 for No and
 * null for no answer. The tap commands toggle that value and save the answer item. When the answer
 * item reports a change of answerInteger, UpdateControles restyles both options through
 * SetSimStyle and SetNaoStyle. Their colour, dash and thickness properties raise change
 * notifications for binding. A mandatory question allows the user to move on only once
 * answerInteger holds a value.
 */
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Resx;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;


namespace CyroTro.Qualidade.ViewModel
{
    public partial class RMSQQuestYorNViewModel : RMSQBaseQuestViewModel
    {
        #region Propriedades
        private Color _SimColor;
        /// <summary>
        /// Border colour of the Yes option, set by SetSimStyle.
        /// </summary>
        public Color SimColor
        {
            get => _SimColor;
            set
            {
                _SimColor = value;
                OnPropertyChanged("SimColor");
            }
        }

        private Color _NaoColor;
        public Color NaoColor
        {
            get => _NaoColor;
            set
            {
                _NaoColor = value;
                OnPropertyChanged("NaoColor");
            }
        }


        /// <summary>
        /// Dash pattern of the No border, set by SetNaoStyle.
        /// </summary>
        public DashPattern NaoDash
        {
            get => _NaoDash;
            set
            {
                _NaoDash = value;
                OnPropertyChanged("NaoDash");
            }
        }
        private DashPattern _NaoDash;
        public DashPattern SimDash
        {
            get => _SimDash;
            set
            {
                _SimDash = value;
                OnPropertyChanged("SimDash");
            }
        }
        private DashPattern _SimDash;



        /// <summary>
        /// Border thickness of the Yes option: 5 when selected and 2 otherwise.
        /// </summary>
        public int SimThickness
        {
            get => _SimThickness;
            set
            {
                _SimThickness = value;
                OnPropertyChanged("SimThickness");
            }
        }
        private Int32 _SimThickness;
        public int NaoThickness
        {
            get => _NaoThickness;
            set
            {
                _NaoThickness = value;
                OnPropertyChanged("NaoThickness");
            }
        }
        private int _NaoThickness;

        /// <summary>
        /// Always reads false. Assigning it stores nothing and only raises a change notification
        /// for the binding.
        /// </summary>
        public bool SimCompact
        {
            get => false;
            set
            {

                OnPropertyChanged("SimCompact");
            }
        }


        public bool NaoCompact
        {
            // True only when an answer is held and it is not 1: answerInteger 0 gives true, while
            // 1 or null give false.
            get => RespostaItem.answerInteger == 1 ? false : RespostaItem.answerInteger != null ? true : false;
            set
            {

                OnPropertyChanged("NaoCompact");
            }
        }
        #endregion

        #region Comandos
        public Command NaoCommand { get; }
        public Command SimCommand { get; }
        #endregion

        #region Construtores
        /// <summary>
        /// Both options start unselected, grey, dashed and thin until UpdateControles applies the
        /// stored answer.
        /// </summary>
        public RMSQQuestYorNViewModel()
        {
            NaoCommand = new Command(OnNaoTapped);
            SimCommand = new Command(OnSimTapped);

            SetNaoStyle(false);
            SetSimStyle(false);
        }
        #endregion

        #region Métodos

        private async void SaveOptionCompact()
        {
            await RMSQApplication.GetContexto().SalvarRespostaQuestaoCompact(this);
        }

        #endregion

        #region Eventos da classe

        protected override void OnRespostaItemPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the answer value restyle the options; other properties of the answer
            // item are ignored here.
            if (e.PropertyName == "answerInteger")
            {
                UpdateControles();
            }
        }
        #endregion
        #region Eventos de tela
        public override void UpdateControles()
        {
            base.UpdateControles();
            // Both styles are recomputed from the same value. A null answer leaves both options
            // unselected, and a change from 1 to 0 deselects Yes while selecting No.
            SetSimStyle(RespostaItem.answerInteger == 1);
            SetNaoStyle(RespostaItem.answerInteger == 0);

        }
        public virtual async void OnSimTapped()
        {
            // Tapping Yes toggles the answer. From 0 or null it becomes 1, and tapping Yes again
            // while it is 1 clears it to null.
            if (RespostaItem.answerInteger != 1)
                RespostaItem.answerInteger = 1;
            else
                RespostaItem.answerInteger = null;

            // Raises the SimCompact notification so the binding reads the property again.
            SimCompact = SimCompact;
            await SaveRespostaItemCompact();


        }
        public virtual async void OnNaoTapped()
        {
            // The same toggle as OnSimTapped, but with 0: tapping No twice gives 0, then null.
            if (RespostaItem.answerInteger != 0)
                RespostaItem.answerInteger = 0;
            else
                RespostaItem.answerInteger = null;

            await SaveRespostaItemCompact();
        }
        #endregion



        #region Eventos de tela
        protected override bool CanExecuteProximoCommand()
        {
            bool result = true;
            // Optional questions always allow the user to move on. Mandatory ones also need the
            // base check and a non-null answerInteger.
            if (QuestaoAtual.mandatory)
            {
                result = base.CanExecuteProximoCommand();
                result = result &&
                        RespostaItem?.answerInteger != null;

            }
            return result;
        }

        public void SetSimStyle(bool isSelected)
        {
            if (isSelected)
            {
                SimColor = Color.FromHex(Dicionarios.COR_VERDE);
                // An empty array draws a solid border for the selected option; unselected options
                // get a dashed border with a pattern value of 6.
                SimDash = new DashPattern(new int[] { });
                SimThickness = 5;
            }
            else
            {
                SimColor = Color.FromHex(Dicionarios.COR_CINZA);
                SimDash = new DashPattern(new int[] { 6 });
                SimThickness = 2;
            }
        }

        /// <summary>
        /// Mirrors SetSimStyle for No, using COR_VERMELHO when selected and the same grey dashed
        /// style when not.
        /// </summary>
        public void SetNaoStyle(bool isSelected)
        {
            if (isSelected)
            {
                NaoColor = Color.FromHex(Dicionarios.COR_VERMELHO);
                NaoDash = new DashPattern(new int[] { });
                NaoThickness = 5;
            }
            else
            {
                NaoColor = Color.FromHex(Dicionarios.COR_CINZA);
                NaoDash = new DashPattern(new int[] { 6 });
                NaoThickness = 2;
            }
        }





        #endregion




    }





}
