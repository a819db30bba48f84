/*
 * Contract for describing the main router connection and testing it, with the ping step on by
 * default.
 */
using Prireto.Integration.Mikrotik.Domain;

namespace Prireto.Integration.Mikrotik.Interfaces;

public interface IMikrotikMainRouterServices
{
    MainRouterConnectionInfo GetMainRouterConnectionInfo();
    MainRouterConnectionTestResult TestMainRouterConnection(bool executePing = true);
}
