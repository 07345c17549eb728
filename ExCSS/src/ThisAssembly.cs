[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.7.115.8147")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
  /// <summary>
  /// The <c>Configuration</c> expression from the project file.
  /// </summary>
  internal const string AssemblyConfiguration = "RalroVan - Release";

  /// <summary>
  /// The <c>FileVersion</c> expression from the project file.
  /// </summary>
  internal const string AssemblyFileVersion = "10.3.1694.0";

  /// <summary>
  /// The <c>InformationalVersion</c> expression from the project file.
  /// </summary>
  internal const string AssemblyInformationalVersion = "10.3.1694+fc3115fbed";

  /// <summary>
  /// The <c>AssemblyName</c> expression from the project file.
  /// </summary>
  internal const string AssemblyName = "ExCSS";

  /// <summary>
  /// The <c>Title</c> expression from the project file.
  /// </summary>
  internal const string AssemblyTitle = "ExCSS";

  /// <summary>
  /// The <c>AssemblyVersion</c> expression from the project file.
  /// </summary>
  internal const string AssemblyVersion = "10.3.0.0";

  /// <summary>
  /// The full hexadecimal commit hash of the current source code .
  /// </summary>
  internal const string GitCommitId = "fc3115fbed8ce7bde0d25877fa7ef00fe9156d95";

  /// <summary>
  /// The date of the commit's authorship in UTC, in RFC3339 format.
  /// </summary>
  internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(638809158770000000L, System.DateTimeKind.Utc); // 2025-04-22T10:51:17.0000000Z

  /// <summary>
  /// The date of the commit in UTC, in RFC3339 format.
  /// </summary>
  internal static readonly System.DateTime GitCommitDate = new System.DateTime(638809158770000000L, System.DateTimeKind.Utc); // 2025-04-22T10:51:17.0000000Z

  /// <summary>
  /// A value indicating whether the current build is a prerelease.
  /// </summary>
  internal const bool IsPrerelease = false;

  /// <summary>
  /// A value indicating whether the current build is documented as a stable release.
  /// </summary>
  internal const bool IsPublicRelease = true;

  /// <summary>
  /// The actual default namespace for all types in this assembly, regardless of path prefix.
  /// </summary>
  internal const string RootNamespace = "ExCSS";
}
