/*
 * Internal enum of push notification consent: -1 never asked, 0 rejected, 1 accepted.
 */
namespace com.quavovel.util
{
    internal enum PushNotificationStatus
    {
        NeverAsked = -1,

        Rejected = 0, 

        Accepted = 1
    }
}
