// 声音

public enum Sound
{
    ringPut,
    ringMake,
    /// <summary>
    /// Played on MainView button presses, via ChangeMode for mode buttons.
    /// </summary>
    click,
    destroy,
    chan
}
