/*
 * Abstract application base that casts the shared contexto to RMSQContexto, requires ShowInList
 * from subclasses, and returns empty name and system codes.
 */
using CyroTro.Qualidade.Models;
using System.Threading.Tasks;

namespace CyroTro.Qualidade
{
    public abstract class RMSQApplication : SOLRITRAApplication
    {
        public static new RMSQContexto GetContexto() => (RMSQContexto)SOLRITRAApplication.contexto;
        public abstract Task ShowInList(FormResposta formResposta);
        public override string GetApplicationName() => string.Empty;
        public override string GetCodSistema() => string.Empty;
    }
}
