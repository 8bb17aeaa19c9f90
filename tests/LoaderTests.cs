/*
 * Runs ConfigurationsLoader against a one-shot local HTTP listener and steps its coroutine to the
 * end with Frames.Run. The loader's private _baseURL is set by reflection to point at the
 * listener's port. Each Serve call answers exactly one request. Recorder logs, in order, the
 * success flag each completion command receives. Together they check the request path built from
 * environment and version, parsing of the body, the stripping of a text prefix, and that a failed
 * load keeps what was loaded before.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

using LANNOLIX.Build;
using LANNOLIX.Commands;
using LANNOLIX.Configurations;
using LANNOLIX.NetworkSystem;
using Xunit;

public class LoaderTests
{
    private const string Json = "{\"buildDate\":\"2024-03-05\",\"buildProperties\":[{\"key\":\"k\",\"value\":\"v\",\"locale\":\"en\",\"platform\":\"ios\"}]}";

    /// <summary>
    /// Collects WasSuccessful from each completion, so a test can check how many completions ran
    /// and in what order.
    /// </summary>
    private class Recorder : IParamCommand<RestWorkerBase>
    {
        public List<bool> results = new List<bool>();
        public void Execute(RestWorkerBase param) => results.Add(param.WasSuccessful());
    }

    public LoaderTests()
    {
        // buildDate is compared as an invariant-culture date string.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Port 0 lets the OS pick a free port, which is read back and released so the listener can
    /// bind it.
    /// </summary>
    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// Answers one request with the given status and body; returns the path it was asked for.
    /// </summary>
    private static Task<string> Serve(int port, int status, string body)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        return Task.Run(() =>
        {
            // Blocks until one request arrives; the listener stops after answering, so each later
            // load needs a new Serve call.
            HttpListenerContext context = listener.GetContext();
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            listener.Stop();
            return context.Request.Url.AbsolutePath;
        });
    }

    private static ConfigurationsLoader Loader(int port)
    {
        var loader = new ConfigurationsLoader();
        typeof(ConfigurationsLoader).GetField("_baseURL", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(loader, $"http://127.0.0.1:{port}");
        return loader;
    }

    [Fact]
    public async Task LoadsVersionForEnvironment()
    {
        int port = FreePort();
        Task<string> path = Serve(port, 200, Json);
        var done = new Recorder();
        ConfigurationsLoader loader = Loader(port);

        Frames.Run(loader.LoadConfigFile(ServerEnv.Dev, "1.2", done));

        // The path is the lowercased environment, then the version in both the folder and the file
        // name.
        Assert.Equal("/dev/Config/1.2/config_1.2_dev.json", await path);
        Assert.Equal("03/05/2024", loader.configurations.buildDate);
        Assert.Equal("ios", Assert.Single(loader.configurations.buildProperties).platform);
        Assert.Equal(new[] { true }, done.results);
    }

    [Fact]
    public void FailureRunsOnCompleteAndKeepsPrevious()
    {
        var done = new Recorder();
        // Nothing listens on this port, so the request fails but still runs the command, which
        // records the first false.
        ConfigurationsLoader fresh = Loader(FreePort());
        Frames.Run(fresh.LoadConfigFile(ServerEnv.Dev, "1.2", done));
        Assert.Null(fresh.configurations);

        int port = FreePort();
        ConfigurationsLoader loaded = Loader(port);
        Serve(port, 200, Json);
        Frames.Run(loaded.LoadConfigFile(ServerEnv.Prod, "1.2", done));
        Configurations earlier = loaded.configurations;
        // A 404 must not replace configurations; Assert.Same checks that the very same object is
        // kept.
        Serve(port, 404, "not found");
        Frames.Run(loaded.LoadConfigFile(ServerEnv.Prod, "9.9", done));

        Assert.Same(earlier, loaded.configurations);
        Assert.Equal(new[] { false, true, false }, done.results);
    }

    [Fact]
    public void StripsResponseBodyPrefix()
    {
        int port = FreePort();
        // The body carries a text prefix before the JSON, which the loader is expected to drop
        // before parsing.
        Serve(port, 200, "Response Body = " + Json);
        ConfigurationsLoader loader = Loader(port);

        // Called with the environment alone; only the parsed result is checked.
        Frames.Run(loader.LoadConfigFile(ServerEnv.Staging));

        Assert.Single(loader.configurations.buildProperties);
    }
}
