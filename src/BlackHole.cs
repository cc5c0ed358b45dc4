/*
 * Thrown area attack. When enabled, it saves the level's combat mode and switches to 闹铃炸弹, turns
 * to the camera's yaw and takes an impulse along the camera's forward, then hands SetBoom to
 * MyTool.SetCoroutine with delayBoomTm. SetBoom hits each enemy in LevelManager.LevelEnemys within
 * attractRadius, plays a sound, a camera shake and a pooled effect, and restores the saved mode.
 * It then drops Time.timeScale to 0.2 until a second scheduled callback destroys the object and
 * sets it back to 1. Instance points at the most recently awakened copy.
 */
using UnityEngine;

public class BlackHole : MonoBehaviour
{

    public static BlackHole Instance;

    public float attractRadius;
    public float MoveSpeed;
    public float delayBoomTm;
    public float throwForce;

    [System.NonSerialized]
    public Transform curTransform;

    public GameObject boomEffectObj;
    public Transform fireBall;

    public float shakeNowStrength;
    public float nowAttenuation;
    public float nowMinStrehgth;
    public float durtion;

    GameObject attractEffect;

    AttackParam ap = new AttackParam();
    Vector3 tarPos;
    float DistanceToTarget;
    bool isMove = false;
    new Rigidbody rigidbody;
    bool isBoom = false;

    CombatMode oldCm;

    void Awake()
    {
        Instance = this;
        curTransform = transform;
        rigidbody = GetComponent<Rigidbody>();
    }
    void OnEnable()
    {
        oldCm = LevelManager.instance.curCombatMode;
        LevelManager.instance.SetCombatMode(CombatMode.闹铃炸弹);
        isBoom = false;
        fireBall.gameObject.SetActive(true);
        // Only the Y angle comes from the camera, so the prefab keeps its own pitch and roll.
        curTransform.eulerAngles = new Vector3(curTransform.eulerAngles.x, CameraManager.instance.curTransform.eulerAngles.y, curTransform.eulerAngles.z);
        Fly();
    }

    void Fly()
    {
        // The target point lies attractRadius ahead of the camera, flattened to the player's
        // height.
        tarPos = CameraManager.instance.curTransform.position + CameraManager.instance.curTransform.forward * attractRadius;
        tarPos.y = Player.instance.curTransform.position.y;
        DistanceToTarget = Vector3.Distance(curTransform.position, tarPos);
        isMove = true;
        // ForceMode.Impulse applies throwForce at once, divided by the body's mass into a change
        // of velocity.
        rigidbody.AddForce(CameraManager.instance.curTransform.forward * throwForce, ForceMode.Impulse);

        MyTool.SetCoroutine(this, delegate ()
        {
            SetBoom();
        }, delayBoomTm);

        SoundManager.self.SetEffectAC(SoundManager.self.boomSkillbgAudioClip);
    }

    void SetBoom()
    {
        // Outside GameRun, SetBoom returns before any of its steps.
        if (GameManager.instance.gamestate != GameState.GameRun) return;
        GamePanel.instance.SetUIEffectShow();
        fireBall.gameObject.SetActive(false);
        ap.gunType = GameGunType.散弹枪;
        ap.enemySite = EnemySite.Body;
        ap.isSpecialDead = true;
        // Counting down keeps the indices of unvisited enemies valid if ReceiveAttack takes an
        // enemy out of LevelEnemys.
        for (int i = LevelManager.instance.LevelEnemys.Count - 1; i >= 0; i--)
        {
            if (Vector3.Distance(LevelManager.instance.LevelEnemys[i].curTransform.position, curTransform.position) <= attractRadius)
            {
                // Ordinary enemies get int.MaxValue, bosses 20% and 胖普通怪 50% of their current HP;
                // a boss at HP 1000 gets damage 200.
                ap.damage = int.MaxValue;
                if (LevelManager.instance.LevelEnemys[i].isBoss)
                {
                    ap.damage = LevelManager.instance.LevelEnemys[i].HP * 0.2f;
                }
                else if (LevelManager.instance.LevelEnemys[i].curMonsterId == MonsterId.胖普通怪)
                {
                    ap.damage = LevelManager.instance.LevelEnemys[i].HP * 0.5f;
                }
                LevelManager.instance.LevelEnemys[i].ReceiveAttack(ap);
            }
        }
        SoundManager.self.SetEffectAC(SoundManager.self.oilBoxDeadAudioClip);
        CameraManager.instance.CameraShake(CameraShakeType.VerticalShark, shakeNowStrength, nowAttenuation, nowMinStrehgth, durtion);
        ResourcePool.Instance.Spawn(boomEffectObj, curTransform.position, Quaternion.identity);
        LevelManager.instance.SetCombatMode(oldCm);

        // A factor of 0.2 runs scaled time at a fifth of normal speed; the callback below puts it
        // back to 1 as it destroys the object.
        Time.timeScale = 0.2f;
        MyTool.SetCoroutine(this, delegate ()
        {
            Destroy(gameObject);
            Time.timeScale = 1;
        }, 0.4f);

    }
}
