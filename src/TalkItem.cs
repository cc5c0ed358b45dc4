/*
 * One-shot trigger: when a collider on the player layer enters, it passes itself to the game
 * panel's talk display and destroys its own object.
 */
using UnityEngine;

public class TalkItem : MonoBehaviour {
    public string[] tasks;
    private bool isOntrigger;

    private void OnTriggerEnter(Collider other)
    {
        if (!isOntrigger && other.gameObject.layer == ConstData.PlayerLayer)
        {
            isOntrigger = true;
            GamePanel.instance.SetTalkPanelShow(this);
            Destroy(gameObject);
        }
    }
}
