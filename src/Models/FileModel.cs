/*
 * FileModel carries a file's name, path and type as strings, not its contents.
 */
namespace AuthSystem.Models
{
    public class FileModel
    {
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? FileType { get; set; }
    }
}
