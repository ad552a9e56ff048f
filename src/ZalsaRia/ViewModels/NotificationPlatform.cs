/*
 * Platform values start at 1, so zero names no member.
 */
namespace ZalsaRia.ViewModels
{
    public enum NotificationPlatform
    {
        Wns = 1,
        Apns = 2,
        Mpns = 3,
        Gcm = 4,
        Adm = 5
    }
}
