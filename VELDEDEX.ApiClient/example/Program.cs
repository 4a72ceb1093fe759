// Example of a caller of the ApiClient library:
// dotnet run --project VELDEDEX.ApiClient/example -- BASE_URL IDENTIFIER PASSWORD
using VELDEDEX.ApiClient;
using VELDEDEX.Shared.Auth;

// Exit code 2 marks wrong usage; below, 1 marks a refused login and 0 marks success.
if (args.Length != 3)
{
    Console.Error.WriteLine("usage: BASE_URL IDENTIFIER PASSWORD");
    return 2;
}

var api = new CalleNexApiClient(new HttpClient());
api.SetBaseUrl(args[0]);
Console.WriteLine($"Connection: {await api.TestConnectionAsync()}");

var version = await api.GetVersionAsync();
Console.WriteLine($"Version: {version.ProductName} {version.ReleaseVersion}, API {version.ApiVersion}, Android {version.AndroidAppVersion}, released {version.ReleaseDate:d}");

var login = await api.LoginAsync(new LoginRequestDto(args[1], args[2], "example-device", "Api"));
Console.WriteLine($"Login: Succeeded={login.Succeeded}, Status={login.Status}, Message={login.Message}");
// Stops here, so the token calls below run only after a successful login.
if (!login.Succeeded) return 1;

// The access token returned by the login is what this call sends to identify the user.
var user = await api.GetCurrentUserAsync(login.AccessToken);
Console.WriteLine($"User: {user.FullName} <{user.Email}>, {user.CompanyName}, {user.Status}, roles {string.Join(", ", user.Roles)}");

// The refresh spends the login's refresh token, and the printout is true only when the server
// hands back an access token and a refresh token that both differ from the old pair.
var refreshed = await api.RefreshTokenAsync(new RefreshTokenRequestDto(login.RefreshToken, "example-device", "Api"));
Console.WriteLine($"Refresh: Succeeded={refreshed.Succeeded}, Message={refreshed.Message}, new token pair: {refreshed.AccessToken != login.AccessToken && refreshed.RefreshToken != login.RefreshToken}");
return 0;
