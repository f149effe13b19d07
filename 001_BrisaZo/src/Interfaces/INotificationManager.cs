/*
 * Contract for setting up notifications and raising one with a title and message.
 */
namespace BrisaZo.Interfaces
{
    public interface INotificationManager
    {
        void Initialize();

        void SendNotification(string title, string message);
    }
}
