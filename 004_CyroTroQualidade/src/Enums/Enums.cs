/*
 * Declares the integer-backed option sets used across the quality module. Every member's number is
 * set explicitly, so values that are stored or sent stay tied to those numbers even if members are
 * reordered.
 */
namespace CyroTro.Qualidade.Enums
{
    /// <summary>
    /// Numbering starts at 1, so default(TipoControleEnum), which is 0, matches no named member.
    /// </summary>
    public enum TipoControleEnum
    {
        SimOuNao = 1,
        Data = 2,
        ValorDecimal = 3,
        ComboBox = 4,
        RadioButton = 5,
        MultiplaEscolha = 6,
        QRCode = 7,
        CodigoBarras = 8,
        Assinatura = 9,
        Texto = 10,
    }

    public enum FormStatusEnum
    {
        Rascunho = 0,
        Publicado = 1,
        Inativo = 2,
    }

    public enum FormRespostaStatusEnum
    {
        NaoIniciado = 0,
        EmAndamento = 1,
        Finalizado = 2
    }

    public enum CamposPesquisaFormLookupEnum
    {
        Identificador = 0,
        Titulo = 1        
    }

    public enum CamposPesquisaProjectLookupEnum
    {
        Codigo = 0,
        Descricao = 1
    }

    public enum CamposPesquisaTaskLookupEnum
    {
        Codigo = 0,
        Nome = 1       
    }

    public enum CamposPesquisaPeriodContractLookupEnum
    {
        NumeroContrato = 0,
        CliFor = 1
    }

    

    public enum TipoPesquisaLookupEnum
    {
        Projeto = 1,
        Formulario = 2,
        Contrato = 3,
        Tarefa = 4
    }

    /// <summary>
    /// Starts at 1. The zero default is unnamed, and CategoriaFormEnumExtensions.Description
    /// returns String.Empty for it.
    /// </summary>
    public enum CategoriaFormEnum
    {
        Tarefa = 1,
        Contrato = 2,
        Movimentacao = 3
    }

    public enum TipoNotificacaoAppEnum
    {
        Nenhum = 0,
        NovaInspecao = 1,
        InspecaoRespondida = 2,
        Alerta = 3
    }

    /// <summary>
    /// Shares member names with TipoNotificacaoAppEnum but not their numbers: NovaInspecao is 2
    /// here and 1 there, so converting between the two through an integer cast pairs the wrong
    /// members.
    /// </summary>
    public enum StatusLogSincronismo
    {
        ErroEnviar = 0,
        Sucesso = 1,
        NovaInspecao = 2,
        InspecaoRespondida = 3,
        Alerta = 4,
        Enviando = 5
    }

    public enum TipoLogSincronismo
    {
        NoneType = 0,
        FormType = 1,
        AnswerType = 2,
        Alert = 3
    }

    public enum TipoFiltroInListEnum
    {
        None = 0,
        OnlyOK = 1,
        All = 2
    }

    public enum TipoExibicaoEnum
    {
        InList = 0,
        Sequence = 1
    }

    /// <summary>
    /// Null is an ordinary member with value 3, not a nullable absence, and PeriodoExtensions maps
    /// it to Resources.LabelNulo.
    /// </summary>
    public enum PeriodoEnum
    {
        UmDia = 0,
        SeteDias = 1,
        TrintaDias = 2,
        Null = 3
    }

    public enum TipoDataInspecaoEnum
    {
        Criacao = 0,
        Agendamento = 1,
        Alteracao = 2
    }

    public enum FormRespostaStatusConformidadeEnum
    {
        Nenhum = 0,
        Conforme = 1,
        NaoConforme = 2,
        EmAvaliacao = 3
    }

    public enum PlataformaEnum
    {
        Android = 0,
        iOS = 1
    }
}
