/*
 * Plain record for one router service with name, port, state flags and TLS settings. It has no
 * tik4net mapping, and ToString prints all six values.
 */
using tik4net.Api;
using tik4net.Objects;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKService
{
    public string Name { get; set; } = string.Empty;

    public int Port { get; set; }

    public bool Invalid { get; set; }

    public bool Disabled { get; set; }

    public string TlsVersion { get; set; } = string.Empty;

    public string Certificate { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{nameof(Name)}: {Name}, {nameof(Port)}: {Port}, {nameof(Invalid)}: {Invalid}, {nameof(Disabled)}: {Disabled}, {nameof(TlsVersion)}: {TlsVersion}, {nameof(Certificate)}: {Certificate}";
    }
}
