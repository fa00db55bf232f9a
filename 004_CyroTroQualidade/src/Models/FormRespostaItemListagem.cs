/*
 * Binds SOLRITRAApiListagem to FormRespostaItem without adding any members.
 */
using Newtonsoft.Json;
using CyroTro.Models;

namespace CyroTro.Qualidade.Models
{
    public class FormRespostaItemListagem : SOLRITRAApiListagem<FormRespostaItem>
    {
    }
}
