/*
 * Immutable activation-request record with contact, device and password fields; only BusinessType
 * and Notes may be null.
 */
namespace VELDEDEX.Shared.Auth;

public sealed record ActivationRequestCreateDto(
    string CompanyName,
    string ContactName,
    string Email,
    string Phone,
    string Country,
    string City,
    string? BusinessType,
    string? Notes,
    SafeDeviceInfoDto Device,
    string Platform,
    string Password);
