namespace CyroTro.Models
{
    /// <summary>
    /// Sender type of MessagingCenter messages.
    /// </summary>
    public class Message
    {
    }
}
