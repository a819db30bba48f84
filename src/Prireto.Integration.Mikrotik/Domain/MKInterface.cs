/*
 * Copies an interface's type and its transmitted and received byte counters from a tik4net
 * interface object.
 */
using tik4net.Objects.Interface;

namespace Prireto.Integration.Mikrotik.Domain;

public class MKInterface
{
    public string Type { get; set; } = string.Empty;
    public long TxByte { get; set; }
    public long RxByte { get; set; }

    public MKInterface(Interface tik4NetObject)
    {
        this.Type = tik4NetObject.Type;
        this.TxByte = tik4NetObject.TxByte;
        this.RxByte = tik4NetObject.RxByte;
    }
}
