using System;

[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.7.115.8147")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "RalroVan - Release";
    internal const string AssemblyFileVersion = "10.3.1694.0";
    /// <summary>
    /// The current informational version: 10.3.1694+fc3115fbed.
    /// </summary>
    internal const string AssemblyInformationalVersion = "10.3.1694+fc3115fbed";
    internal const string AssemblyName = "Mailim";
    internal const string AssemblyTitle = "Mailim";
    internal const string AssemblyVersion = "10.3.0.0";
    internal const string GitCommitId = "fc3115fbed8ce7bde0d25877fa7ef00fe9156d95";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "MailClient";
    internal static readonly DateTime GitCommitAuthorDate = new DateTime(638809158770000000L, DateTimeKind.Utc);
    internal static readonly DateTime GitCommitDate = new DateTime(638809158770000000L, DateTimeKind.Utc);
}
