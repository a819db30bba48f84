// Stand-in for the MikroTik routers: one RouterOS API listener per router address and API port.
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using tik4net.Api;

namespace RouterOs;

public sealed class RouterOsServer : IDisposable
{
    private readonly List<TcpListener> _listeners = new List<TcpListener>();

    public IReadOnlyList<SimulatedRouter> Routers { get; }

    private RouterOsServer(IReadOnlyList<SimulatedRouter> routers)
    {
        Routers = routers;
    }

    public static RouterOsServer Start(string dataFile)
    {
        JsonSerializerOptions options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        List<SimulatedRouter> routers = JsonSerializer.Deserialize<List<SimulatedRouter>>(File.ReadAllText(dataFile), options)
            ?? throw new InvalidDataException($"No routers in {dataFile}.");
        RouterOsServer server = new RouterOsServer(routers);
        foreach (SimulatedRouter router in routers)
        {
            router.Prepare();
            foreach (int port in router.ApiPorts)
            {
                TcpListener listener = new TcpListener(IPAddress.Parse(router.Address), port);
                listener.Start();
                server._listeners.Add(listener);
                new Thread(() => server.Accept(listener, router)) { IsBackground = true }.Start();
            }
        }
        return server;
    }

    public void Dispose()
    {
        foreach (TcpListener listener in _listeners)
        {
            listener.Stop();
        }
        foreach (SimulatedRouter router in Routers)
        {
            router.DropConnections();
        }
    }

    private void Accept(TcpListener listener, SimulatedRouter router)
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, router)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException)
        {
            // the listener was stopped
        }
        catch (ObjectDisposedException)
        {
        }
    }

    private static void Serve(TcpClient client, SimulatedRouter router)
    {
        router.AddConnection(client);
        bool loggedIn = false;
        try
        {
            NetworkStream stream = client.GetStream();
            while (ApiWordCodec.ReadSentence(stream) is { Count: > 0 } sentence)
            {
                if (sentence[0] == "/system/reboot" && loggedIn)
                {
                    router.Reboot();
                    return;
                }
                // Replies here carry no .tag word, while RouterOS repeats a sentence's .tag in
                // each of its replies.
                foreach (List<string> reply in router.Answer(sentence, ref loggedIn))
                {
                    ApiWordCodec.WriteSentence(stream, reply);
                }
            }
        }
        catch (Exception exception) when (exception is IOException or ObjectDisposedException or SocketException)
        {
            // the client or a reboot closed the connection
        }
        finally
        {
            router.RemoveConnection(client);
            client.Dispose();
        }
    }
}
