namespace Tordedex.Oase.Core
{
    /// <summary>
    /// System marks an attribute that applies to every context, whatever its Identifier.
    /// </summary>
    public enum ContextIdentifier
    {
        System
    }
}
