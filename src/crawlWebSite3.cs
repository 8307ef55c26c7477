using System;

/// <summary>
/// Obsolete
/// </summary>
class crawlWebSite3
{
    /// <summary>
    /// Holds no state or behaviour.
    /// </summary>
    public crawlWebSite3()
    {
    }
}
