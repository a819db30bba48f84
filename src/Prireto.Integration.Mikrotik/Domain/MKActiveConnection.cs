/*
 * Copies the name and address of a tik4net PPP active connection. ToString gives "Name: x,
 * Address: y".
 */
using tik4net.Objects.Ppp;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKActiveConnection
{
    public string Name { get; set; } = string.Empty;
    public string Address { get; set; } = string.Empty;

    public MKActiveConnection(PppActive tik4NetObject)
    {
        this.Name = tik4NetObject.Name;
        this.Address = tik4NetObject.Address;
    }

    public override string ToString()
    {
        return $"{nameof(this.Name)}: {this.Name}, {nameof(this.Address)}: {this.Address}";
    }
}
