// Stands in for the game's server host: HTTP on 127.0.0.1 for the data exchange, the start check, the registration API, the platform sign-in checks (SdkChecks) and the ResControl files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Net;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.StaticFiles;

namespace GameServer;

/// <summary>
/// One running stand-in. Requests come straight or through http_proxy (absolute-form targets such as
/// "POST http://game.server.example/api/user2/DataExchange/"): they are routed on the path only.
/// </summary>
public sealed class ServerHost : IDisposable, IAsyncDisposable
{
    private static readonly List<ServerHost> running = new();
    private static readonly FileExtensionContentTypeProvider contentTypes = new();

    private static int exchangeStatus;
    private static string exchangeReason;

    private readonly WebApplication app;
    private readonly GameState state;
    private readonly string resControl;

    /// <summary>The port it listens on (the one chosen when started with port 0).</summary>
    public int Port { get; private set; }

    private ServerHost(int port, string resControlFolder)
    {
        resControl = Path.GetFullPath(resControlFolder);
        state = new GameState(resControl);
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
        app = builder.Build();
        app.Run(Serve);
    }

    /// <summary>Starts a stand-in on 127.0.0.1 (port 0: a free port) serving the data of this ResControl folder.</summary>
    public static ServerHost Start(int port, string resControlFolder)
    {
        ServerHost host = new ServerHost(port, resControlFolder);
        Task.Run(() => host.app.StartAsync()).GetAwaiter().GetResult();
        string address = host.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        host.Port = new Uri(address).Port;
        lock (running)
        {
            running.Add(host);
        }
        return host;
    }

    /// <summary>Test hook: marks the user of this name activated (made if new) in every running stand-in. Nothing else activates a user.</summary>
    public static void Activate(string userName)
    {
        foreach (ServerHost host in Running())
        {
            lock (host.state)
            {
                host.state.UserByName(userName).IsActivation = true;
            }
        }
    }

    /// <summary>Test hook: changes the role of the user of this name (made if new) in every running stand-in.</summary>
    public static void EditRole(string userName, Action<Role> edit)
    {
        foreach (ServerHost host in Running())
        {
            lock (host.state)
            {
                User user = host.state.UserByName(userName);
                RoleState role = host.state.RoleOf(user._id) ?? host.state.NewRole(user);
                edit(role.Role);
            }
        }
    }

    /// <summary>Test hook: changes the card draw record of the role of the user of this name (made if new) in every running stand-in.</summary>
    public static void EditCardRecord(string userName, Action<RoleGetCardRecordConfig> edit)
    {
        foreach (ServerHost host in Running())
        {
            lock (host.state)
            {
                User user = host.state.UserByName(userName);
                edit((host.state.RoleOf(user._id) ?? host.state.NewRole(user)).CardRecord);
            }
        }
    }

    /// <summary>Test hook: changes the stage stars (keyed by chapter id times 100 plus stage) and the chapters of claimed star rewards of the role of the user of this name (made if new) in every running stand-in.</summary>
    public static void EditStars(string userName, Action<Dictionary<int, int>, List<int>> edit)
    {
        foreach (ServerHost host in Running())
        {
            lock (host.state)
            {
                User user = host.state.UserByName(userName);
                RoleState role = host.state.RoleOf(user._id) ?? host.state.NewRole(user);
                edit(role.MapStars, role.StarRewards);
            }
        }
    }

    /// <summary>Test hook: changes the arena records and last arena fight of the role of the user of this name (made if new) in every running stand-in.</summary>
    public static void EditArena(string userName, Action<RoleState> edit)
    {
        foreach (ServerHost host in Running())
        {
            lock (host.state)
            {
                User user = host.state.UserByName(userName);
                edit(host.state.RoleOf(user._id) ?? host.state.NewRole(user));
            }
        }
    }

    /// <summary>Test hook: the data exchange answers this HTTP status and reason phrase with no body (0: answers as usual), as during maintenance.</summary>
    public static void SetExchangeStatus(int status, string reason = null)
    {
        exchangeStatus = status;
        exchangeReason = reason;
    }

    /// <summary>Test hook: sets the stand-ins' clock to this UTC time, from which it runs on.</summary>
    public static void SetClock(DateTime utc) => GameState.ClockOffset = utc - DateTime.UtcNow;

    /// <summary>
    /// Test hook: the platform reports this charge of the role paid, as its payment notice would: the
    /// role gets the charge's diamonds and the next Charge call for it answers. False when no running
    /// stand-in knows the role or the charge.
    /// </summary>
    public static bool MarkPaid(string roleId, string chargeId)
    {
        bool paid = false;
        foreach (ServerHost host in Running())
        {
            lock (host.state)
            {
                paid |= host.state.Pay(roleId, chargeId);
            }
        }
        return paid;
    }

    private static List<ServerHost> Running()
    {
        lock (running)
        {
            return running.ToList();
        }
    }

    /// <summary>Waits until the process is asked to stop (Ctrl+C, SIGTERM).</summary>
    public void WaitForShutdown() => app.WaitForShutdownAsync().GetAwaiter().GetResult();

    /// <summary>Stops it (also DisposeAsync).</summary>
    public void Dispose() => Task.Run(() => DisposeAsync().AsTask()).GetAwaiter().GetResult();

    public async ValueTask DisposeAsync()
    {
        lock (running)
        {
            running.Remove(this);
        }
        await app.StopAsync();
        await app.DisposeAsync();
    }

    private async Task Serve(HttpContext context)
    {
        HttpRequest request = context.Request;
        HttpResponse response = context.Response;
        string path = request.Path.Value ?? "/";
        if (HttpMethods.IsPost(request.Method) && Is(path, "/api/user2/DataExchange") && exchangeStatus != 0)
        {
            response.StatusCode = exchangeStatus;
            context.Features.Get<IHttpResponseFeature>().ReasonPhrase = exchangeReason;
        }
        else if (HttpMethods.IsPost(request.Method) && Is(path, "/api/user2/DataExchange"))
        {
            MemoryStream body = new MemoryStream();
            await request.Body.CopyToAsync(body);
            byte[] answer;
            lock (state)
            {
                answer = Handlers.Answer(state, body.ToArray());
            }
            response.ContentType = "application/x-protobuf";
            await response.Body.WriteAsync(answer);
        }
        else if (Is(path, "/api/user/IsGameStart"))
        {
            response.ContentType = "text/plain";
            await response.WriteAsync("true,");
        }
        else if (Is(path, "/create.json"))
        {
            string name = request.Query["username"];
            bool added;
            lock (state)
            {
                added = !string.IsNullOrEmpty(name) && state.Registered.Add(name);
            }
            response.ContentType = "application/json";
            await response.WriteAsync(string.IsNullOrEmpty(name) ? "{\"code\":400}" : added ? "{\"code\":201}" : "{\"code\":200}");
        }
        else if (SdkChecks.Answer(path, request.QueryString.Value) is string check)
        {
            response.ContentType = "application/json";
            await response.WriteAsync(check);
        }
        else if (path.StartsWith("/ResControl/", StringComparison.OrdinalIgnoreCase))
        {
            string file = Path.GetFullPath(Path.Combine(resControl, path["/ResControl/".Length..]));
            if (!file.StartsWith(resControl + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                response.StatusCode = StatusCodes.Status404NotFound;
                return;
            }
            response.ContentType = contentTypes.TryGetContentType(file, out string type) ? type : "application/octet-stream";
            response.ContentLength = new FileInfo(file).Length;
            await response.SendFileAsync(file);
        }
        else
        {
            response.StatusCode = StatusCodes.Status404NotFound;
        }
    }

    private static bool Is(string path, string route) => string.Equals(path.TrimEnd('/'), route, StringComparison.OrdinalIgnoreCase);
}
