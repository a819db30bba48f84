/*
 * Carries the outcome of a reboot attempt for one router, identified by name, host and port, with
 * a success flag, error text and a ToString listing all five values.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class MKRouterRebootResponse
{
    public string RouterName { get; set; } = string.Empty;

    public string Host { get; set; } = string.Empty;

    public int Port { get; set; }

    public bool Success { get; set; }

    public string ErrorMessage { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{nameof(RouterName)}: {RouterName}, {nameof(Host)}: {Host}, {nameof(Port)}: {Port}, {nameof(Success)}: {Success}, {nameof(ErrorMessage)}: {ErrorMessage}";
    }
}
