using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

// The engine stand-in runs one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example with typed commands in a fresh data folder, against the piano
/// service stand-in on a free loopback port.</summary>
public sealed class Game : IDisposable
{
    public static readonly string ServiceUrl = "http://127.0.0.1:" + FreePort() + "/";
    static readonly HttpListener service = PianoService.Program.Start(ServiceUrl);
    public readonly string Data = Directory.CreateTempSubdirectory("piano").FullName;

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>The output cut at each "show": [0] is what came before the first screen.</summary>
    public string[] Run(string[] options, params string[] commands)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Program.Run(options.Concat(new[] { "--data", Data }).ToArray(), new StringReader(string.Join("\n", commands)));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString().Split("== screen ==");
    }

    /// <summary>The Home scene past its opening (the version already seen).</summary>
    public string[] Home(params string[] commands)
    {
        File.WriteAllText(Path.Combine(Data, "version.cn"), "1.0\n");
        return Run(new[] { "--service", ServiceUrl }, new[] { "wait 2.1" }.Concat(commands).ToArray());
    }

    public string Read(string name)
    {
        return File.ReadAllText(Path.Combine(Data, name));
    }

    public bool Has(string name)
    {
        return File.Exists(Path.Combine(Data, name));
    }

    public void Dispose()
    {
        Directory.Delete(Data, true);
    }
}
