namespace Prireto.Integration.Mikrotik.Domain;

public class MKFile
{
    public string FileName { get; set; } = string.Empty;
    public DateTime? CreateDate { get; set; }

    public override string ToString()
    {
        return $"{nameof(this.FileName)}: {this.FileName}, {nameof(this.CreateDate)}: {this.CreateDate}";
    }
}
