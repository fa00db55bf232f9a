namespace CyroTro.Android.Controls
{
    /// <summary>
    /// The tab bar with badges. The badge counts are bindable properties of SOLRITRABadge, so the
    /// headless platform needs no renderer registered here.
    /// </summary>
    public static class SOLRITRABottomBar
    {
        public static void Init()
        {
        }
    }
}
