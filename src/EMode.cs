/// <summary>
/// Game modes. The menu starts only Basic and Time.
/// </summary>
public enum EMode
{
    Basic,
    Diamond,
    Time,
    One
}
