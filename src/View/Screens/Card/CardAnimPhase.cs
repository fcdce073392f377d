namespace App.View.Screens.Card
{
    /// <summary>
    /// The type of NewCardScreen's unused _cardAnimPhase field; no phase is ever named.
    /// </summary>
    public enum CardAnimPhase
    {
    }
}
