/*
 * Binds SOLRITRAApiListagem to FormResposta without adding any members.
 */
using Newtonsoft.Json;
using CyroTro.Models;

namespace CyroTro.Qualidade.Models
{
    public class FormRespostaListagem : SOLRITRAApiListagem<FormResposta>
    {
    }
}
