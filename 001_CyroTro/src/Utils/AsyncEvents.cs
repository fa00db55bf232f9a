using System;
using System.Threading.Tasks;

namespace CyroTro.Utils
{
    /// <summary>
    /// Delegado para implementar eventos asíncronos
    /// </summary>
    public delegate Task AsyncEventHandler<T>(object sender, T args)
       where T : EventArgs;
}
