/*
 * Message keys as string constants. Senders and subscribers must use identical strings, so
 * referencing these constants keeps both sides matched and avoids typos in literal keys.
 */
namespace BrisaZo.Messaging
{
    public static class Messages
    {
        public const string NotAuthorized = "not_authorised";
        public const string LoggedIn = "logged_in";
        public const string LoggedOut = "logged_out";
        public const string GroupCreated = "group_created";
        public const string TicketCreated = "ticket_created";
        public const string QueuesUpdated = "queues_updated";
        public const string Sleep = "sleep";
        public const string Resume = "resume";
    }
}
