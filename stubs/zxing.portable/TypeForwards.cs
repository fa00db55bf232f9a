// Stands in for the zxing.portable assembly that the XAML names (ZXing.Common.EncodingOptions):
// the type is ZXing.Net's, forwarded to the served package's zxing assembly.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(ZXing.Common.EncodingOptions))]
