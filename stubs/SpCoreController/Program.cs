// A stand-in for an SP-Core controller device, which this machine does not have. It serves what
// Open Controller Manager calls: the mDNS answer for _http._tcp.local. with the controller's TXT
// values, and the REST calls over HTTPS (port 443 unless --port says another) with a self-signed
// certificate made at start.
// Everything it answers comes from its command line:
//   --address 127.0.0.2 [--port 443] --name "Controller A" --txt product.type=z9.spcore [--txt key=value ...]
//   (a key given again goes into a second TXT record)
//   --server-name NAME --version 1.2.3 --username USER --password PASS
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using DNS.Protocol;
using DNS.Protocol.ResourceRecords;

string address = null, name = null, serverName = null, version = null, username = null, password = null;
ushort port = 443;
var txt = new List<string>();
for (var i = 0; i + 1 < args.Length; i += 2)
{
    var value = args[i + 1];
    switch (args[i])
    {
        case "--address": address = value; break;
        case "--port": port = ushort.Parse(value); break;
        case "--name": name = value; break;
        case "--txt": txt.Add(value); break;
        case "--server-name": serverName = value; break;
        case "--version": version = value; break;
        case "--username": username = value; break;
        case "--password": password = value; break;
        default: throw new ArgumentException("Unknown setting " + args[i]);
    }
}
var ip = IPAddress.Parse(address);
var records = new List<List<string>> { new() };
foreach (var t in txt)
{
    if (records[^1].Any(r => r.Split('=')[0] == t.Split('=')[0]))
        records.Add(new());
    records[^1].Add(t);
}
// The first record holds the first value of every key.
var properties = records[0].Select(t => t.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");

// A new key and certificate at every start, so a restart presents a certificate the program has not pinned.
using var rsa = RSA.Create(2048);
var certificate = new CertificateRequest("CN=" + address, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
    .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));

var levels = new[] { "TRACE", "DEBUG", "INFO", "WARN", "ERROR", "FATAL", "OFF" };
var logLevel = "INFO";
var sessions = new HashSet<string>();

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(k => k.Listen(ip, port, l => l.UseHttps(certificate)));
var app = builder.Build();

bool Signed(string token)
{
    lock (sessions) return token != null && sessions.Contains(token);
}

app.MapGet("/", () => Results.Content("<html><body>SP-Core controller " + WebUtility.HtmlEncode(name)
    + " (stand-in)</body></html>", "text/html"));
app.MapGet("/preAuthenticate", () => Results.Json(new
{
    evtDevRef = new { name = serverName },
    softwareVersion = version,
    product = properties.GetValueOrDefault("build.product"),
    brand = properties.GetValueOrDefault("build.brand"),
    timeZone = TimeZoneInfo.Local.Id
}));
app.MapGet("/authenticate", (HttpRequest request) =>
{
    if (request.Query["username"] != username || request.Query["password"] != password)
        return Results.Json(new { authenticated = false });
    var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
    lock (sessions) sessions.Add(token);
    return Results.Json(new { authenticated = true, sessionToken = token });
});
app.MapGet("/logLevel/show", (HttpRequest request) =>
    Signed(request.Query["sessionToken"]) ? Results.Json(new { logLevel }) : Results.Unauthorized());
app.MapPost("/logLevel/update", (HttpRequest request) =>
{
    if (!Signed(request.Query["sessionToken"]))
        return Results.Unauthorized();
    string level = request.Query["logLevel"];
    if (!levels.Contains(level))
        return Results.BadRequest();
    logLevel = level;
    return Results.Ok();
});
await app.StartAsync();

// mDNS: every stand-in binds port 5353 with address reuse and answers a browse of
// _http._tcp.local. to the asker with its PTR, and SRV, TXT and A records beside it.
var ttl = TimeSpan.FromMinutes(2);
var serviceType = new Domain("_http._tcp.local");
var instance = new Domain(new[] { name, "_http", "_tcp", "local" });
var target = new Domain(new[] { address.Replace('.', '-'), "local" });
using var mdns = new UdpClient();
mdns.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
mdns.Client.Bind(new IPEndPoint(IPAddress.Any, 5353));
mdns.JoinMulticastGroup(IPAddress.Parse("224.0.0.251"));
Console.WriteLine($"ready: {name} at https://{address}:{port}/");

// The loop ends when the host stops (SIGTERM or Ctrl+C), so the process exits.
try
{
    while (true)
    {
        var received = await mdns.ReceiveAsync(app.Lifetime.ApplicationStopping);
        var query = Request.FromArray(received.Buffer);
        if (!query.Questions.Any(q => q.Type == RecordType.PTR && q.Name.Equals(serviceType)))
            continue;
        var response = Response.FromRequest(query);
        response.AuthorativeServer = true;
        response.AnswerRecords.Add(new ResourceRecord(serviceType, instance.ToArray(), RecordType.PTR, RecordClass.IN, ttl));
        response.AdditionalRecords.Add(new ServiceResourceRecord(instance, 0, 0, port, target, ttl));
        foreach (var record in records)
            response.AdditionalRecords.Add(new TextResourceRecord(instance, record.Select(t => new CharacterString(t)).ToList(), ttl));
        response.AdditionalRecords.Add(new IPAddressResourceRecord(target, ip, ttl));
        await mdns.SendAsync(response.ToArray(), received.RemoteEndPoint);
    }
}
catch (OperationCanceledException)
{
}
await app.StopAsync();
