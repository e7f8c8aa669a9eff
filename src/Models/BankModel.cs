/*
 * BankModel holds a bank's name and address as nullable strings.
 */
namespace AuthSystem.Models
{
    public class BankModel
    {
        public string? Address { get; set; }
        public string? BankName { get; set; }
    }
}
