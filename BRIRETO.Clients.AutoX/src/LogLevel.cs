/*
 * Three log severities; the log list view shows them in its Level column.
 */
namespace BRIRETO.Clients.AutoX
{
    public enum LogLevel
    {
        Debug,
        Info,
        Error
    }
}
