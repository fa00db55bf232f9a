/*
 * Turns enum members into display labels read from the generated Resources class, so the text
 * comes from the resource file. Each extension switches over the named members of one enum and
 * returns String.Empty for any other value, including undefined numbers produced by casting an
 * int. Callers therefore get an empty label rather than an exception for unknown values.
 */
using System;
using CyroTro.Qualidade.Resx;

namespace CyroTro.Qualidade.Enums
{
    /// <summary>
    /// Each enum has its own static class, and every method is named Description except the
    /// StatusLogSincronismo one, which callers must invoke as ToDescriptionString.
    /// </summary>
    public static class CategoriaFormEnumExtensions
    {
        /// <summary>
        /// Example: (CategoriaFormEnum)0, the default of an uninitialized field, matches no case
        /// and yields String.Empty.
        /// </summary>
        public static string Description(this CategoriaFormEnum val)
        {
            switch (val)
            {
                case CategoriaFormEnum.Contrato:
                    return Resources.LabelContrato;
                case CategoriaFormEnum.Tarefa:
                    return Resources.LabelTarefa;
                case CategoriaFormEnum.Movimentacao:
                    return Resources.LabelMovimentacao;
                default:
                    return String.Empty;
            }
        }
    }

    public static class FormRespostaStatusExtensions
    {
        /// <summary>
        /// Covers all three FormRespostaStatusEnum members, so only out-of-range casts reach the
        /// default branch.
        /// </summary>
        public static string Description(this FormRespostaStatusEnum val)
        {
            switch (val)
            {
                case FormRespostaStatusEnum.NaoIniciado:
                    return Resources.LabelNaoIniciado;
                case FormRespostaStatusEnum.EmAndamento:
                    return Resources.LabelEmAndamento;
                case FormRespostaStatusEnum.Finalizado:
                    return Resources.LabelFinalizado;
                default:
                    return String.Empty;
            }
        }
    }

    public static class FormStatusExtensions
    {
        /// <summary>
        /// Rascunho is 0, so an unset FormStatusEnum field still gets the draft label rather than
        /// an empty string.
        /// </summary>
        public static string Description(this FormStatusEnum val)
        {
            switch (val)
            {
                case FormStatusEnum.Rascunho:
                    return Resources.LabelRascunho;
                case FormStatusEnum.Publicado:
                    return Resources.LabelPublicado;
                case FormStatusEnum.Inativo:
                    return Resources.LabelInativo;
                default:
                    return String.Empty;
            }
        }
    }

    public static class PeriodoExtensions
    {
        /// <summary>
        /// PeriodoEnum.Null is handled explicitly and returns LabelNulo, so only values outside 0
        /// to 3 return String.Empty.
        /// </summary>
        public static string Description(this PeriodoEnum val)
        {
            switch (val)
            {
                case PeriodoEnum.UmDia:
                    return Resources.LabelUmDia;
                case PeriodoEnum.SeteDias:
                    return Resources.LabelSeteDias;
                case PeriodoEnum.TrintaDias:
                    return Resources.LabelTrintaDias;
                case PeriodoEnum.Null:
                    return Resources.LabelNulo;
                default:
                    return String.Empty;
            }
        }
    }

    public static class StatusLogSincronismoExtensions
    {
        /// <summary>
        /// StatusLogSincronismo.Sucesso has no case, so Sucesso.ToDescriptionString() returns
        /// String.Empty.
        /// </summary>
        public static string ToDescriptionString(this StatusLogSincronismo val)
        {
            // Enviando, like Sucesso, has no case and yields String.Empty. Alerta reads
            // Resources.LabelAviso, not a key named after the member.
            switch (val)
            {
                case StatusLogSincronismo.ErroEnviar:
                    return Resources.LabelErroEnviar;
                case StatusLogSincronismo.NovaInspecao:
                    return Resources.LabelNovaInspecao;
                case StatusLogSincronismo.InspecaoRespondida:
                    return Resources.LabelInspecaoRespondida;
                case StatusLogSincronismo.Alerta:
                    return Resources.LabelAviso;
                default:
                    return String.Empty;
            }
        }
    }

    public static class TipoDataInspecaoExtensions
    {
        /// <summary>
        /// Alteracao reads the resource key LabelAlteração, whose name contains non-ASCII letters,
        /// so any rename of that resource key has to be matched here.
        /// </summary>
        public static string Description(this TipoDataInspecaoEnum val)
        {
            switch (val)
            {
                case TipoDataInspecaoEnum.Criacao:
                    return Resources.LabelCriacao;
                case TipoDataInspecaoEnum.Agendamento:
                    return Resources.LabelAgendamento;
                case TipoDataInspecaoEnum.Alteracao:
                    return Resources.LabelAlteração;
                default:
                    return String.Empty;
            }
        }
    }




    /// <summary>
    /// Form lookups offer two search fields, so values other than Identificador (0) and Titulo (1)
    /// return String.Empty.
    /// </summary>
    public static class CamposPesquisaFormLookupExtensions
    {
        public static string Description(this CamposPesquisaFormLookupEnum val)
        {
            switch (val)
            {
                case CamposPesquisaFormLookupEnum.Identificador:
                    return Resources.LabelIdentificador;
                case CamposPesquisaFormLookupEnum.Titulo:
                    return Resources.LabelTitulo;                
                default:
                    return String.Empty;
            }
        }
    }

    /// <summary>
    /// Codigo shares Resources.LabelCodigo with CamposPesquisaTaskLookupExtensions, so changing
    /// that label changes both lookups.
    /// </summary>
    public static class CamposPesquisaProjectLookupExtensions
    {
        public static string Description(this CamposPesquisaProjectLookupEnum val)
        {
            switch (val)
            {
                case CamposPesquisaProjectLookupEnum.Codigo:
                    return Resources.LabelCodigo;
                case CamposPesquisaProjectLookupEnum.Descricao:
                    return Resources.LabelDescricao;
                default:
                    return String.Empty;
            }
        }
    }

    /// <summary>
    /// Nome is 1 here, while Descricao is 1 in the project lookup. The two enums are separate, and
    /// the same number does not mean the same field.
    /// </summary>
    public static class CamposPesquisaTaskLookupExtensions
    {
        public static string Description(this CamposPesquisaTaskLookupEnum val)
        {
            switch (val)
            {
                case CamposPesquisaTaskLookupEnum.Codigo:
                    return Resources.LabelCodigo;
                case CamposPesquisaTaskLookupEnum.Nome:
                    return Resources.LabelNome;                
                default:
                    return String.Empty;
            }
        }
    }

    /// <summary>
    /// NumeroContrato (0) and CliFor (1) each map to their own resource label, and anything else
    /// yields String.Empty.
    /// </summary>
    public static class CamposPesquisaPeriodContractLookupExtensions
    {
        public static string Description(this CamposPesquisaPeriodContractLookupEnum val)
        {
            switch (val)
            {
                case CamposPesquisaPeriodContractLookupEnum.NumeroContrato:
                    return Resources.LabelNumeroContrato;
                case CamposPesquisaPeriodContractLookupEnum.CliFor:
                    return Resources.LabelCliFor;                
                default:
                    return String.Empty;
            }
        }
    }

    

}
