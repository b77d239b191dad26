/// <summary>
/// Names two dictionary options, online and offline, with values 0 and 1.
/// </summary>
public enum DictionaryID
{
    online,
    offline
};
