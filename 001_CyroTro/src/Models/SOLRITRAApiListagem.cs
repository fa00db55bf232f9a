using System.Collections.Generic;

namespace CyroTro.Models
{
    /// <summary>
    /// The envelope every listing of the API returns: one page of items and whether more follow.
    /// </summary>
    public class SOLRITRAApiListagem<T>
    {
        public bool hasNext { get; set; }

        public List<T> items { get; set; } = new List<T>();
    }
}
