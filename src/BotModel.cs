/// <summary>
/// The monster models; each security view holds an on-camera figure for every one of them.
/// </summary>
public enum BotModel
{
    Bear,
    Chiken,
    Foxy,
    Hare
}
