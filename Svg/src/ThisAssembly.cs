using System.Diagnostics.CodeAnalysis;

[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.7.115.8147")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>The full version of this assembly.</summary>
    internal const string AssemblyVersion = "10.3.0.0";
    /// <summary>The full version of this assembly along with additional metadata.</summary>
    internal const string AssemblyInformationalVersion = "10.3.1694+fc3115fbed";
    /// <summary>The name of the configuration under which this assembly was built.</summary>
    internal const string AssemblyConfiguration = "RalroVan - Release";
    /// <summary>The date (in UTC) when the application's source was committed.</summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(638809158770000000, System.DateTimeKind.Utc);
    /// <summary>The date (in UTC) when the application's source was last modified.</summary>
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(638809158770000000, System.DateTimeKind.Utc);
    /// <summary>The file version of this assembly.</summary>
    internal const string AssemblyFileVersion = "10.3.1694.0";
    /// <summary>A value indicating whether this build represents a public release.</summary>
    internal const bool IsPublicRelease = true;
    /// <summary>A value indicating whether this build represents a pre-release build.</summary>
    internal const bool IsPrerelease = false;
    /// <summary>The public key used to sign this assembly.</summary>
    internal const string PublicKey = "00240000048000009400000006020000002400005253413100040000010001008d4e723a8c76bee667607d1fca2c0f0cdcc1c1b926ae46669128282ecad43e6d0776497cd8289dca11e4479773d545fc4c557686de548aadbb8652fa550e21d4c402885fec4c1deebfa79e861adb966fc8f4e7823579a535280ddd3a0168cb4d19522c7591b6693377058675da70e50c7bd6fdceae055cef085f02a05a7f0cb4";
    /// <summary>The public key token for the associated <see cref="PublicKey"/>.</summary>
    internal const string PublicKeyToken = "12a0bac221edeae2";
    /// <summary>The full Git commit hash from which this assembly was built.</summary>
    internal const string GitCommitId = "fc3115fbed8ce7bde0d25877fa7ef00fe9156d95";
    /// <summary>The root namespace of this assembly.</summary>
    internal const string RootNamespace = "Svg";
    /// <summary>The name given to this assembly.</summary>
    internal const string AssemblyName = "Svg";
    /// <summary>The title given to this assembly.</summary>
    internal const string AssemblyTitle = "Svg";
}
