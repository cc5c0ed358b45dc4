/*
 * Holds one promotion's game data with its icon, detail and banner textures; isDone starts false,
 * and ToString prints the link and id.
 */
using UnityEngine;

public class PromotionDataVO{

    public GameShowData gameData;
    public Texture2D iconTexture;
    public Texture2D imgTexture;
    public Texture2D bannerTexture;
    public bool isDone;
        

    public PromotionDataVO()
    {
        this.isDone = false;
    }

    public override string ToString()
    {
        return "link:" + gameData.downloadUrl + " id:" + gameData.id; 
    }
}
