/*
 * A log backend that starts at a path, stops, and writes formatted lines.
 */
namespace BRIRETO.Domain.Common.Logging
{
    public interface ILogImpl
    {
        void Start(string path);
        void Stop();
        void WriteLine(Severity severity, string format, params object[] args);
    }
}
