namespace Priletro.Games.GameTwo.Shared.Services
{
    /// <summary>
    /// The scheme written into the Authorization header.
    /// </summary>
    public enum AuthorizationType
    {
        Basic,
        Bearer
    }
}
