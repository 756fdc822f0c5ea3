namespace Common
{
    /// <summary>
    /// Shared helpers' namespace; the panels import it.
    /// </summary>
    internal static class CommonNamespace { }
}
