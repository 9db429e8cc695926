/*
 * Kinds of notification, telling an ordinary message apart from an error.
 */
namespace SnipeReader.ViewModel
{
    public enum NotificationType
    {
        Message,
        Error
    }
}
