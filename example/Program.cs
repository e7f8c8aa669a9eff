// Records a notification from the command-line words and prints the notification list, on a stand-in
// database file in this folder (made from schema.sql when missing).
using AuthSystem;
using ObsaVel.Manager;

string file = Path.Combine(AppContext.BaseDirectory, "example.db");
bool missing = !File.Exists(file);
DbManager.Factory = SqlServerStandIn.SqlServerStandIn.Instance;
DbManager.ConnectionString = "Data Source=" + file;
if (missing)
{
    SqlServerStandIn.SqlServerStandIn.RunScript(DbManager.ConnectionString, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "schema.sql")));
}

var db = new DBMethods();
db.InsertNotification(string.Join(" ", args), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "Example", Environment.UserName, "example", "2", "");
foreach (var notification in db.GetNotificationList())
{
    Console.WriteLine($"{notification.DateCreated}  {notification.isRead,-6}  {notification.Actions}");
}
