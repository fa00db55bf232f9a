/*
 * Carries one search's entered text and the id of the searched field.
 */
namespace CyroTro.Views
{
    public class SOLRITRASearchText
    {
        public string Text { get; set; }
        public int IdField { get; set; }
    }
}
