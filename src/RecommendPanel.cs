using UnityEngine;

/// <summary>
/// Pop-up of the hourly discounted gun; ChoiceLevelPanel fills in the offer and shows it.
/// </summary>
public class RecommendPanel : MonoBehaviour
{
    public int gunID;
    public string gunName;
    /// <summary>
    /// In gold when isGold, else in diamonds.
    /// </summary>
    public int gunPrice;
    public bool isGold;
    public Sprite gunSp;
    public int starNum;
}
