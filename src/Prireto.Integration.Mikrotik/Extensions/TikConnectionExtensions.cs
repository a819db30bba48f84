/*
 * Wraps a RouterOS API connection in extension methods that read router identity, hardware,
 * interfaces, hotspot and PPP data, logs, files, queues, services and LTE/VPN status, each
 * returning a ready value instead of raw API sentences. Simple reads check the cancellation token
 * once, call the library loader or a command, and on any exception log it and return an empty
 * default. The slower reads run a private DoActual helper inside a fresh six-second pessimistic
 * Polly timeout policy: a timeout is logged as information and yields an empty or placeholder
 * result, while other failures are logged and rethrown. The helpers fill a list or out variable
 * owned by the caller, and the caller copies it into its result only after the policy returns. A
 * second class gives typed getters with defaults for single fields of a response sentence.
 */
using Prireto.Integration.Mikrotik.Domain;
using Polly;
using Serilog;
using tik4net;
using tik4net.Objects;
using tik4net.Objects.Interface.Wireless;
using tik4net.Objects.Ip.Hotspot;
using Log = Serilog.Log;
using TikLog = tik4net.Objects.Log;
using tik4net.Objects.Interface;
using tik4net.Objects.Ppp;
using tik4net.Objects.Queue;
using tik4net.Objects.System;
using Polly.Timeout;
using Prireto.Common.Core.Utils;
using Prireto.Common.Core.Extensions;

namespace Prireto.Integration.Mikrotik.Extensions;

/// <summary>
/// Stateless apart from the shared timeout length; every public method is a synchronous extension
/// on ITikConnection and opens no connection itself, so the caller must pass one that is already
/// logged in.
/// </summary>
internal static class TikConnectionExtensions
{
    /// <summary>
    /// Returns the router identity from the scalar of the identity print command, or an empty
    /// string when the token is already cancelled or the command throws.
    /// </summary>
    public static string Identity(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        string result = String.Empty;
        // The token is checked only here, before the call; cancelling later does not interrupt the
        // command.
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            var cmd = connection.CreateCommand("/system/identity/print");
            result = cmd.ExecuteScalar();
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.Identity()" + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Loads the single routerboard record; on cancellation or failure the caller gets a freshly
    /// constructed, unpopulated object rather than null.
    /// </summary>
    public static SystemRouterboard Routerboard(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        SystemRouterboard result = new SystemRouterboard();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            result = connection.LoadSingle<SystemRouterboard>();
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.Routerboard()" + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Same pattern as the routerboard read: a new empty SystemResource stands in for a failed or
    /// cancelled load, so callers cannot tell failure from an empty record by null checks.
    /// </summary>
    public static SystemResource SystemResource(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        SystemResource result = new SystemResource();

        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            result = connection.LoadSingle<SystemResource>();
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.SystemResource()" + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Copies every wireless interface into a new list; any exception while loading or enumerating
    /// leaves the list with whatever was added so far and is only logged.
    /// </summary>
    public static IList<InterfaceWireless> InterfaceWirelesses(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        List<InterfaceWireless> result = new List<InterfaceWireless>();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            IEnumerable<InterfaceWireless> collection = connection.LoadAll<InterfaceWireless>();
            result.AddRange(collection);
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.InterfaceWirelesses()" + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Reads all wireless security profiles with the same swallow-and-log rule, returning an empty
    /// list when cancelled or when the load fails before yielding rows.
    /// </summary>
    public static IList<WirelessSecurityProfile> WirelessSecurityProfiles(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        List<WirelessSecurityProfile> result = new List<WirelessSecurityProfile>();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            IEnumerable<WirelessSecurityProfile> collection = connection.LoadAll<WirelessSecurityProfile>();
            result.AddRange(collection);
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.WirelessSecurityProfiles()" + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Returns every interface the loader yields, of any type, as a list; errors are logged and
    /// never reach the caller.
    /// </summary>
    public static IList<Interface> AllInterfaces(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        List<Interface> result = new List<Interface>();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            IEnumerable<Interface> collection = connection.LoadAll<Interface>();
            result.AddRange(collection);
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.AllInterfaces()" + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Lists hotspot user records; a failed load gives an empty or partly filled list instead of an
    /// exception.
    /// </summary>
    public static IList<HotspotUser> AllUsers(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        List<HotspotUser> result = new List<HotspotUser>();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            IEnumerable<HotspotUser> collection = connection.LoadAll<HotspotUser>();
            result.AddRange(collection);
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.AllUsers()" + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Takes no token, so it always queries; returns the active PPP sessions, with load errors
    /// logged and swallowed.
    /// </summary>
    public static IList<PppActive> Connections(this ITikConnection connection)
    {
        List<PppActive> result = new List<PppActive>();
        try
        {
            IEnumerable<PppActive> collection = connection.LoadAll<PppActive>();
            result.AddRange(collection);
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.Connections()" + ex.Message);
        }

        return result;
    }

    /// <summary>
    /// Returns the PPP secrets without a cancellation check; like the other simple loaders it never
    /// throws to the caller.
    /// </summary>
    public static IList<PppSecret> Secrets(this ITikConnection connection)
    {
        List<PppSecret> result = new List<PppSecret>();
        try
        {
            IEnumerable<PppSecret> collection = connection.LoadAll<PppSecret>();
            result.AddRange(collection);
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.Secrets()" + ex.Message);
        }

        return result;
    }
    /// <summary>
    /// Reads the router log through the timeout policy; a timeout returns an empty list, while any
    /// other error, already logged by the helper, is logged again here and rethrown.
    /// </summary>
    public static IList<TikLog> Logs(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        List<TikLog> result = new();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            // A new policy is built per call, so no timeout state is shared between reads.
            Policy policy = CreateTimeOutPolicy();
            List<TikLog> logs = new();
            policy.Execute(() =>
            {
                DoActualGetLogs(connection, logs);
            });
            // The copy happens only when Execute returns normally; after a timeout control jumps
            // to the catch and result stays empty.
            result.AddRange(logs);
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            // Timeout is treated as an expected outcome, logged at information level rather than
            // as an error.
            Log.Logger.Information("Polly Timeout on Logs. Per design. Correct behavior. [{message}]", ex.Message);
        }
        catch (Exception ex)
        {
            // Everything except a timeout propagates, unlike the simple loaders above.
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed to reboot " + ex.Message);
            throw;
        }

        return result;
    }

    /// <summary>
    /// Appends each loaded log entry to the caller's list one by one and rethrows failures so the
    /// policy and the public method see them.
    /// </summary>
    private static void DoActualGetLogs(ITikConnection connection, IList<TikLog> logs)
    {
        try
        {
            IEnumerable<TikLog> collection = connection.LoadAll<TikLog>();
            foreach (TikLog log in collection)
            {
                logs.Add(log);
            }
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in DoActualGetLogs " + ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Lists files by name and creation time through the timeout policy; empty on cancellation or
    /// timeout, rethrows other failures.
    /// </summary>
    public static IList<MKFile> Files(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        List<MKFile> result = new();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            Policy policy = CreateTimeOutPolicy();
            List<MKFile> files = new();
            policy.Execute(() =>
            {
                DoActualGetFiles(connection, files);
            });
            result.AddRange(files);
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            Log.Logger.Information("Polly Timeout on Logs. Per design. Correct behavior. [{message}]", ex.Message);
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed  in TikConnection.Files() " + ex.Message);
            throw;
        }

        return result;
    }

    private static void DoActualGetFiles(ITikConnection connection, IList<MKFile> files)
    {
        try
        {
            // Uses a raw print command instead of a typed loader, reading just the two fields
            // needed for each row.
            var cmd = connection.CreateCommand("/file/print");
            var response = cmd.ExecuteList();
            foreach (ITikReSentence row in response)
            {
                string name = row.GetResponseField("name");
                string createTime = row.GetResponseField("creation-time");
                // The creation-time text goes through a nullable converter, so a missing or
                // unparseable time gives a null CreateDate instead of failing the row.
                DateTime? creationTime = TypeConverter.StringToNullableDateTime(createTime);
                files.Add(new MKFile { FileName = name, CreateDate = creationTime });
            }
        }
        catch (Exception ex)
        {

            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.DoActualGetFiles()" + ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Simple queues read under the timeout policy, with the same empty-on-timeout and
    /// rethrow-otherwise contract as the log read.
    /// </summary>
    public static IList<QueueSimple> Queues(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        List<QueueSimple> result = new List<QueueSimple>();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            Policy policy = CreateTimeOutPolicy();
            List<QueueSimple> queues = new();
            policy.Execute(() =>
            {
                DoActualQueues(connection, queues);
            });
            result.AddRange(queues);
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            Log.Logger.Information("Polly Timeout on Queues. Per design. Correct behavior. [{message}]", ex.Message);
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed  in TikConnection.Queues() " + ex.Message);
            throw;
        }

        return result;
    }

    private static void DoActualQueues(ITikConnection connection, IList<QueueSimple> queues)
    {
        try
        {
            IEnumerable<QueueSimple> collection = connection.LoadAll<QueueSimple>();
            foreach (QueueSimple item in collection)
            {
                queues.Add(item);
            }
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.DoActualQueues()" + ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Hotspot user profiles read under the timeout policy; a timeout yields an empty list and
    /// other errors are rethrown after logging.
    /// </summary>
    public static IList<HotspotUserProfile> HotspotUserProfiles(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        List<HotspotUserProfile> result = new List<HotspotUserProfile>();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            Policy policy = CreateTimeOutPolicy();
            List<HotspotUserProfile> hotspotUserProfiles = new();
            policy.Execute(() =>
            {
                DoActualHotspotUserProfiles(connection, hotspotUserProfiles);
            });
            result.AddRange(hotspotUserProfiles);
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            Log.Logger.Information("Polly Timeout on HotspotUserProfiles. Per design. Correct behavior.[{message}]", ex.Message);
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed  in TikConnection.Queues() " + ex.Message);
            throw;
        }

        return result;
    }

    private static void DoActualHotspotUserProfiles(ITikConnection connection, IList<HotspotUserProfile> hotspotUserProfiles)
    {
        try
        {
            IEnumerable<HotspotUserProfile> collection = connection.LoadAll<HotspotUserProfile>();
            foreach (HotspotUserProfile hotspotUserProfile in collection)
            {
                hotspotUserProfiles.Add(hotspotUserProfile);
            }
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.DoActualHotspotUserProfiles()" + ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Builds an LTE status object from the first LTE interface; because the helper swallows its
    /// own errors, only a timeout reaches the catch blocks here, and either way the caller gets an
    /// object, empty or partly filled.
    /// </summary>
    public static RouterLTEInfo GetLTEInfo(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        RouterLTEInfo lteInfo = new();
        if (cancellationToken.IsCancellationRequested)
            return lteInfo;

        try
        {
            Policy policy = CreateTimeOutPolicy();
            policy.Execute(() =>
            {
                // The helper's out value is copied to the outer variable inside the delegate,
                // since an out parameter cannot be captured by the lambda directly.
                DoActualGetLTEInfo(connection, out RouterLTEInfo info);
                lteInfo = info;
            });
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            Log.Logger.Information("Polly Timeout on Logs. Per design. Correct behavior.[{message}]", ex.Message);
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed  in MikrotikServices.GetLTEInfo() " + ex.Message);
            throw;
        }
        return lteInfo;  // out of policy
    }

    /// <summary>
    /// Two calls in order: print the LTE interfaces to get the id of the first one, then ask for
    /// that interface's info and copy the known fields into lteInfo.
    /// </summary>
    private static void DoActualGetLTEInfo(ITikConnection connection, out RouterLTEInfo lteInfo)
    {
        lteInfo = new();
        try
        {
            var cmd = connection.CreateCommand("/interface/lte/print");
            // First() throws on an empty list, so a router with no LTE interface lands in the
            // catch and returns the empty object set above.
            string? id = cmd.ExecuteList().First().GetId();

            // The info query is keyed by the id from the print, which is why the print must run
            // first.
            var cmd2 = connection.CreateCommandAndParameters("/interface/lte/info", ".id", id);
            var response = cmd2.ExecuteListWithDuration(1).First();
            if (response.Words.ContainsKey("session-uptime"))
                lteInfo.Uptime = response.GetResponseField("session-uptime");

            if (response.Words.ContainsKey("signal-strength"))
                lteInfo.SignalStrength = response.GetResponseField("signal-strength");

            if (response.Words.ContainsKey("rssi"))
                lteInfo.RSSI = response.GetResponseField("rssi");

            if (response.Words.ContainsKey("uicc"))
                lteInfo.UICC = response.GetResponseField("uicc");

            if (response.Words.ContainsKey("access-technology"))
                lteInfo.NetworkType = response.GetResponseField("access-technology");

            // Unit is appended only to a value actually received, so a blank RSSI stays blank; for
            // example "-71" becomes "-71 dBm".
            if (!StringHelper.IsNullOrWhiteSpace(lteInfo.RSSI))
                lteInfo.RSSI += " dBm";

            // Access technology text is reduced to a generation by substring match in this order;
            // a value such as "LTE" becomes "4G", and text matching none of the four keeps its raw
            // value.
            if (lteInfo.NetworkType.Contains("LTE"))
                lteInfo.NetworkType = "4G";
            else if (lteInfo.NetworkType.Contains("WCDMA"))
                lteInfo.NetworkType = "3G";
            else if (lteInfo.NetworkType.Contains("HSUPA"))
                lteInfo.NetworkType = "3G";
            else if (lteInfo.NetworkType.Contains("GSM EGPRS"))
                lteInfo.NetworkType = "2G";
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in MikrotikServices.DoActualGetLTEInfo() " + ex.Message);
        }
    }

    /// <summary>
    /// Returns only the LTE session uptime; "Err" marks a timeout or a failure inside the helper,
    /// and an empty string means the field was absent or the call was cancelled.
    /// </summary>
    public static string GetLTEUpTime(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        string lteUpTime = string.Empty;
        if (cancellationToken.IsCancellationRequested)
            return string.Empty;

        try
        {
            Policy policy = CreateTimeOutPolicy();
            policy.Execute(() =>
            {
                DoActualGetLTEUpTime(connection, out lteUpTime);
            });
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            Log.Logger.Information("Polly Timeout on Logs. Per design. Correct behavior.[{message}]", ex.Message);
            // Timeout gives "Err" here, matching what the helper writes on its own failures.
            lteUpTime = "Err";
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed  in MikrotikServices.GetLTEUpTime() " + ex.Message);
            throw;
        }
        return lteUpTime;  // out of policy
    }

    /// <summary>
    /// Same print-then-info sequence as the full LTE read, keeping just session-uptime.
    /// </summary>
    private static void DoActualGetLTEUpTime(ITikConnection connection, out string lteUpTime)
    {
        lteUpTime = string.Empty;
        try
        {
            var cmd = connection.CreateCommand("/interface/lte/print");
            string? id = cmd.ExecuteList().First().GetId();

            var cmd2 = connection.CreateCommandAndParameters("/interface/lte/info", ".id", id);
            var response = cmd2.ExecuteListWithDuration(1).First();
            if (response.Words.ContainsKey("session-uptime"))
                lteUpTime = response.GetResponseField("session-uptime");
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in MikrotikServices.DoActualGetLTEUpTime() " + ex.Message);
            // Any failure, including no LTE interface, is reported as the text "Err" instead of an
            // exception.
            lteUpTime = "Err";
        }
    }

    /// <summary>
    /// Returns signal strength in dBm from an AT command on modem 0; failures and timeouts both
    /// give an empty string.
    /// </summary>
    public static string GetSignalStrength(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        string signalStrength = string.Empty;
        if (cancellationToken.IsCancellationRequested)
            return string.Empty;

        try
        {
            Policy policy = CreateTimeOutPolicy();
            policy.Execute(() =>
            {
                DoActualGetSignalStrength(connection, out signalStrength);
            });
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            Log.Logger.Information("Polly Timeout on Logs. Per design. Correct behavior. [{message}]", ex.Message);
            signalStrength = "";
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed  in TikConnection.GetSignalStrength() " + ex.Message);
            throw;
        }
        return signalStrength;  // out of policy
    }

    /// <summary>
    /// Sends an AT query through the LTE at-chat command and converts the first reported number
    /// into a dBm string.
    /// </summary>
    private static void DoActualGetSignalStrength(ITikConnection connection, out string signalStrength)
    {
        signalStrength = string.Empty;
        try
        {
            // Addresses the modem by number 0, so only the first LTE modem is queried.
            var cmd = connection.CreateCommandAndParameters("/interface/lte/at-chat", "number", "0", "input", "AT+CSQ");
            string? strRet = cmd.ExecuteScalar();
            // Removes the reply prefix and keeps the text before the first comma; for example
            // "+CSQ: 20,99" gives "20".
            string val = strRet.Replace("+CSQ: ", "").Split(',')[0];
            // Traced example: a value of 20 gives 2 * (20 - 1) - 111 = -73, reported as "-73 dBm".
            int ss = 2 * (int.Parse(val) - 1) - 111;
            // A reply that does not parse as an integer throws and is caught below, leaving the
            // result empty.
            if (int.Parse(val) != 99) // 99: no signal known or detectable
                signalStrength = ss.ToString() + " dBm";
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in MikrotikServices.DoActualGetSignalStrength() " + ex.Message);
            signalStrength = "";
        }
    }

    /// <summary>
    /// Returns the uicc field of the first LTE interface; "Err" on timeout or helper failure, empty
    /// when cancelled or the field is missing.
    /// </summary>
    public static string GetUICC(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        string uicc = string.Empty;
        if (cancellationToken.IsCancellationRequested)
            return string.Empty;

        try
        {
            Policy policy = CreateTimeOutPolicy();
            policy.Execute(() =>
            {
                DoActualGetUICC(connection, out uicc);
            });
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            Log.Logger.Information("Polly Timeout on Logs. Per design. Correct behavior. [{message}]", ex.Message);
            uicc = "Err";
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed  in MikrotikServices.GetUICC() " + ex.Message);
            throw;
        }
        return uicc;  // out of policy
    }

    /// <summary>
    /// Repeats the print-then-info sequence and copies only uicc, writing "Err" if any step throws.
    /// </summary>
    private static void DoActualGetUICC(ITikConnection connection, out string uicc)
    {
        uicc = string.Empty;
        try
        {
            var cmd = connection.CreateCommand("/interface/lte/print");
            string? id = cmd.ExecuteList().First().GetId();

            var cmd2 = connection.CreateCommandAndParameters("/interface/lte/info", ".id", id);
            var response = cmd2.ExecuteListWithDuration(1).First();
            if (response.Words.ContainsKey("uicc"))
                uicc = response.GetResponseField("uicc");
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in MikrotikServices.DoActualGetUICC() " + ex.Message);
            uicc = "Err";
        }
    }

    /// <summary>
    /// Returns the uptime of the first L2TP client interface, or "Err" on timeout or failure.
    /// </summary>
    public static string GetVPNUpTime(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        string vpnTime = string.Empty;
        if (cancellationToken.IsCancellationRequested)
            return string.Empty;

        try
        {
            Policy policy = CreateTimeOutPolicy();
            policy.Execute(() =>
            {
                DoActualGetVPNUpTime(connection, out vpnTime);
            });
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            Log.Logger.Information("Polly Timeout on Logs. Per design. Correct behavior.[{message}]", ex.Message);
            vpnTime = "Err";
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed  in MikrotikServices.GetVPNUpTime() " + ex.Message);
            throw;
        }
        return vpnTime;  // out of policy
    }

    /// <summary>
    /// Prints the L2TP client interfaces, then monitors the first one by id and reads its uptime.
    /// </summary>
    private static void DoActualGetVPNUpTime(ITikConnection connection, out string vpnUpTime)
    {
        vpnUpTime = string.Empty;
        try
        {
            var cmd = connection.CreateCommand("/interface/l2tp-client/print");
            // An empty L2TP client list makes First() throw, which ends in "Err" below.
            string? id = cmd.ExecuteList().First().GetId();
            var cmd2 = connection.CreateCommandAndParameters("/interface/l2tp-client/monitor", ".id", id);
            var response = cmd2.ExecuteListWithDuration(1).First();
            // Unlike the LTE readers, the field is read without a presence check, so a missing
            // uptime is handled by the catch and becomes "Err".
            vpnUpTime = response.GetResponseField("uptime");
        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in MikrotikServices.DoActualGetVPNUpTime() " + ex.Message);
            vpnUpTime = "Err";
        }
    }

    /// <summary>
    /// Returns "4G" or "3G" from an AT query on modem 0, or an empty string for unmatched values,
    /// failures and timeouts.
    /// </summary>
    public static string GetNetworkType(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        string networkType = string.Empty;
        if (cancellationToken.IsCancellationRequested)
            return string.Empty;

        try
        {
            Policy policy = CreateTimeOutPolicy();
            policy.Execute(() =>
            {
                DoActualGetNetworkType(connection, out networkType);
            });
        }
        catch (Polly.Timeout.TimeoutRejectedException ex)
        {
            Log.Logger.Information("Polly Timeout on Logs. Per design. Correct behavior. [{message}]", ex.Message);
            networkType = "";
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed  in TikConnection.GetNetworkType() " + ex.Message);
            throw;
        }
        return networkType;  // out of policy
    }

    /// <summary>
    /// Derives the network generation from the modem's AT reply rather than the interface info used
    /// by GetLTEInfo.
    /// </summary>
    private static void DoActualGetNetworkType(ITikConnection connection, out string networkType)
    {
        networkType = string.Empty;
        try
        {
            // Sends the query to modem number 0 through at-chat.
            var cmd = connection.CreateCommandAndParameters("/interface/lte/at-chat", "number", "0", "input", "AT^MONSC");
            string? strRet = cmd.ExecuteScalar();
            // Strips the reply prefix and keeps the first comma-separated field, which is then
            // matched by substring.
            string val = strRet.Replace("^MONSC: ", "").Split(',')[0];
            if (val.Contains("LTE"))
                networkType = "4G";
            else if (val.Contains("WCDMA"))
                networkType = "3G";
            else if (val.Contains("HSUPA"))
                networkType = "3G";

        }
        catch (Exception ex)
        {
            ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in MikrotikServices.DoActualGetNetworkType() " + ex.Message);
            networkType = "";
        }
    }

    /// <summary>
    /// Lists IP services with name, port, flags, TLS version and certificate; it has no timeout
    /// policy and rethrows every failure, including cancellation.
    /// </summary>
    public static IList<MKService> GetServices(this ITikConnection connection, CancellationToken cancellationToken = default)
    {
        List<MKService> result = new();
        if (cancellationToken.IsCancellationRequested)
            return result;

        try
        {
            var cmd = connection.CreateCommandAndParameters("/ip/service/print");
            var serviceSentences = cmd.ExecuteList();
            foreach (var serviceSentence in serviceSentences)
            {
                string name = serviceSentence.GetString("name");
                // Port falls back to 0 when absent or not an integer.
                int port = serviceSentence.GetInteger("port", 0);
                // Both flags default to true when the field is missing, so an unreported service
                // counts as invalid and disabled.
                bool invalid = serviceSentence.GetBoolean("invalid", true);
                bool disabled = serviceSentence.GetBoolean("disabled", true);
                string tlsVersion = serviceSentence.GetString("tls-version");
                string certificate = serviceSentence.GetString("certificate");
                result.Add(new MKService { Name = name, Port = port, Invalid = invalid, Disabled = disabled, TlsVersion = tlsVersion, Certificate = certificate });
            }
            // Cancellation is checked only after all rows are read; if requested during the loop,
            // the built list is discarded and OperationCanceledException is thrown.
            cancellationToken.ThrowIfCancellationRequested();
        }
        catch (OperationCanceledException)
        {
            // Cancellation is logged as a warning, not an error, before rethrowing.
            Log.Logger.Warning("The operation was cancelled by the user or timed out.");
            throw;
        }
        catch (Exception ex)
        {
            Serilog.ILogger logger = Log.Logger;
            logger.Error(ex, "Failed in TikConnection.GetServices() " + ex.Message);
            throw;
        }
        return result;
    }

    /// <summary>
    /// Creates a six-second pessimistic timeout policy; the pessimistic strategy stops waiting on
    /// the delegate without its cooperation, and the caller then receives TimeoutRejectedException.
    /// </summary>
    private static Policy CreateTimeOutPolicy()
    { 
        // onTimeout only logs the elapsed time; the exception is handled by the calling method.
        return Policy.Timeout(_timeOutSeconds, timeoutStrategy: TimeoutStrategy.Pessimistic, onTimeout: (context, timespan, task) =>
        {
            Serilog.Log.Logger.Information($"Operation timed out after {timespan.TotalSeconds} seconds.");
        });
    }

    /// <summary>
    /// Shared by every timed read; changing it alters the limit for all of them.
    /// </summary>
    static readonly int _timeOutSeconds = 6;
}

/// <summary>
/// Typed accessors for one field of an API reply sentence, each falling back to a default when the
/// field is missing.
/// </summary>
public static class TikReSentenceExtensions
{
    /// <summary>
    /// Returns the field text, or defaultValue (empty string unless given) when the sentence lacks
    /// the key.
    /// </summary>
    public static string GetString(this ITikReSentence thisItem, string key, string defaultValue = "")
    {
        string value = thisItem.GetResponseFieldOrDefault(key, defaultValue);
        return value;
    }

    /// <summary>
    /// Reads the field with an empty fallback and converts only text that passes the integer check;
    /// for example "8728" gives 8728, while "" or "abc" returns defaultValue.
    /// </summary>
    public static int GetInteger(this ITikReSentence thisItem, string key, int defaultValue = 0)
    {
        string value = thisItem.GetResponseFieldOrDefault(key, "");
        // Checking first keeps malformed text from reaching the conversion.
        if (value.IsIntegerString())
        {
            return value.ToInteger();
        }
        return defaultValue;
    }

    /// <summary>
    /// Missing or empty text returns defaultValue; any other text goes to the ToBoolean conversion.
    /// </summary>
    public static bool GetBoolean(this ITikReSentence thisItem, string key, bool defaultValue = false)
    {
        string value = thisItem.GetResponseFieldOrDefault(key, "");
        // Only empty text falls back to the default, so a non-empty value is always converted,
        // whatever its content.
        if (!String.IsNullOrEmpty(value))
        {
            return value.ToBoolean();
        }
        return defaultValue;
    }
}
