/*
 * When enabled, detaches the oil box from its parent and starts its movement.
 */
using UnityEngine;

public class SetOliBoxMove : MonoBehaviour {

    public OilBox oilBox;
    void OnEnable () {
        oilBox.transform.SetParent(null);
        oilBox.SetMove();
    }
}
