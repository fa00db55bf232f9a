/*
 * Holds a fixed table of the three answer statuses, each with its enum value, display description
 * and colour. The static constructor builds the table once, before first use. GetStatus looks an
 * entry up by enum value for callers that need its description or colour.
 */
using System.Collections.Generic;

using System.Drawing;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;




namespace CyroTro.Qualidade.Repository
{
    public class FormRespostaStatusService
    {
        #region Propriedades
        /// <summary>
        /// Public and writable, so GetStatus reads whatever list is assigned here. The static
        /// constructor fills it with NaoIniciado, EmAndamento and Finalizado.
        /// </summary>
        public static List<FormRespostaStatus> listStatus;
        #endregion


        #region Construtor
        static FormRespostaStatusService()
        {
            listStatus =
                new List<FormRespostaStatus>()
                {
                new FormRespostaStatus()
                {
                    statusId = FormRespostaStatusEnum.NaoIniciado,
                    statusDescription = FormRespostaStatusEnum.NaoIniciado.Description(),
                    statusColor = (Color)Xamarin.Forms.Color.FromHex("#4A5C60"),

                },
                new FormRespostaStatus()
                {
                    statusId = FormRespostaStatusEnum.EmAndamento,
                    statusDescription = FormRespostaStatusEnum.EmAndamento.Description(),
                    statusColor = (Color)Xamarin.Forms.Color.FromHex("#0C9ABE"),
                },
                new FormRespostaStatus()
                {
                    statusId = FormRespostaStatusEnum.Finalizado,
                    statusDescription = FormRespostaStatusEnum.Finalizado.Description(),
                    statusColor = (Color)Xamarin.Forms.Color.FromHex("#00B28E"),

                }};

        }
        #endregion


        #region Métodos públicos

        /// <summary>
        /// Recupera o status correspondente ao identificador informado.
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static FormRespostaStatus GetStatus(FormRespostaStatusEnum status)
        {


            // List.Find returns the first matching entry, or null when no entry has that enum
            // value.
            return listStatus.Find(p => p.statusId == status);
        }
        #endregion

    }




}
