/*
 * An ObservableCollection that also carries a settable HeaderField string.
 */
using System.Collections.ObjectModel;

namespace CyroTro.Qualidade
{
    public class ListSearchItem<T> : ObservableCollection<T>
    {
        public string HeaderField { get; set; }
    }
}
