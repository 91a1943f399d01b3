/*
 * Stand-in for the logging library the controllers use: it appends each entry as a line of JSON to
 * one file a day under LogPath.
 */
using System.Text.Json;

namespace Logger_.NET_;

public class Log
{
    private readonly object _lock = new();

    public string Product { get; set; }
    public string AppVersion { get; set; }
    public string Vendor { get; set; }
    public string LogPath { get; set; }

    public void Info(string title, object data, bool isHeading = false)
    {
        Write(isHeading ? "HEAD" : "INFO", title, data);
    }

    public void Error(string title, Exception ex)
    {
        Write("ERROR", title, ex.ToString());
    }

    private void Write(string level, string title, object data)
    {
        string text;
        try
        {
            text = data as string ?? JsonSerializer.Serialize(data);
        }
        catch (Exception ex)
        {
            // Some objects cannot be serialized; the entry still records what it was.
            text = $"{data} ({ex.Message})";
        }
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} [{Product} {AppVersion} {Vendor}] {title}: {text}{Environment.NewLine}";
        lock (_lock)
        {
            Directory.CreateDirectory(LogPath);
            File.AppendAllText(Path.Combine(LogPath, $"{DateTime.Now:yyyy-MM-dd}.log"), line);
        }
    }
}
