/*
 * Describes one answer status with its enum value, label and colour. Through the alias, the colour
 * is System.Drawing.Color, not the Xamarin.Forms type.
 */
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using SQLite;
using System.Drawing;
using Xamarin.Forms;
using Color = System.Drawing.Color;

namespace CyroTro.Qualidade.Models
{
    public class FormRespostaStatus : SOLRITRABaseModel
    {
        public FormRespostaStatusEnum statusId { get; set; }
        public string statusDescription { get; set; }
        public Color statusColor { get; set; }

    }

}
