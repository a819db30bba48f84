/*
 * Holds a tik4net PPP secret and maps it both ways. The constructor copies all fourteen properties
 * in. ToTik4NetObject builds a new PppSecret from thirteen of them, leaving Id out.
 */
using tik4net.Objects.Ppp;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKPppSecret
{
    public string CallerId { get; set; } = string.Empty;

    public string Comment { get; set; } = string.Empty;

    public bool Disabled { get; set; }

    /// <summary>
    /// Set only by the copying constructor; it does not travel back through ToTik4NetObject.
    /// </summary>
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Plain int with no range check; the value passes to and from tik4net unchanged.
    /// </summary>
    public int LimitBytesIn { get; set; }

    public int LimitBytesOut { get; set; }

    public string LocalAddress { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Kept and copied as plain text in both directions.
    /// </summary>
    public string Password { get; set; } = string.Empty;

    public string Profile { get; set; } = string.Empty;

    public string RemoteAddress { get; set; } = string.Empty;

    public string RemoteIpv6Prefix { get; set; } = string.Empty;

    public string Routes { get; set; } = string.Empty;

    public string Service { get; set; } = string.Empty;

    public MKPppSecret()
    {
    }

    /// <summary>
    /// A null argument throws at the first property access; nothing from the source is held after
    /// copying.
    /// </summary>
    public MKPppSecret(PppSecret tik4NetObject)
    {
        CallerId = tik4NetObject.CallerId;
        Comment = tik4NetObject.Comment;
        Disabled = tik4NetObject.Disabled;
        Id = tik4NetObject.Id;
        LimitBytesIn = tik4NetObject.LimitBytesIn;
        LimitBytesOut = tik4NetObject.LimitBytesOut;
        LocalAddress = tik4NetObject.LocalAddress;
        Name = tik4NetObject.Name;
        Password = tik4NetObject.Password;
        Profile = tik4NetObject.Profile;
        RemoteAddress = tik4NetObject.RemoteAddress;
        RemoteIpv6Prefix = tik4NetObject.RemoteIpv6Prefix;
        Routes = tik4NetObject.Routes;
        Service = tik4NetObject.Service;
    }

    public tik4net.Objects.Ppp.PppSecret ToTik4NetObject()
    {
        // Each call returns a new PppSecret. For example, changing Name here after converting does
        // not alter an earlier result.
        var pppSecretObj = new PppSecret();

        pppSecretObj.CallerId = CallerId;
        pppSecretObj.Comment = Comment;
        pppSecretObj.Disabled = Disabled;
        pppSecretObj.LimitBytesIn = LimitBytesIn;
        pppSecretObj.LimitBytesOut = LimitBytesOut;
        pppSecretObj.LocalAddress = LocalAddress;
        pppSecretObj.Name = Name;
        pppSecretObj.Password = Password;
        pppSecretObj.Profile = Profile;
        pppSecretObj.RemoteAddress = RemoteAddress;
        pppSecretObj.RemoteIpv6Prefix = RemoteIpv6Prefix;
        pppSecretObj.Routes = Routes;
        pppSecretObj.Service = Service;

        return pppSecretObj;
    }
}
