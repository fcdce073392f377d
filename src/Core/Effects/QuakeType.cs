namespace App.Core.Effects
{
    /// <summary>
    /// Представляет перечень доступных типов эффектов землетрясения.
    /// </summary>
    public enum QuakeType
    {
        /// <summary>
        /// Linear is 0 and applies when no quake type is set.
        /// </summary>
        Linear,
        LinearX,
        LinearY,
        Random = Linear,
    }
}
