/*
 * Event arguments that carry one Xamarin.Essentials FileResult to handlers.
 */
using System;
using Xamarin.Essentials;

namespace CyroTro.Utils
{
    public class FileResultEventArgs : EventArgs
    {
        public FileResult FileResult { get; set; }
    }
}
