// Stand-in for the Android device: dotnet run --project stubs/AndroidHost -- [--api URL] [--store FILE]
// Commands, one a line: type N TEXT | pick N INDEX | tap N | back | quit (end of input quits).
using VELDEDEX.Stubs.AndroidHost;

string? api = null;
var store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".callenex-androidhost", "secure-storage.json");
for (var i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--api") api = args[i + 1];
    else if (args[i] == "--store") store = args[i + 1];
}

var host = new DeviceHost(store, Console.Out);
if (api is not null) host.SetApiAddress(api);
host.Start();
host.PrintScreen();
while (Console.ReadLine() is { } line && host.Run(line))
    host.PrintScreen();
