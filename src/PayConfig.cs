using System;

/// <summary>
/// One shop item: the SDK charge id and what it gives (DataManager.PayConfigItems, set in the scene).
/// </summary>
[Serializable]
public class PayConfig
{
    public int chargId;
    public ItemIdEnum itemType;
    public int numGet;
}
