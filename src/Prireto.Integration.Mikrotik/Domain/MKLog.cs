/*
 * Copies the four fields of a tik4net log entry into a plain record; unlike the other mappers, it
 * has no conversion back.
 */
using tik4net.Objects;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKLog
{
    public string Id { get; set; } = string.Empty;

    public string Message { get; set; } = string.Empty;

    public string Time { get; set; } = string.Empty;

    public string Topics { get; set; } = string.Empty;

    public MKLog()
    {
    }

    public MKLog(tik4net.Objects.Log tik4NetObject)
    {
        Id = tik4NetObject.Id;
        Message = tik4NetObject.Message;
        Time = tik4NetObject.Time;
        Topics = tik4NetObject.Topics;
    }
}
