// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Notification.Wpf
{
    public interface INotificationManager { }
    public class NotificationManager : INotificationManager { }
}
