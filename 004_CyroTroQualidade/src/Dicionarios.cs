namespace CyroTro.Qualidade
{
    /// <summary>
    /// Cores (hex) das respostas Sim/Não: verde e vermelho como os textos Sim e Não, cinza como as bordas.
    /// </summary>
    public static class Dicionarios
    {
        public const string COR_VERDE = "#00B28E";
        public const string COR_VERMELHO = "#C64840";
        public const string COR_CINZA = "#B6BDBF";
    }
}
