/*
 * Persists the signed-in session in secure storage as three entries: the access token, the refresh
 * token and the user as JSON. It also answers whether a usable session exists.
 */
using System.Text.Json;
using VELDEDEX.Shared.Auth;

namespace VELDEDEX.Android.Services;

public sealed class MobileSessionService
{
    private const string AccessTokenKey = "CALLENEX_ACCESS_TOKEN";
    private const string RefreshTokenKey = "CALLENEX_REFRESH_TOKEN";
    private const string CurrentUserKey = "CALLENEX_CURRENT_USER";

    public async Task SaveLoginAsync(LoginResponseDto response)
    {
        // Each field is written only when present, so a response with a blank refresh token or no
        // user keeps the previously stored value.
        if (!string.IsNullOrWhiteSpace(response.AccessToken))
            await SecureStorage.Default.SetAsync(AccessTokenKey, response.AccessToken);

        if (!string.IsNullOrWhiteSpace(response.RefreshToken))
            await SecureStorage.Default.SetAsync(RefreshTokenKey, response.RefreshToken);

        if (response.User is not null)
            await SecureStorage.Default.SetAsync(CurrentUserKey, JsonSerializer.Serialize(response.User));
    }

    public Task<string?> GetAccessTokenAsync() => SecureStorage.Default.GetAsync(AccessTokenKey);

    public Task<string?> GetRefreshTokenAsync() => SecureStorage.Default.GetAsync(RefreshTokenKey);

    public async Task<AuthUserDto?> GetCurrentUserAsync()
    {
        var json = await SecureStorage.Default.GetAsync(CurrentUserKey);
        // A missing or blank entry gives null instead of a deserialization error.
        return string.IsNullOrWhiteSpace(json) ? null : JsonSerializer.Deserialize<AuthUserDto>(json);
    }

    public async Task<bool> IsSignedInAsync()
    {
        var token = await GetAccessTokenAsync();
        var user = await GetCurrentUserAsync();
        // Both checks are needed, because a token alone is not enough when the stored user is
        // missing or not Active.
        return !string.IsNullOrWhiteSpace(token) && user?.Status == UserAccountStatus.Active;
    }

    public void Clear()
    {
        // Removes all three keys synchronously. Afterwards IsSignedInAsync returns false and
        // GetCurrentUserAsync returns null.
        SecureStorage.Default.Remove(AccessTokenKey);
        SecureStorage.Default.Remove(RefreshTokenKey);
        SecureStorage.Default.Remove(CurrentUserKey);
    }
}
