/*
 * Breakable box that on SetDead produces a reward chosen by curType, spawns destroyObj and hides
 * itself. Gold is credited and saved at once, with a GoldDrop spawned for show. Hp and PigHead
 * spawn objects that are collected later. Dog instantiates dogCnt dogs around the box. Award boxes
 * also spawn destroyObj when enabled and hand the last spawned reward to PlayerManager.
 */
using UnityEngine;
using GameDataEditor;
using DG.Tweening;
using HighlightingSystem;

public class WoodenBox : MonoBehaviour
{

    public SceneItemType curType;
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Gold)]
    public int goldCnt;
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Gold)]
    public GameObject goldAddObj;
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Hp)]
    public int hpAdd;
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Hp)]
    public GameObject hpAddObj;
    [VisibilityWithEnum("curType", true, (int)SceneItemType.PigHead)]
    public GameObject pigHeadObj;

    //一次性生成几个优狗
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Dog)]
    public int dogCnt;
    //血量
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Dog)]
    public int hp;
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Dog)]
    public float moveSpeed;
    //消失时间
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Dog)]
    public float stayTm;
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Dog)]
    public float minDistance;
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Dog)]
    public float maxDistance;
    [VisibilityWithEnum("curType", true, (int)SceneItemType.Dog)]
    public float boomRadius;

    public GameObject destroyObj;

    Transform curTransform;

    public bool isAwardBox;

    void Awake()
    {
        curTransform = transform;

    }

    private void OnEnable()
    {
        if (isAwardBox)
        {
            ResourcePool.Instance.Spawn(destroyObj, curTransform.position, curTransform.rotation);
        }
    }
    public void SetDead()
    {
        Transform tf = null;
        if (curType == SceneItemType.Gold)
        {
            tf = ResourcePool.Instance.Spawn(goldAddObj, curTransform.position, curTransform.rotation);
            tf.GetComponent<GoldDrop>().SetInit(goldCnt, curTransform.position);
            DataManager.Instance.goldNum += goldCnt;
            DataManager.Instance.SetSaveData();
        }
        else if (curType == SceneItemType.Hp)
        {
            tf = ResourcePool.Instance.Spawn(hpAddObj, curTransform.position, curTransform.rotation);
            // The spawned object carries its heal amount through SceneItem.SetInit.
            tf.GetComponent<SceneItem>().SetInit(curType, hpAdd);
        }
        else if (curType == SceneItemType.PigHead)
        {
            tf = ResourcePool.Instance.Spawn(pigHeadObj, curTransform.position, curTransform.rotation);
            tf.LookAt(Player.instance.curTransform);
        }
        else if (curType == SceneItemType.Dog)
        {
            for (int i = 0; i < dogCnt; i++)
            {
                // Example: halfWidth 3 with the box at x 10 puts x anywhere from 7 to 13, and z
                // the same way, so a dog can land closer than minDistance.
                float halfWidth = Random.Range(minDistance, maxDistance);
                Vector3 dogTfPos = new Vector3(Random.Range(curTransform.position.x - halfWidth, curTransform.position.x + halfWidth), curTransform.position.y, Random.Range(curTransform.position.z - halfWidth, curTransform.position.z + halfWidth));
                // Dogs are created with Instantiate rather than taken from ResourcePool.
                tf = Instantiate(GameManager.instance.dogObj, dogTfPos, curTransform.rotation).transform;
                tf.GetComponent<GoodDog>().SetInit(hp, moveSpeed, stayTm, boomRadius);
            }
            GamePanel.instance.SetShootWoodenCreatThing(curType);
        }

        ResourcePool.Instance.Spawn(destroyObj, curTransform.position, curTransform.rotation);
        // For Dog, tf is the last dog created; for Gold, the GoldDrop object.
        if (isAwardBox)
        {
            if (tf != null)
            {
                PlayerManager.Instance.curAwardObj = tf.gameObject;
            }
        }

        gameObject.SetActive(false);
    }
}
