/*
 * Immutable records describe a release's product and version details, with per-platform version
 * entries and a changelog kept as plain strings.
 */
using System;
using System.Collections.Generic;

namespace VELDEDEX.Shared.Versioning;

/// <summary>
/// Status is a free-form string, and DownloadUrl may be null.
/// </summary>
public sealed record PlatformVersionDto(
    Common.ClientPlatform Platform,
    string Version,
    int BuildNumber,
    DateTimeOffset ReleasedAt,
    string Status,
    string? DownloadUrl);

public sealed record VersionInfoDto(
    string ProductName,
    string CompanyName,
    string CompanyMeaning,
    string ReleaseVersion,
    string ApiVersion,
    string WindowsAppVersion,
    string WebAppVersion,
    string AndroidAppVersion,
    string DatabaseSchemaVersion,
    DateTimeOffset ReleaseDate,
    IReadOnlyList<PlatformVersionDto> Platforms,
    IReadOnlyList<string> Changelog);
