/*
 * One-shot trigger that switches the player's gun to index GunI when the player enters. If a rifle
 * is held in near view, the view is changed first. The isOntrigger flag blocks further entries in
 * the same frame, since Destroy takes effect only at frame end.
 */
using UnityEngine;

public class GunSwitchTrigger : MonoBehaviour
{
    public int GunI = 0;
    bool isOntrigger;
    void OnTriggerEnter(Collider other)
    {
        if (!isOntrigger)
            if (other.gameObject.layer == ConstData.PlayerLayer)
            {
                if (CameraManager.instance.playerGun.curGunProperty != null && CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.步枪)
                {
                    if (CameraManager.instance.isViewNear)
                    {
                        CameraManager.instance.ChangeView();
                    }
                }

                CameraManager.instance.playerGun.StartSwitch(GunI,true,true);
                isOntrigger = true;
                Destroy(gameObject);
            }

    }
}
