/*
 * Supplies the AWS CHR connection settings through its single Get method.
 */
using Prireto.Integration.Mikrotik.Aws;

namespace Prireto.Integration.Mikrotik.Interfaces;

public interface IAwsChrConnectionSettingsProvider
{
    AwsChrConnectionSettings Get();
}
