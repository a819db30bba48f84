/*
 * Talks to one router, the one described by the config taken in the constructor. It reads the
 * router's state through the tik4net API client, changes wireless, hotspot and service settings,
 * moves files over SFTP with SSH.NET, and reboots the router. Most read operations follow one
 * path: a public method builds the primary config plus one clone per distinct backup port, then
 * calls a private attempt method for each until a result has Success true and no socket exception.
 * Most attempts ping first, skip the API when the ping fails, open a fresh connection under a
 * token linked to the caller's and cut off by a timer, and turn exceptions into result flags and
 * messages instead of throwing. API connections other than those for statistics and services info
 * log their rows into one shared service logger, and long operations report through
 * ProgressChanged. Write, file and reboot methods use only the primary port.
 */
using System.Collections;
using System.Net.NetworkInformation;
using Prireto.Common.Core.EventArgs;
using Prireto.Common.Core.Extensions;
using Prireto.Common.Core.Utils;
using Prireto.Common.Network.Domain;
using Prireto.Common.Network.Extensions;
using Prireto.Common.Network.Utils;
using Prireto.Integration.Mikrotik.Domain;
using Prireto.Integration.Mikrotik.Extensions;
using Prireto.Integration.Mikrotik.Interfaces;
using Microsoft.Extensions.Logging;
using Polly;
using Renci.SshNet;
using tik4net;
using tik4net.Objects;
using tik4net.Objects.Interface;
using tik4net.Objects.Interface.Wireless;
using tik4net.Objects.Ip.Hotspot;
using tik4net.Objects.System;
using SftpFile = Prireto.Common.Network.Domain.MTSftpFile;

namespace Prireto.Integration.Mikrotik.Services;

public class MikrotikServices : IMikrotikServices
{
    /// <summary>
    /// Read once in the constructor and used by every operation. Methods with port fallback never
    /// change it; they work on clones produced by BuildConnectionConfigs.
    /// </summary>
    private readonly MikrotikConnectionConfig _connectionConfig;
    /// <summary>
    /// Shared by every API connection that attaches its OnReadRow/OnWriteRow handlers. Rows
    /// therefore collect across all calls made on this instance, and GetServiceLogs exposes them.
    /// </summary>
    private readonly MikrotikServiceLogger _serviceLogger;
    private readonly ILogger<MikrotikServices> _logger;
    /// <summary>
    /// Per-attempt budget in seconds for most read operations. DoGetRouterStatistics uses its own
    /// 25 and DoGetVirtualRouterInfo uses 15.
    /// </summary>
    private static readonly int _timeOutSeconds = 60;

    /// <summary>
    /// The provider's Get is called only here, so every later operation targets the router
    /// described at construction time.
    /// </summary>
    public MikrotikServices(IMikrotikConnectionConfigProvider connectionConfigProvider, ILoggerFactory loggerFactory)
    {
        _connectionConfig = connectionConfigProvider.Get();
        _serviceLogger = new MikrotikServiceLogger(_connectionConfig.Name, _connectionConfig.Host);
        _logger = loggerFactory.CreateLogger<MikrotikServices>();
    }

    /// <summary>
    /// Raised synchronously on the calling thread. Percentages are 0 to 100, and the value 90 can
    /// repeat.
    /// </summary>
    public event EventHandler<ProgressEventArgs> ProgressChanged;

    /// <summary>
    /// The null-conditional invoke makes reporting a no-op when nothing is subscribed.
    /// </summary>
    private void OnProgressChanged(int percentage, string message = "")
    {
        ProgressChanged?.Invoke(this, new ProgressEventArgs(percentage, message));
    }

    /// <summary>
    /// Tries the primary port, then each distinct backup port, and returns the first attempt whose
    /// Success is true and HasSocketException is false. Example: Port 8728 with BackupPorts [8729,
    /// 8728] gives configs 8728 and 8729. If 8728 throws a socket error and 8729 succeeds, the 8729
    /// result is returned with BackupPortUsed set. If every port fails, the caller gets the primary
    /// port's failure.
    /// </summary>
    public RouterInfo GetRouterInfo(CancellationToken cancellationToken = default)
    {
        // Captured before any attempt, so a successful result's StartTime covers the time spent on
        // failed ports too.
        DateTime now = DateTime.UtcNow.SetKindUtc();

        // Placeholder only. BuildConnectionConfigs always puts the primary config first, so the
        // first loop pass replaces it.
        RouterInfo failedResult = new RouterInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, Port = _connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        IList<MikrotikConnectionConfig> configItems = BuildConnectionConfigs(_connectionConfig);
        int itemCounter = 0;
        foreach (MikrotikConnectionConfig item in configItems)
        {
            RouterInfo attempt = DoGetRouterInfo(item, cancellationToken);

            // The property pattern also rejects a null attempt. A result that reports success but
            // carries a socket exception still counts as failed and moves on to the next port.
            if (attempt is { Success: true, HasSocketException: false })
            {
                attempt.StartTime = now;
                // Backup use is decided by comparing ports, not by loop position.
                if (attempt.Port != _connectionConfig.Port)
                {
                    attempt.BackupPortUsed = true;
                }
                return attempt;
            }

            // Keeps only the first failure, so callers see the primary port's error and not the
            // last backup port's.
            if (itemCounter == 0)
            {
                failedResult = attempt;
            }

            itemCounter++;
        }

        // EndTime is stamped after the whole fallback loop, while StartTime stays at the primary
        // attempt's own start.
        failedResult.EndTime = DateTime.UtcNow.SetKindUtc();

        return failedResult;
    }


    /// <summary>
    /// One attempt against one port. It pings, opens an API connection, then runs the queries one
    /// after another with progress from 10 to 100. Each query takes the linked token. Exceptions
    /// are caught and recorded on the result, so the caller's loop decides whether to try another
    /// port.
    /// </summary>
    private RouterInfo DoGetRouterInfo(MikrotikConnectionConfig connectionConfig, CancellationToken cancellationToken)
    {
        RouterInfo result = new RouterInfo { Name = connectionConfig.Name, Host = connectionConfig.Host, Port = connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        // The linked source cancels when the caller's token cancels or when 60 seconds pass,
        // whichever comes first.
        TimeSpan timeOut = TimeSpan.FromSeconds(_timeOutSeconds);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // The timer starts here, before the ping, so ping time counts against the same 60 seconds.
        linkedCts.CancelAfter(timeOut);
        CancellationToken linkedToken = linkedCts.Token;

        try
        {
            // The ping gates the API call: a host that does not answer ICMP is reported as not
            // online even if its API port would accept connections. Online comes from the ping
            // result through UpdateFrom.
            PingResult pingResult = ExecutePing(connectionConfig.Host);
            OnProgressChanged(10, "Ping executed.");
            result.UpdateFrom(pingResult);

            // Early return for an unreachable host. The caller's loop will ping again for the next
            // port.
            if (!result.Online)
            {
                OnProgressChanged(100, "Not online. Finished.");
                result.EndTime = DateTime.UtcNow.SetKindUtc();
                return result;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            // Handlers are attached before Open so the login exchange is logged as well.
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            // A failure here escapes as an exception. A SocketException lands in the first catch
            // and sets HasSocketException, which makes GetRouterInfo move on to the next port.
            connection.Open(connectionConfig.Host, connectionConfig.Port, connectionConfig.UserName, connectionConfig.Password);
            OnProgressChanged(20, "Connection Opened.");

            result.Services.Add(connection.GetServices(linkedToken));
            result.Identity = connection.Identity(linkedToken);
            result.Routerboard = connection.Routerboard(linkedToken).ToMKSystemRouterBoard();
            OnProgressChanged(30, "Retrieving info..1..");
            result.SystemResource = connection.SystemResource(linkedToken).ToMKSystemResource();

            // Signal level falls back in three steps: the LTE SignalStrength, then the LTE RSSI,
            // then a separate GetSignalStrength query. Example: SignalStrength empty and RSSI
            // "-71" gives "-71" with no extra query. Network type has one fallback query.
            RouterLTEInfo lteInfo = connection.GetLTEInfo(linkedToken);
            result.LTEUpTime = lteInfo.Uptime;
            result.UICC = lteInfo.UICC;
            result.SignalLevel = lteInfo.SignalStrength;
            result.NetworkType = lteInfo.NetworkType;
            if (StringHelper.IsNullOrWhiteSpace(result.SignalLevel))
            {
                result.SignalLevel = lteInfo.RSSI;
            }
            if (StringHelper.IsNullOrWhiteSpace(result.SignalLevel))
            {
                result.SignalLevel = connection.GetSignalStrength(linkedToken);
            }
            if (StringHelper.IsNullOrWhiteSpace(result.NetworkType))
            {
                result.NetworkType = connection.GetNetworkType(linkedToken);
            }

            result.VPNUpTime = connection.GetVPNUpTime(linkedToken);
            result.WirelessNetworks.Add(connection.InterfaceWirelesses(linkedToken).ToMKInterfaceWirelessList());
            OnProgressChanged(40, "Retrieving info..2..");
            result.WirelessSecurityProfiles.Add(connection.WirelessSecurityProfiles(linkedToken).ToMKWirelessSecurityProfiles());
            OnProgressChanged(50, "Retrieving info..3..");
            result.AllInterfaces.Add(connection.AllInterfaces(linkedToken).ToMKInterfaces());
            OnProgressChanged(60, "Retrieving info..4..");
            result.AllUsers.Add(connection.AllUsers(linkedToken).ToMKHotspotUsers());
            OnProgressChanged(70, "Retrieving info..5..");
            result.HotspotUserProfiles.Add(connection.HotspotUserProfiles(linkedToken).ToMKHotspotUserProfileList());
            OnProgressChanged(80, "Retrieving info..6..");
            result.Files.Add(connection.Files(linkedToken));
            OnProgressChanged(90, "Retrieving info..7..");
            result.Logs.Add(connection.Logs(linkedToken).ToMKLogList());
            OnProgressChanged(90, "Retrieving info..8..");

            // Reached only when every query above returned although the token is already
            // cancelled. The collected data is kept and ErrorMessage flags that some of it may be
            // empty.
            if (linkedToken.IsCancellationRequested)
            {
                result.ErrorMessage = $"Time out. Fetching process took longer than {_timeOutSeconds} seconds. Some data might be empty.";
            }

            result.Update();
            // Close runs only on the success path; the using declaration disposes the connection
            // on every path out of the try.
            connection?.Close();
            OnProgressChanged(100, "RouterInfo retrieved.");
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            // Socket errors of any code are treated here as the API being unreachable. Both
            // ApiNotEnabledError and HasSocketException are set, and the fallback loop reacts to
            // the latter.
            _logger.LogError(socketException, "Failed connecting. " + socketException.Message);
            result.Success = false;
            result.ErrorMessage = "API most likely not enabled on Router. " + socketException.Message;
            result.ApiNotEnabledError = true;
            result.HasSocketException = true;
        }
        catch (OperationCanceledException operationCanceledException)
        {
            // Covers both the caller's cancellation and the 60-second timer, since both arrive
            // through the linked token.
            _logger.LogError(operationCanceledException, "The operation was cancelled by the user or timed out.");
            result.Success = false;
            result.ErrorMessage = "The operation was cancelled by the user or timed out.";
            result.ApiNotEnabledError = false;
        }
        catch (Exception exception)
        {
            // Any other failure keeps the exception message verbatim as ErrorMessage.
            _logger.LogError(exception, "Failed connecting. " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        // Every path except the early offline return reaches this stamp; the offline return stamps
        // its own EndTime.
        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }
    /// <summary>
    /// Same job as DoGetRouterInfo, but it issues thirteen queries at once on the thread pool over
    /// the single opened connection, waits for all of them, and then assembles the result. Progress
    /// is reported only on the offline path.
    /// </summary>
    private async Task<RouterInfo> DoGetRouterInfoInParallel(MikrotikConnectionConfig connectionConfig, CancellationToken cancellationToken)
    {
        RouterInfo result = new RouterInfo { Name = connectionConfig.Name, Host = connectionConfig.Host, Port = connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        TimeSpan timeOut = TimeSpan.FromSeconds(_timeOutSeconds);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        linkedCts.CancelAfter(timeOut);
        CancellationToken linkedToken = linkedCts.Token;

        try
        {
            PingResult pingResult = ExecutePing(connectionConfig.Host);
            result.UpdateFrom(pingResult);

            if (!result.Online)
            {
                OnProgressChanged(100, "Not online. Finished.");
                result.EndTime = DateTime.UtcNow.SetKindUtc();
                return result;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(connectionConfig.Host, connectionConfig.Port, connectionConfig.UserName, connectionConfig.Password);

            // Each Task.Run starts at once. All tasks share the connection object and the linked
            // token.
            Task<IList<MKService>> services = Task.Run(() => connection.GetServices(linkedToken));
            Task<string> identity = Task.Run(() => connection.Identity(linkedToken));
            Task<SystemRouterboard> routerBoard = Task.Run(() => connection.Routerboard(linkedToken));
            Task<SystemResource> systemResource = Task.Run(() => connection.SystemResource(linkedToken));
            Task<RouterLTEInfo> lteInfo = Task.Run(() => connection.GetLTEInfo(linkedToken));
            Task<string> vpnUptime = Task.Run(() => connection.GetVPNUpTime(linkedToken));
            Task<IList<InterfaceWireless>> wirelessNetworks = Task.Run(() => connection.InterfaceWirelesses(linkedToken));
            Task<IList<WirelessSecurityProfile>> securityProfiles = Task.Run(() => connection.WirelessSecurityProfiles(linkedToken));
            Task<IList<Interface>> interfaces = Task.Run(() => connection.AllInterfaces(linkedToken));
            Task<IList<HotspotUser>> users = Task.Run(() => connection.AllUsers(linkedToken));
            Task<IList<HotspotUserProfile>> hotspotUsers = Task.Run(() => connection.HotspotUserProfiles(linkedToken));
            Task<IList<MKFile>> files = Task.Run(() => connection.Files(linkedToken));
            Task<IList<Log>> logs = Task.Run(() => connection.Logs(linkedToken));

            // If any task faults, awaiting WhenAll rethrows that task's first exception, so a
            // SocketException from a query reaches the SocketException catch directly rather than
            // wrapped.
            await Task.WhenAll(services, identity, routerBoard, systemResource, lteInfo, vpnUptime, wirelessNetworks, securityProfiles, interfaces, users, hotspotUsers, files, logs);

            // Reading Result cannot block here because WhenAll has already completed every task.
            result.Services.Add(services.Result);
            result.Identity = identity.Result;
            result.Routerboard = routerBoard.Result.ToMKSystemRouterBoard();
            result.SystemResource = systemResource.Result.ToMKSystemResource();
            result.LTEUpTime = lteInfo.Result.Uptime;
            result.UICC = lteInfo.Result.UICC;
            result.SignalLevel = lteInfo.Result.SignalStrength;
            result.NetworkType = lteInfo.Result.NetworkType;
            result.VPNUpTime = vpnUptime.Result;

            result.WirelessNetworks.Add(wirelessNetworks.Result.ToMKInterfaceWirelessList());
            result.WirelessSecurityProfiles.Add(securityProfiles.Result.ToMKWirelessSecurityProfiles());
            result.AllInterfaces.Add(interfaces.Result.ToMKInterfaces());
            result.AllUsers.Add(users.Result.ToMKHotspotUsers());
            result.HotspotUserProfiles.Add(hotspotUsers.Result.ToMKHotspotUserProfileList());
            result.Files.Add(files.Result);
            result.Logs.Add(logs.Result.ToMKLogList());


            // The signal and network-type fallbacks run after the parallel phase, one query at a
            // time, using values already read from the LTE task.
            if (StringHelper.IsNullOrWhiteSpace(result.SignalLevel))
            {
                result.SignalLevel = lteInfo.Result.RSSI;
            }
            if (StringHelper.IsNullOrWhiteSpace(result.SignalLevel))
            {
                result.SignalLevel = connection.GetSignalStrength(linkedToken);
            }
            if (StringHelper.IsNullOrWhiteSpace(result.NetworkType))
            {
                result.NetworkType = connection.GetNetworkType(linkedToken);
            }

            if (linkedToken.IsCancellationRequested)
            {
                result.ErrorMessage = $"Time out. Fetching process took longer than {_timeOutSeconds} seconds. Some data might be empty.";
            }

            result.Update();
            connection?.Close();
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            result.Success = false;
            // Unlike DoGetRouterInfo, only a refused connection sets the API-not-enabled message
            // and flag. Other socket errors still mark the attempt failed and socket-related, but
            // leave ErrorMessage untouched.
            if (socketException.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
            {
                _logger.LogError(socketException, "Failed connecting. " + socketException.Message);
                result.ErrorMessage = "API most likely not enabled on Router. " + socketException.Message;
                result.ApiNotEnabledError = true;
            }

            result.HasSocketException = true;
        }
        catch (OperationCanceledException operationCanceledException)
        {
            _logger.LogError(operationCanceledException, "The operation was cancelled by the user or timed out.");
            result.Success = false;
            result.ErrorMessage = "The operation was cancelled by the user or timed out.";
            result.ApiNotEnabledError = false;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Failed connecting. " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Same fallback loop as GetRouterInfo, driving the lighter DoGetRouterVersionAndUicc attempt.
    /// </summary>
    public RouterInfo GetRouterVersionAndUicc(CancellationToken cancellationToken = default)
    {
        DateTime now = DateTime.UtcNow.SetKindUtc();

        RouterInfo failedResult = new RouterInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, Port = _connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        IList<MikrotikConnectionConfig> configItems = BuildConnectionConfigs(_connectionConfig);
        int itemCounter = 0;
        foreach (MikrotikConnectionConfig item in configItems)
        {
            RouterInfo attempt = DoGetRouterVersionAndUicc(item, cancellationToken);

            if (attempt is { Success: true, HasSocketException: false })
            {
                attempt.StartTime = now;
                if (attempt.Port != _connectionConfig.Port)
                {
                    attempt.BackupPortUsed = true;
                }
                return attempt;
            }

            if (itemCounter == 0)
            {
                failedResult = attempt;
            }

            itemCounter++;
        }

        failedResult.EndTime = DateTime.UtcNow.SetKindUtc();
        return failedResult;
    }

    /// <summary>
    /// Lightweight attempt that reads only the system resource, which carries the OS version, and
    /// the UICC value. It uses the 60-second linked token.
    /// </summary>
    private RouterInfo DoGetRouterVersionAndUicc(MikrotikConnectionConfig connectionConfig, CancellationToken cancellationToken)
    {
        RouterInfo result = new RouterInfo { Name = connectionConfig.Name, Host = connectionConfig.Host, Port = connectionConfig.Port, StartTime = DateTime.UtcNow };

        TimeSpan timeOut = TimeSpan.FromSeconds(_timeOutSeconds);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        linkedCts.CancelAfter(timeOut);
        CancellationToken linkedToken = linkedCts.Token;


        try
        {
            PingResult pingResult = ExecutePing(connectionConfig.Host);
            result.UpdateFrom(pingResult);
            if (!result.Online)
            {
                OnProgressChanged(100, "Not online. Finished.");
                result.EndTime = DateTime.UtcNow.SetKindUtc();
                return result;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(connectionConfig.Host, connectionConfig.Port, connectionConfig.UserName, connectionConfig.Password);

            // The system resource and the UICC come from two separate API queries, both bound to
            // the linked token.
            result.SystemResource = connection.SystemResource(linkedToken).ToMKSystemResource();
            result.UICC = connection.GetUICC(linkedToken);
            connection?.Close();
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            // Logs only the message text with the router name, without the exception object.
            _logger.LogError("Failed connecting to router " + connectionConfig.Name + ". " + socketException.Message);
            result.Success = false;
            result.ErrorMessage = "API most likely not enabled on Router. " + socketException.Message;
            result.ApiNotEnabledError = true;
            result.HasSocketException = true;
        }
        catch (OperationCanceledException)
        {
            _logger.LogError("The operation on router " + connectionConfig.Name + " was cancelled by the user or timed out.");
            result.Success = false;
            result.ErrorMessage = "The operation was cancelled by the user or timed out.";
            result.ApiNotEnabledError = false;
        }
        catch (Exception exception)
        {
            _logger.LogError("Failed connecting to router " + connectionConfig.Name + ". " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        result.EndTime = DateTime.UtcNow.SetKindUtc();

        return result;
    }

    /// <summary>
    /// Same fallback loop, returning only wireless interfaces.
    /// </summary>
    public RouterInfo GetInterfaceWireless(CancellationToken cancellationToken = default)
    {
        DateTime now = DateTime.UtcNow.SetKindUtc();

        RouterInfo result = new RouterInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, Port = _connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        IList<MikrotikConnectionConfig> configItems = BuildConnectionConfigs(_connectionConfig);
        int itemCounter = 0;
        foreach (MikrotikConnectionConfig item in configItems)
        {
            // Each attempt pings and connects again on its own port.
            RouterInfo attempt = DoGetInterfaceWireless(item, cancellationToken);

            if (attempt is { Success: true, HasSocketException: false })
            {
                attempt.StartTime = now;
                if (attempt.Port != _connectionConfig.Port)
                {
                    attempt.BackupPortUsed = true;
                }
                return attempt;
            }

            if (itemCounter == 0)
            {
                result = attempt;
            }

            itemCounter++;
        }
        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Fetches only the wireless interface list, mapped with ToMKInterfaceWirelessList.
    /// </summary>
    private RouterInfo DoGetInterfaceWireless(MikrotikConnectionConfig connectionConfig, CancellationToken cancellationToken)
    {
        RouterInfo result = new RouterInfo { Name = connectionConfig.Name, Host = connectionConfig.Host, Port = connectionConfig.Port, StartTime = DateTime.UtcNow };

        TimeSpan timeOut = TimeSpan.FromSeconds(_timeOutSeconds);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        linkedCts.CancelAfter(timeOut);
        CancellationToken linkedToken = linkedCts.Token;

        try
        {
            PingResult pingResult = ExecutePing(connectionConfig.Host);
            result.UpdateFrom(pingResult);
            if (!result.Online)
            {
                OnProgressChanged(100, "Not online. Finished.");
                result.EndTime = DateTime.UtcNow.SetKindUtc();
                return result;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(connectionConfig.Host, connectionConfig.Port, connectionConfig.UserName, connectionConfig.Password);

            result.WirelessNetworks.Add(connection.InterfaceWirelesses(linkedToken).ToMKInterfaceWirelessList());
            connection?.Close();
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            result.Success = false;
            // Only a refused connection gets the API-not-enabled message; any socket error still
            // sets HasSocketException so the next port is tried.
            if (socketException.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
            {
                _logger.LogError("Failed connecting. " + socketException.Message);
                result.ErrorMessage = "API most likely not enabled on Router. " + socketException.Message;
                result.ApiNotEnabledError = true;
            }

            result.HasSocketException = true;
        }
        catch (OperationCanceledException)
        {
            _logger.LogError("The operation was cancelled by the user or timed out.");
            result.Success = false;
            result.ErrorMessage = "The operation was cancelled by the user or timed out.";
            result.ApiNotEnabledError = false;
        }
        catch (Exception exception)
        {
            _logger.LogError("Failed connecting. " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Same fallback loop, returning only wireless security profiles.
    /// </summary>
    public RouterInfo GetWirelessSecurityProfiles(CancellationToken cancellationToken = default)
    {
        DateTime now = DateTime.UtcNow.SetKindUtc();

        RouterInfo result = new RouterInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, Port = _connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        IList<MikrotikConnectionConfig> configItems = BuildConnectionConfigs(_connectionConfig);

        int itemCounter = 0;
        foreach (MikrotikConnectionConfig item in configItems)
        {
            RouterInfo attempt = DoGetWirelessSecurityProfiles(item, cancellationToken);

            if (attempt is { Success: true, HasSocketException: false })
            {
                attempt.StartTime = now;
                if (attempt.Port != _connectionConfig.Port)
                {
                    attempt.BackupPortUsed = true;
                }
                return attempt;
            }

            if (itemCounter == 0)
            {
                result = attempt;
            }

            itemCounter++;
        }
        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Fetches only the wireless security profiles under the 60-second linked token.
    /// </summary>
    private RouterInfo DoGetWirelessSecurityProfiles(MikrotikConnectionConfig connectionConfig, CancellationToken cancellationToken)
    {
        RouterInfo result = new RouterInfo { Name = connectionConfig.Name, Host = connectionConfig.Host, Port = connectionConfig.Port, StartTime = DateTime.UtcNow };

        TimeSpan timeOut = TimeSpan.FromSeconds(_timeOutSeconds);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        linkedCts.CancelAfter(timeOut);
        CancellationToken linkedToken = linkedCts.Token;

        try
        {
            PingResult pingResult = ExecutePing(connectionConfig.Host);
            result.UpdateFrom(pingResult);
            if (!result.Online)
            {
                OnProgressChanged(100, "Not online. Finished.");
                result.EndTime = DateTime.UtcNow.SetKindUtc();
                return result;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(connectionConfig.Host, connectionConfig.Port, connectionConfig.UserName, connectionConfig.Password);

            result.WirelessSecurityProfiles.Add(connection.WirelessSecurityProfiles(linkedToken).ToMKWirelessSecurityProfiles());
            connection?.Close();
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            result.Success = false;
            // A refused connection is reported as the API likely being disabled. Other socket
            // codes leave ErrorMessage unset but still fail the attempt.
            if (socketException.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
            {
                _logger.LogError("Failed connecting. " + socketException.Message);
                result.ErrorMessage = "API most likely not enabled on Router. " + socketException.Message;
                result.ApiNotEnabledError = true;
            }

            result.HasSocketException = true;
        }
        catch (OperationCanceledException)
        {
            _logger.LogError("The operation was cancelled by the user or timed out.");
            result.Success = false;
            result.ErrorMessage = "The operation was cancelled by the user or timed out.";
            result.ApiNotEnabledError = false;
        }
        catch (Exception exception)
        {
            _logger.LogError("Failed connecting. " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Same fallback loop, returning only hotspot user profiles.
    /// </summary>
    public RouterInfo GetHotspotUserProfiles(CancellationToken cancellationToken = default)
    {
        DateTime now = DateTime.UtcNow.SetKindUtc();

        RouterInfo result = new RouterInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, Port = _connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        IList<MikrotikConnectionConfig> configItems = BuildConnectionConfigs(_connectionConfig);

        int itemCounter = 0;
        foreach (MikrotikConnectionConfig item in configItems)
        {
            RouterInfo attempt = DoGetHotspotUserProfiles(item, cancellationToken);

            if (attempt is { Success: true, HasSocketException: false })
            {
                attempt.StartTime = now;
                if (attempt.Port != _connectionConfig.Port)
                {
                    attempt.BackupPortUsed = true;
                }
                return attempt;
            }

            if (itemCounter == 0)
            {
                result = attempt;
            }

            itemCounter++;
        }
        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Fetches only the hotspot user profiles under the 60-second linked token.
    /// </summary>
    private RouterInfo DoGetHotspotUserProfiles(MikrotikConnectionConfig connectionConfig, CancellationToken cancellationToken)
    {
        RouterInfo result = new RouterInfo { Name = connectionConfig.Name, Host = connectionConfig.Host, Port = connectionConfig.Port, StartTime = DateTime.UtcNow };

        TimeSpan timeOut = TimeSpan.FromSeconds(_timeOutSeconds);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        linkedCts.CancelAfter(timeOut);
        CancellationToken linkedToken = linkedCts.Token;

        try
        {
            PingResult pingResult = ExecutePing(connectionConfig.Host);
            result.UpdateFrom(pingResult);
            if (!result.Online)
            {
                OnProgressChanged(100, "Not online. Finished.");
                result.EndTime = DateTime.UtcNow.SetKindUtc();
                return result;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(connectionConfig.Host, connectionConfig.Port, connectionConfig.UserName, connectionConfig.Password);

            result.HotspotUserProfiles.Add(connection.HotspotUserProfiles(linkedToken).ToMKHotspotUserProfileList());
            connection?.Close();
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            result.Success = false;
            // Same split as the other single-query attempts: the message and ApiNotEnabledError
            // apply to refused connections only.
            if (socketException.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
            {
                _logger.LogError("Failed connecting. " + socketException.Message);
                result.ErrorMessage = "API most likely not enabled on Router. " + socketException.Message;
                result.ApiNotEnabledError = true;
            }

            result.HasSocketException = true;
        }
        catch (OperationCanceledException)
        {
            _logger.LogError("The operation was cancelled by the user or timed out.");
            result.Success = false;
            result.ErrorMessage = "The operation was cancelled by the user or timed out.";
            result.ApiNotEnabledError = false;
        }
        catch (Exception exception)
        {
            _logger.LogError("Failed connecting. " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Same fallback loop for the statistics record. batchId and configurationId are passed into
    /// every attempt, so whichever record is returned carries them.
    /// </summary>
    public RouterStatisticsRecord GetRouterStatistics(long batchId, long configurationId, CancellationToken cancellationToken)
    {
        DateTime now = DateTime.UtcNow.SetKindUtc();
        RouterStatisticsRecord result = new RouterStatisticsRecord { BatchId = batchId, ConfigurationId = configurationId, Name = _connectionConfig.Name, Host = _connectionConfig.Host, Port = _connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        IList<MikrotikConnectionConfig> configItems = BuildConnectionConfigs(_connectionConfig);
        int itemCounter = 0;
        foreach (MikrotikConnectionConfig item in configItems)
        {
            RouterStatisticsRecord attempt = DoGetRouterStatistics(batchId, configurationId, item, cancellationToken);

            if (attempt is { Success: true, HasSocketException: false })
            {
                attempt.StartTime = now;
                if (attempt.Port != _connectionConfig.Port)
                {
                    attempt.BackupPortUsed = true;
                }
                return attempt;
            }

            if (itemCounter == 0)
            {
                result = attempt;
            }

            itemCounter++;
        }

        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// One statistics attempt with a 25-second budget. It reads the system resource, hotspot users,
    /// identity, uptimes, LTE data and interfaces, then derives ActiveUserCount and OSVersion. No
    /// service-logger handlers are attached, so its API rows never show up in GetServiceLogs.
    /// </summary>
    private RouterStatisticsRecord DoGetRouterStatistics(long batchId, long configurationId, MikrotikConnectionConfig connectionConfig, CancellationToken cancellationToken)
    {
        int timeOutSecond = 25;
        RouterStatisticsRecord result = new RouterStatisticsRecord { BatchId = batchId, ConfigurationId = configurationId, Name = connectionConfig.Name, Host = connectionConfig.Host, Port = connectionConfig.Port, StartTime = DateTime.UtcNow };

        TimeSpan timeOut = TimeSpan.FromSeconds(timeOutSecond);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        linkedCts.CancelAfter(timeOut);
        CancellationToken linkedToken = linkedCts.Token;

        try
        {
            PingResult pingResult = ExecutePing(connectionConfig.Host);
            result.UpdateFrom(pingResult);
            // On an offline host the record is returned without any progress event, unlike most
            // other attempts.
            if (!result.Online)
            {
                result.EndTime = DateTime.UtcNow.SetKindUtc();
                return result;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.Open(connectionConfig.Host, connectionConfig.Port, connectionConfig.UserName, connectionConfig.Password);

            MKSystemResource systemResource = connection.SystemResource(linkedToken).ToMKSystemResource();

            // Users are fetched here but only filtered and counted further down, after the other
            // queries.
            IList<MKHotspotUser> users = connection.AllUsers(linkedToken).ToMKHotspotUsers();
            result.Identity = connection.Identity(linkedToken);
            // Uptime is stored as text built with ToReadableString, not as a duration.
            result.RouterUpTime = systemResource.RouterUptime.ToReadableString();
            result.VpnUpTime = connection.GetVPNUpTime(linkedToken);

            RouterLTEInfo lteInfo = connection.GetLTEInfo(linkedToken);
            result.LteUpTime = lteInfo.Uptime;
            result.UICC = lteInfo.UICC;
            result.SignalLevel = lteInfo.SignalStrength;
            result.NetworkType = lteInfo.NetworkType;
            if (StringHelper.IsNullOrWhiteSpace(result.SignalLevel))
            {
                result.SignalLevel = lteInfo.RSSI;
            }
            if (StringHelper.IsNullOrWhiteSpace(result.SignalLevel))
            {
                result.SignalLevel = connection.GetSignalStrength(linkedToken);
            }
            if (StringHelper.IsNullOrWhiteSpace(result.NetworkType))
            {
                result.NetworkType = connection.GetNetworkType(linkedToken);
            }

            result.AllInterfaces.Add(connection.AllInterfaces(linkedToken).ToMKInterfaces());
            // The entry with Id "*0" is dropped before counting.
            users = users.Where(item => !item.Id.Equals("*0")).ToList();
            // Entries whose Server equals "all" in any letter case are excluded; a null Server
            // compares as unequal and is counted. Example: after the Id filter, Servers "all",
            // "ALL" and "hotspot1" give a count of 1.
            int count = users.Count(item => string.Compare(item.Server, "all", StringComparison.InvariantCultureIgnoreCase) != 0);
            result.ActiveUserCount = count;
            result.OSVersion = systemResource.Version;
            result.Update();
            connection?.Close();
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            result.Success = false;
            if (socketException.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
            {
                // A refused connection is logged with the router name and the exception. Other
                // socket codes are not logged but still set HasSocketException.
                _logger.LogError(exception: socketException, "Failed connecting to router " + connectionConfig.Name + ". " + socketException.Message);
                result.ErrorMessage = "API most likely not enabled on Router. " + socketException.Message;
                result.ApiNotEnabledError = true;
            }

            result.HasSocketException = true;
        }
        catch (OperationCanceledException operationCanceledException)
        {
            _logger.LogError(operationCanceledException, "The operation on router " + connectionConfig.Name + " was cancelled by the user or timed out.");
            result.Success = false;
            result.ErrorMessage = "The operation was cancelled by the user or timed out.";
            result.ApiNotEnabledError = false;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Failed connecting to router " + connectionConfig.Name + ". " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }


    /// <summary>
    /// Fallback loop for services info. A failed result is returned as produced by its attempt,
    /// with no EndTime re-stamp here.
    /// </summary>
    public RouterServicesInfo GetRouterServicesInfo(CancellationToken cancellationToken = default)
    {
        DateTime now = DateTime.UtcNow.SetKindUtc();
        RouterServicesInfo result = new RouterServicesInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, Port = _connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        IList<MikrotikConnectionConfig> configItems = BuildConnectionConfigs(_connectionConfig);
        int itemCounter = 0;
        foreach (MikrotikConnectionConfig item in configItems)
        {
            RouterServicesInfo attempt = DoGetRouterServicesInfo(item, cancellationToken);

            if (attempt is { Success: true, HasSocketException: false })
            {
                attempt.StartTime = now;
                if (attempt.Port != _connectionConfig.Port)
                {
                    attempt.BackupPortUsed = true;
                }
                return attempt;
            }

            if (itemCounter == 0)
            {
                result = attempt;
            }

            itemCounter++;
        }

        return result;
    }

    /// <summary>
    /// Fetches the routerboard details and the IP service list on a connection without
    /// service-logger handlers. There is no progress reporting on any path.
    /// </summary>
    private RouterServicesInfo DoGetRouterServicesInfo(MikrotikConnectionConfig connectionConfig, CancellationToken cancellationToken = default)
    {
        RouterServicesInfo result = new RouterServicesInfo { Name = connectionConfig.Name, Host = connectionConfig.Host, Port = connectionConfig.Port, StartTime = DateTime.UtcNow };

        TimeSpan timeOut = TimeSpan.FromSeconds(_timeOutSeconds);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        linkedCts.CancelAfter(timeOut);
        CancellationToken linkedToken = linkedCts.Token;

        try
        {
            PingResult pingResult = ExecutePing(connectionConfig.Host);
            result.UpdateFrom(pingResult);

            // When the host does not answer the ping, the result is returned straight away, before
            // the EndTime stamp at the end of the method.
            if (!result.Online)
            {
                return result;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.Open(connectionConfig.Host, connectionConfig.Port, connectionConfig.UserName, connectionConfig.Password);

            result.Routerboard = connection.Routerboard(linkedToken).ToMKSystemRouterBoard();
            result.Services.Add(connection.GetServices(linkedToken));

            connection.Close();
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            result.Success = false;
            // Only ConnectionRefused writes the API-not-enabled message; every socket error sets
            // HasSocketException for the fallback loop.
            if (socketException.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
            {
                _logger.LogError(exception: socketException, "Failed connecting. " + socketException.Message);
                result.ErrorMessage = "API most likely not enabled on Router. " + socketException.Message;
                result.ApiNotEnabledError = true;
            }

            result.HasSocketException = true;
        }
        catch (OperationCanceledException operationCanceledException)
        {
            _logger.LogError(exception: operationCanceledException, "The operation was cancelled by the user or timed out.");
            result.Success = false;
            result.ErrorMessage = "The operation was cancelled by the user or timed out.";
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, "Failed connecting. " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }
        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Unlike the other fallback loops, success is judged by Success alone, BackupPortUsed is never
    /// set, and the failed result is returned without an EndTime re-stamp.
    /// </summary>
    public VirtualRouterInfo GetVirtualRouterInfo(CancellationToken cancellationToken = default)
    {
        DateTime now = DateTime.UtcNow.SetKindUtc();

        VirtualRouterInfo failedResult = new VirtualRouterInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, Port = _connectionConfig.Port, StartTime = DateTime.UtcNow.SetKindUtc() };

        IList<MikrotikConnectionConfig> configItems = BuildConnectionConfigs(_connectionConfig);
        int itemCounter = 0;
        foreach (MikrotikConnectionConfig item in configItems)
        {
            VirtualRouterInfo attempt = DoGetVirtualRouterInfo(item, cancellationToken);

            if (attempt is { Success: true })
            {
                attempt.StartTime = now;
                return attempt;
            }

            if (itemCounter == 0)
            {
                failedResult = attempt;
            }

            itemCounter++;
        }
        return failedResult;
    }

    /// <summary>
    /// Virtual-router attempt with a 15-second budget. It skips the ping and connects directly. It
    /// sets Success to true explicitly after Update, so this is the flag the loop in
    /// GetVirtualRouterInfo checks.
    /// </summary>
    private VirtualRouterInfo DoGetVirtualRouterInfo(MikrotikConnectionConfig connectionConfig, CancellationToken cancellationToken)
    {
        VirtualRouterInfo result = new VirtualRouterInfo { Name = connectionConfig.Name, Host = connectionConfig.Host, Port = connectionConfig.Port, StartTime = DateTime.UtcNow };

        TimeSpan timeOut = TimeSpan.FromSeconds(15);
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        linkedCts.CancelAfter(timeOut);
        CancellationToken linkedToken = linkedCts.Token;

        try
        {
            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(connectionConfig.Host, connectionConfig.Port, connectionConfig.UserName, connectionConfig.Password);
            OnProgressChanged(20, "Connection Opened.");

            result.Services.Add(connection.GetServices(linkedToken));
            result.Identity = connection.Identity(linkedToken);
            result.Routerboard = connection.Routerboard(linkedToken).ToMKSystemRouterBoard();

            OnProgressChanged(30, "Retrieving info..1..");
            result.SystemResource = connection.SystemResource(linkedToken).ToMKSystemResource();

            OnProgressChanged(50, "Retrieving info..2..");
            result.AllInterfaces.Add(connection.AllInterfaces(linkedToken).ToMKInterfaces());

            OnProgressChanged(60, "Retrieving info..3..");
            // Connections and Secrets are called without the linked token, so the 15-second timer
            // does not reach these two queries.
            result.Connections.Add(connection.Connections().ToMKActiveConnections());

            OnProgressChanged(90, "Retrieving info..5..");
            result.Secrets.Add(connection.Secrets().ToMKPppSecrets());

            OnProgressChanged(90, "Retrieving info..6..");
            result.Update();
            // Success is set only after every query and Update have returned.
            result.Success = true;
            connection?.Close();
            OnProgressChanged(100, "RouterInfo retrieved.");
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            // Only a refused connection records a failure and a message here; other socket error
            // codes are caught and pass through without changes to the result.
            if (socketException.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
            {
                _logger.LogError(exception: socketException, "Failed connecting. " + socketException.Message);
                result.Success = false;
                result.ErrorMessage = "API most likely not enabled on Router. " + socketException.Message;
            }
        }
        catch (OperationCanceledException operationCanceledException)
        {
            _logger.LogError(exception: operationCanceledException, "The operation was cancelled by the user or timed out.");
            result.Success = false;
            result.ErrorMessage = "The operation was cancelled by the user or timed out.";
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, "Failed connecting. " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Single attempt on the primary port with no timeout token: it reads identity, active
    /// connections and secrets. Any exception becomes Success false with the message.
    /// </summary>
    public MainRouterConnectionInfo GetMainRouterConnectionInfo()
    {
        MainRouterConnectionInfo result = new MainRouterConnectionInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, StartTime = DateTime.UtcNow };

        try
        {
            PingResult pingResult = ExecutePing(_connectionConfig.Host);
            result.UpdateFrom(pingResult);
            if (!result.Online)
            {
                return result;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            // No fallback ports here; a failure on the primary port is final.
            connection.Open(_connectionConfig.Host, _connectionConfig.Port, _connectionConfig.UserName, _connectionConfig.Password);

            result.Identity = connection.Identity();
            result.ActiveConnections.Add(connection.Connections().ToMKActiveConnections());
            result.Secrets.Add(connection.Secrets().ToMKPppSecrets());
            connection.Close();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Failed connecting. " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        result.EndTime = DateTime.UtcNow.SetKindUtc();
        return result;
    }

    /// <summary>
    /// Checks reachability by opening the API and reading the identity. With executePing false, the
    /// ping is skipped and Online is set only when the API exchange succeeds. Example: the ping
    /// answers but the API refuses, giving Online true from the ping, Success false and the
    /// exception message.
    /// </summary>
    public MainRouterConnectionTestResult TestMainRouterConnection(bool executePing = true)
    {
        MainRouterConnectionTestResult result = new MainRouterConnectionTestResult { Name = _connectionConfig.Name, Host = _connectionConfig.Host };

        try
        {
            if (executePing)
            {
                PingResult pingResult = ExecutePing(_connectionConfig.Host);
                result.UpdateFrom(pingResult);
                if (!result.Online)
                {
                    return result;
                }
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(_connectionConfig.Host, _connectionConfig.Port, _connectionConfig.UserName, _connectionConfig.Password);

            result.Identity = connection.Identity();
            connection.Close();
            // Set explicitly because when executePing is false nothing else would set Online.
            result.Online = true;
            result.Success = true;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Failed connecting. " + exception.Message);
            result.Success = false;
            result.ErrorMessage = exception.Message;
        }

        return result;
    }

    /// <summary>
    /// The work runs synchronously on the caller's thread. Task.Delay(0) returns an already
    /// completed task, so the await does not yield and the returned task is complete on return.
    /// </summary>
    public async Task<MainRouterConnectionTestResult> TestMainRouterConnectionAsync(bool executePing = true)
    {
        MainRouterConnectionTestResult result = TestMainRouterConnection(executePing);
        await Task.Delay(0);

        return result;
    }

    /// <summary>
    /// Returns the rows collected from every logged connection opened through this instance so far.
    /// </summary>
    public IList<ServiceLogLine> GetServiceLogs()
    {
        return _serviceLogger.Lines;
    }

    /// <summary>
    /// Renames the first wireless interface whose SSID is not hidden, using only the SSID from the
    /// settings. Returns false when the host is offline, no such interface exists, or any step
    /// throws.
    /// </summary>
    public bool UpdateWirelessNetworkSettings(WirelessNetworkUpdateSettings updateSettings)
    {
        MainRouterConnectionInfo connectionInfo = new MainRouterConnectionInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, StartTime = DateTime.UtcNow };

        try
        {
            PingResult pingResult = ExecutePing(_connectionConfig.Host);
            connectionInfo.UpdateFrom(pingResult);
            if (!connectionInfo.Online)
            {
                return false;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(_connectionConfig.Host, _connectionConfig.Port, _connectionConfig.UserName, _connectionConfig.Password);

            IEnumerable<InterfaceWireless> wirelessInterfaces = connection.LoadAll<InterfaceWireless>();
            // Only the first visible interface in the order LoadAll returns is changed, even when
            // several are visible.
            InterfaceWireless selectedNetwork = wirelessInterfaces.FirstOrDefault(item => !item.HideSsid);

            if (selectedNetwork != null)
            {
                selectedNetwork.Ssid = updateSettings.SSID;
                // Save writes the modified object back to the router through the same connection.
                connection.Save(selectedNetwork);
                return true;
            }

            return false;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Failed in UpdateWirelessNetworkSettings. " + exception.Message);
            return false;
        }
    }

    /// <summary>
    /// Changes the keys of the security profile used by the first interface with a hidden SSID, the
    /// opposite selection from UpdateWirelessNetworkSettings. Both the WPA and WPA2 keys are
    /// overwritten from the settings.
    /// </summary>
    public bool UpdateWPAKeySettings(WPAKeysUpdateSettings updateSettings)
    {
        MainRouterConnectionInfo connectionInfo = new MainRouterConnectionInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, StartTime = DateTime.UtcNow };

        try
        {
            PingResult pingResult = ExecutePing(_connectionConfig.Host);
            connectionInfo.UpdateFrom(pingResult);
            if (!connectionInfo.Online)
            {
                return false;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(_connectionConfig.Host, _connectionConfig.Port, _connectionConfig.UserName, _connectionConfig.Password);

            IEnumerable<InterfaceWireless> wirelessInterfaces = connection.LoadAll<InterfaceWireless>();
            InterfaceWireless selectedNetwork = wirelessInterfaces.FirstOrDefault(item => item.HideSsid);

            if (selectedNetwork != null)
            {
                IEnumerable<WirelessSecurityProfile> securityProfiles = connection.LoadAll<WirelessSecurityProfile>();
                // The profile is matched by name against the interface's SecurityProfile value; no
                // match returns false without saving anything.
                WirelessSecurityProfile securityProfile = securityProfiles.FirstOrDefault(item => item.Name == selectedNetwork.SecurityProfile);

                if (securityProfile != null)
                {
                    securityProfile.WpaPreSharedKey = updateSettings.WPAKey;
                    securityProfile.Wpa2PreSharedKey = updateSettings.WPA2Key;
                    connection.Save(securityProfile);
                    return true;
                }
            }

            return false;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Failed in UpdateWirelessNetworkSettings. " + exception.Message);
            return false;
        }
    }

    /// <summary>
    /// Applies one rate limit to every hotspot user profile. Returns false when none exist or when
    /// anything throws. If a Save fails partway through, the profiles saved before it keep the new
    /// limit.
    /// </summary>
    public bool UpdateBandwidthSettings(BandwidthUpdateSettings updateSettings)
    {
        MainRouterConnectionInfo connectionInfo = new MainRouterConnectionInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, StartTime = DateTime.UtcNow };

        try
        {
            PingResult pingResult = ExecutePing(_connectionConfig.Host);
            connectionInfo.UpdateFrom(pingResult);
            if (!connectionInfo.Online)
            {
                return false;
            }

            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(_connectionConfig.Host, _connectionConfig.Port, _connectionConfig.UserName, _connectionConfig.Password);

            IEnumerable<HotspotUserProfile> hotspotProfiles = connection.LoadAll<HotspotUserProfile>();
            // An empty profile list counts as a failure rather than a no-op success.
            if (!hotspotProfiles.Any())
            {
                return false;
            }

            foreach (HotspotUserProfile profile in hotspotProfiles)
            {
                profile.RateLimit = updateSettings.RateLimit;
                connection.Save(profile);
            }
            return true;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Failed in UpdateBandwidthSettings. " + exception.Message);
            return false;
        }
    }

    /// <summary>
    /// Success stays at its initial value unless the set command completes; on failure only
    /// ErrorMessage is filled in.
    /// </summary>
    public MKServiceEnableResponse EnableService(string serviceName)
    {
        MKServiceEnableResponse response = new MKServiceEnableResponse();
        DoUpdateServiceStatus(serviceName, true, response);
        return response;
    }

    /// <summary>
    /// Looks the service up by name, then sets its disabled flag by id over a connection from
    /// GetConnection. A missing or duplicated name makes Single throw, and the exception is
    /// recorded in the response.
    /// </summary>
    private void DoUpdateServiceStatus(string serviceName, bool enable, MKServiceEnableResponse response)
    {
        try
        {
            using ITikConnection connection = GetConnection();

            ITikCommand getServiceCommand = connection.CreateCommandAndParameters("/ip/service/print",
                "name", serviceName);
            // Single requires exactly one matching service row; zero or several throw and skip the
            // update.
            string id = getServiceCommand.ExecuteList().Single().GetId();

            // The router field is "disabled", so the meaning is inverted. Example: enable true
            // sends disabled=no, and enable false sends disabled=yes.
            string targetStatus = "yes";
            if (enable)
            {
                targetStatus = "no";
            }

            ITikCommand command = connection.CreateCommandAndParameters("/ip/service/set",
                "disabled", targetStatus, ".id", id);
            command.ExecuteNonQuery();
            response.Success = true;

            connection.Close();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, $"Failed to enable {serviceName} service. " + exception.Message);
            response.ErrorMessage = exception.Message;
        }
    }

    /// <summary>
    /// Rewrites port, disabled, tls-version and certificate of the named service in one set
    /// command. Errors are only logged: nothing is returned or rethrown, so callers cannot tell
    /// success from failure.
    /// </summary>
    public void UpdateService(MKService service)
    {
        try
        {
            using ITikConnection connection = GetConnection();

            ITikCommand getServiceCommand = connection.CreateCommandAndParameters("/ip/service/print",
                "name", service.Name);
            ITikReSentence theService = getServiceCommand.ExecuteList().Single();

            // Disabled is sent as lowercase text. Example: true becomes "True" through ToString
            // and then "true". All four fields are always sent, together with the looked-up id.
            ITikCommand command = connection.CreateCommand("/ip/service/set", connection.CreateParameter("port", service.Port.ToString()), connection.CreateParameter("disabled", service.Disabled.ToString().ToLower()), connection.CreateParameter("tls-version", service.TlsVersion)
                , connection.CreateParameter("certificate", service.Certificate)
                , connection.CreateParameter(".id", theService.GetId()));
            command.ExecuteNonQuery();

            connection.Close();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, $"Failed to modify {service.Name} service. " + exception.Message);
        }
    }

    /// <summary>
    /// Produces the primary config first, then one clone per backup port that differs from the
    /// primary and has not appeared before. Example: Port 8728 with BackupPorts [8729, 8728, 8730,
    /// 8729] gives three configs: 8728, 8729 and 8730. The result is never empty.
    /// </summary>
    private IList<MikrotikConnectionConfig> BuildConnectionConfigs(MikrotikConnectionConfig connectionConfig)
    {
        List<MikrotikConnectionConfig> configs = new List<MikrotikConnectionConfig> { connectionConfig };
        IEnumerable<int> backupPortWithoutDefaultPort = connectionConfig.BackupPorts.Where(item => item != connectionConfig.Port).Distinct();

        foreach (int item in backupPortWithoutDefaultPort)
        {
            // Each clone gets the backup port as its own Port and carries no backup ports of its
            // own.
            MikrotikConnectionConfig backupConfig = connectionConfig.Clone();
            backupConfig.BackupPorts.Clear();
            backupConfig.Port = item;
            configs.Add(backupConfig);
        }
        return configs;
    }

    /// <summary>
    /// Sends one ICMP echo with the default Ping.Send settings. Online, Success and RoundtripTime
    /// are set only for an IPStatus of Success. The status text is recorded for any reply.
    /// Exceptions do not escape and mark the host offline with a message, with a prefix for
    /// PingException.
    /// </summary>
    private PingResult ExecutePing(string ipAddress)
    {
        PingResult result = new PingResult { Host = ipAddress };
        try
        {
            using Ping ping = new Ping();
            PingReply pingReply = ping.Send(ipAddress);
            if (pingReply.Status == IPStatus.Success)
            {
                result.Online = true;
                result.Success = true;
                result.RoundtripTime = pingReply.RoundtripTime;
            }
            // Recorded for every reply, including timeouts and unreachable statuses, so callers
            // can see why Online stayed unset.
            result.IPStatus = pingReply.Status.ToString();
        }
        catch (PingException pingException)
        {
            result.Success = false;
            result.ErrorMessage = "pingException - " + pingException.Message;
            result.Online = false;
        }
        catch (Exception exception)
        {
            result.Success = false;
            result.ErrorMessage = exception.Message;
            result.Online = false;
        }

        return result;
    }

    /// <summary>
    /// Opens a logged API connection on the primary port with no fallback. The caller owns the
    /// returned connection and must dispose it. If Open throws, the connection is disposed here and
    /// the exception is rethrown.
    /// </summary>
    public ITikConnection GetConnection()
    {
        ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
        connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
        connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
        try
        {
            connection.Open(_connectionConfig.Host, _connectionConfig.Port, _connectionConfig.UserName, _connectionConfig.Password);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, "Failed to get connection. [{message}]" + exception.Message, exception.Message);
            connection.Dispose();
            throw;
        }

        return connection;
    }

    /// <summary>
    /// Copies the router's whole SFTP tree into destinationPath, creating local folders for
    /// directories and files for regular entries. It reports progress per entry and returns true.
    /// Any failure is logged and rethrown, so false is never returned.
    /// </summary>
    public bool DownloadFiles(string destinationPath)
    {
        try
        {
            using SftpClient sftpClient = BuildAndConnectSftpClient();
            IList<SftpFile> files = sftpClient.GetAllFileInfo();
            int currentItem = 1;
            int totalItems = files.Count;
            foreach (SftpFile item in files)
            {
                if (item.IsDirectory)
                {
                    string targetFolder = BuildDownloadDestinationFolder(destinationPath, item.FullName);
                    FileHelper.EnsureDirectoryExists(targetFolder);
                }
                else
                {
                    string targetFile = BuildDownloadDestinationFileName(destinationPath, item.FullName);
                    FileHelper.EnsureDirectoryExistsForFile(targetFile);
                    using Stream targetFileStream = File.Create(targetFile);
                    sftpClient.DownloadFile(item.FullName, targetFileStream);
                }
                // Directories and files count alike toward the progress percentage.
                int percentage = currentItem.ToPercentage(totalItems);
                OnProgressChanged(percentage, $"Downloaded [{item.FullName}]..");
                currentItem++;
            }

            sftpClient.Disconnect();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, "Failed to download file. " + exception.Message);
            throw;
        }
        return true;
    }

    /// <summary>
    /// Uploads a local folder tree to the router over SFTP, optionally erasing the remote side
    /// first. It creates directories before files so every file's parent exists. Progress starts at
    /// 1 and 2 for the erase, then counts each entry. Failures are logged and rethrown.
    /// </summary>
    public bool UploadFiles(string sourceFolder, string destinationRootFolder, bool eraseBeforeUpload = false)
    {
        try
        {
            using SftpClient sftpClient = BuildAndConnectSftpClient();
            if (eraseBeforeUpload)
            {
                OnProgressChanged(1, $"Erasing files before upload..");
                sftpClient.EraseAll();
                OnProgressChanged(2, $"Erased files before upload..");
            }

            IList<SftpFile> files = MTSftpFileHelper.GetLocalFileAndDirectoryInfo(sourceFolder);
            int currentItem = 1;
            int totalItems = files.Count;

            // Sorting by FullName places a parent path before any path that extends it, so parent
            // directories are created before their children.
            List<SftpFile> directories = files.Where(item => item.IsDirectory).OrderBy(item => item.FullName).ToList();
            List<SftpFile> sourcefiles = files.Where(item => item.IsRegularFile).OrderBy(item => item.FullName).ToList();

            // The root is created first because every target path below is built under it.
            if (!string.IsNullOrEmpty(destinationRootFolder))
            {
                sftpClient.EnsureDirectoryExists(destinationRootFolder);
            }

            foreach (SftpFile directory in directories)
            {
                // A remote path from FullName is placed under the root folder; the local source
                // path is used only when opening files.
                string targetDirectory = BuildUploadTargetDirectory(directory.FullName, destinationRootFolder);
                sftpClient.EnsureDirectoryExists(targetDirectory);
                int percentage = currentItem.ToPercentage(totalItems);
                OnProgressChanged(percentage, $"Ensured Directory Exists [{targetDirectory}]..");
                currentItem++;
            }

            foreach (SftpFile file in sourcefiles)
            {
                string targetFileName = BuildUploadTargetFileName(file.FullName, destinationRootFolder);
                // Reads from the local SourceFileName while writing to the remote name computed
                // above.
                using (Stream fileStream = File.OpenRead(file.SourceFileName))
                {
                    sftpClient.UploadFile(fileStream, targetFileName);
                    int percentage = currentItem.ToPercentage(totalItems);
                    OnProgressChanged(percentage, $"Uploaded [{file.FullName}] to [{targetFileName}]..");
                    currentItem++;
                }
            }

            sftpClient.Disconnect();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, "Failed to upload file. " + exception.Message);
            throw;
        }

        return true;
    }

    /// <summary>
    /// Maps a remote-relative directory under the root. Example: root "flash" and source "/scripts"
    /// give "flash/scripts". An empty root returns the source unchanged, and an empty source
    /// returns the root with a trailing slash.
    /// </summary>
    private string BuildUploadTargetDirectory(string sourcePath, string destinationRootFolder)
    {
        if (string.IsNullOrEmpty(destinationRootFolder))
        {
            return sourcePath;
        }

        string targetFolder = EnsureTrailingAltDelimiter(destinationRootFolder);

        if (string.IsNullOrEmpty(sourcePath))
        {
            return targetFolder;
        }

        // Strips one leading slash so joining with the slash-terminated root does not produce a
        // double slash.
        if (sourcePath.StartsWith("/"))
        {
            sourcePath = sourcePath.Substring(1);
        }
        targetFolder += sourcePath;

        return targetFolder;
    }

    /// <summary>
    /// Same joining rule for files. Example: root "flash/" and "/a.rsc" give "flash/a.rsc". An
    /// empty root returns the file name unchanged.
    /// </summary>
    private string BuildUploadTargetFileName(string fileName, string destinationRootFolder)
    {
        if (string.IsNullOrEmpty(destinationRootFolder))
        {
            return fileName;
        }

        string targetFolder = EnsureTrailingAltDelimiter(destinationRootFolder);

        if (fileName.StartsWith("/"))
        {
            fileName = fileName.Substring(1);
        }
        targetFolder += fileName;

        return targetFolder;
    }

    /// <summary>
    /// Appends "/" only when it is missing. Example: "flash" becomes "flash/" and "flash/" stays as
    /// is.
    /// </summary>
    private string EnsureTrailingAltDelimiter(string destinationRootFolder)
    {
        if (!destinationRootFolder.EndsWith("/"))
        {
            destinationRootFolder += "/";
        }

        return destinationRootFolder;
    }

    /// <summary>
    /// Deletes one regular file over SFTP. A null lookup, a directory, or any other entry type
    /// returns Success false with a message. If an exception is thrown, the response keeps Success
    /// and Deleted false and gets no ErrorMessage.
    /// </summary>
    public MKFileDeleteResponse DeleteFile(string fullFileName)
    {
        MKFileDeleteResponse response = new MKFileDeleteResponse { FullName = fullFileName, Success = false, Deleted = false };

        try
        {
            using SftpClient sftpClient = BuildAndConnectSftpClient();

            // The lookup decides the branch below; only a regular file is ever deleted.
            Renci.SshNet.Sftp.ISftpFile file = sftpClient.Get(fullFileName);

            if (file == null)
            {
                response.Success = false;
                response.Deleted = false;
                response.ErrorMessage = "File not found";
            }
            else if (file.IsDirectory)
            {
                response.Success = false;
                response.Deleted = false;
                response.ErrorMessage = "Deleting directories is not supported";
            }
            else if (file.IsRegularFile)
            {
                sftpClient.DeleteFile(fullFileName);
                response.Success = true;
                response.Deleted = true;
            }
            else
            {
                response.Success = false;
                response.Deleted = false;
                response.ErrorMessage = "Unknown error";
            }

            sftpClient.Disconnect();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, "Failed to delete file '" + fullFileName + "'! " + exception.Message);
        }

        return response;
    }

    /// <summary>
    /// Pings, then sends the reboot under a pessimistic 5-second Polly timeout. Both normal
    /// completion and a timeout count as success. An offline host returns Success false, and any
    /// other exception is logged and rethrown.
    /// </summary>
    public MKRouterRebootResponse RebootRouter()
    {
        MKRouterRebootResponse result = new MKRouterRebootResponse { RouterName = _connectionConfig.Name, Host = _connectionConfig.Host, Port = _connectionConfig.Port, Success = false };
        try
        {
            MainRouterConnectionInfo connectionInfo = new MainRouterConnectionInfo { Name = _connectionConfig.Name, Host = _connectionConfig.Host, StartTime = DateTime.UtcNow };
            PingResult pingResult = ExecutePing(_connectionConfig.Host);
            connectionInfo.UpdateFrom(pingResult);
            if (!connectionInfo.Online)
            {
                return result;
            }

            // The pessimistic strategy lets Polly stop waiting after 5 seconds even though
            // DoActualReboot takes no cancellation token. The delegate may keep running in the
            // background after the timeout fires.
            Polly.Timeout.TimeoutPolicy timeoutPolicy = Policy.Timeout(5, Polly.Timeout.TimeoutStrategy.Pessimistic, onTimeout: (context, timespan, task) =>
            {
                _logger.LogInformation($"Operation timed out after {timespan.TotalSeconds} seconds.");
            });

            timeoutPolicy.Execute(
                () => DoActualReboot(_connectionConfig.Host, _connectionConfig.Port, _connectionConfig.UserName, _connectionConfig.Password));
            result.Success = true;
        }
        catch (Polly.Timeout.TimeoutRejectedException timeoutRejectedException)
        {
            _logger.LogInformation("Polly Timeout on Reboot. Per design. Correct behavior. [{message}]", timeoutRejectedException.Message);
            // The timeout branch reports success too, so callers cannot distinguish a confirmed
            // reboot from one cut off after 5 seconds.
            result.Success = true;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, "Failed to reboot. " + exception.Message);
            throw;
        }

        return result;
    }

    /// <summary>
    /// Opens its own logged connection with the passed credentials and sends "/system/reboot" with
    /// no parameters. An IOException is logged and swallowed, so the timeout policy sees a normal
    /// completion; other exceptions propagate to RebootRouter.
    /// </summary>
    private void DoActualReboot(string host, int port, string userName, string password)
    {
        try
        {
            using ITikConnection connection = ConnectionFactory.CreateConnection(TikConnectionType.Api);
            connection.OnReadRow += _serviceLogger.Connection_OnReadRow;
            connection.OnWriteRow += _serviceLogger.Connection_OnWriteRow;
            connection.Open(host, port, userName, password);
            ITikCommand command = connection.CreateCommand("/system/reboot", new ITikCommandParameter[] { });
            command.ExecuteNonQuery();
        }
        catch (IOException exception)
        {
            _logger.LogError(exception: exception, "Failed in actual reboot. " + exception.Message);
        }
    }

    /// <summary>
    /// Turns a remote name into a local path under destinationPath. It swaps '/' for the platform
    /// separator and drops one leading separator. Example: "/flash/a.rsc" becomes "flash", then the
    /// separator, then "a.rsc", appended to the destination.
    /// </summary>
    private string BuildDownloadDestinationFileName(string destinationPath, string fileName)
    {
        destinationPath = FileHelper.EnsureTrailingDelimiter(destinationPath);
        fileName = fileName.Replace('/', Path.DirectorySeparatorChar);
        if (fileName.StartsWith(Path.DirectorySeparatorChar))
        {
            fileName = fileName.Substring(1);
        }

        return destinationPath + fileName;
    }

    /// <summary>
    /// Same conversion for directories, used to create the local folder before any file inside it
    /// is downloaded.
    /// </summary>
    private string BuildDownloadDestinationFolder(string destinationPath, string folder)
    {
        destinationPath = FileHelper.EnsureTrailingDelimiter(destinationPath);
        folder = folder.Replace('/', Path.DirectorySeparatorChar);
        if (folder.StartsWith(Path.DirectorySeparatorChar))
        {
            folder = folder.Substring(1);
        }

        return destinationPath + folder;
    }

    /// <summary>
    /// Creates and connects an SFTP client for the configured host with the API user name and
    /// password. The caller owns the client and disposes it through using. Connect failures are
    /// logged and rethrown.
    /// </summary>
    private SftpClient BuildAndConnectSftpClient()
    {
        SftpClient sftpClient = new SftpClient(_connectionConfig.Host, _connectionConfig.UserName, _connectionConfig.Password);

        try
        {
            sftpClient.Connect();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception: exception, "Failed to connect Sftp Client. " + exception.Message);
            throw;
        }

        return sftpClient;
    }
}
