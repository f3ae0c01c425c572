// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;

namespace Notification.Wpf
{
    public enum NotificationType { Information, Success, Warning, Error }
    public interface INotificationManager { void Show(string title, string message, NotificationType type); }
    public class NotificationManager : INotificationManager { public void Show(string title, string message, NotificationType type) { throw null; } }
}
