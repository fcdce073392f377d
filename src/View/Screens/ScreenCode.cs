namespace App.View.Screens
{
    /// <summary>
    /// The z index a screen is placed at (most screens pass the number itself).
    /// </summary>
    public static class ScreenCode
    {
        public const int Letters = 580;
    }
}
