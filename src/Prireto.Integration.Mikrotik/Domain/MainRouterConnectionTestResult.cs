/*
 * A separate type that has exactly the members of MainRouterConnectionInfo.
 */
namespace Prireto.Integration.Mikrotik.Domain;

public class MainRouterConnectionTestResult : MainRouterConnectionInfo
{
}
