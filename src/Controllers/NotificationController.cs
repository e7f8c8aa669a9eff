/*
 * NotificationVM holds one notification with every field as a nullable string, including Id and
 * isRead, so the read flag must be parsed before it is tested.
 */
namespace ObsaVel.Controllers
{
    public class NotificationController
    {
        public class NotificationVM
        {
            public string? Actions { get; set; }
            public string? DateCreated { get; set; }
            public string? Id { get; set; }
            public string? isRead { get; set; }
            public string? Module { get; set; }
            public string? Name { get; set; }
            public string? Reference { get; set; }
            public string? UserId { get; set; }
        }
    }
}
