/*
 * Immutable record of a service name, status text, server time, environment and version.
 */
namespace VELDEDEX.Shared.Health;

public sealed record HealthCheckDto(string Service, string Status, DateTimeOffset ServerTime, string Environment, string Version);
