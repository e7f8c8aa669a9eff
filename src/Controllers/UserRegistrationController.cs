/*
 * ModuleVM describes a module by code, name and category. UserModuleVM adds UserId and Fullname to
 * the same module fields, giving one row per user and module. ModuleVM names its creator property
 * created_by while UserModuleVM uses CreatedBy, so the two classes don't share that property name.
 */
namespace ObsaVel.Controllers
{
    public class UserRegistrationController
    {
        public class ModuleVM
        {
            public string? created_by { get; set; }
            public string? DateCreated { get; set; }
            public string? DateUpdated { get; set; }
            public string? module_category { get; set; }
            public string? module_code { get; set; }
            public string? module_name { get; set; }
        }
        public class UserModuleVM
        {
            public string? CreatedBy { get; set; }
            public string? DateCreated { get; set; }
            public string? DateUpdated { get; set; }
            public string? Fullname { get; set; }
            public string? module_category { get; set; }
            public string? module_code { get; set; }
            public string? module_name { get; set; }
            public string? UserId { get; set; }
        }
    }
}
