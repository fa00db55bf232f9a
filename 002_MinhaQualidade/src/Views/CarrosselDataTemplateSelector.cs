/*
 * Picks the carousel template for each FormResposta from its status: not-started answers get
 * DataTemplateNaoIniciado, and every other status gets the in-progress template.
 */
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class CarrosselDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DataTemplateNaoIniciado { get; set; }

        public DataTemplate DataTemplateEmAndamento { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A direct cast, so any item that is not a FormResposta throws InvalidCastException.
            var resposta = (FormResposta)item;

            switch ((FormRespostaStatusEnum)resposta.statusId)
            {
                case FormRespostaStatusEnum.NaoIniciado:
                    return DataTemplateNaoIniciado;
                case FormRespostaStatusEnum.EmAndamento:
                    return DataTemplateEmAndamento;
                // Integer statusId values matching no enum member also fall through to this case.
                default:
                    return DataTemplateEmAndamento;

            }
        }
    }
}
