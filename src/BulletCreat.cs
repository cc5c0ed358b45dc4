/*
 * Fires a timed sequence of hitscan shots for the current player gun. Each entry of
 * bulletCreatPropertys is one shot: Update counts down that entry's nextTm, then CreatBullet fires
 * it and loads the next entry's delay. Once every entry has fired, the sequence stops until
 * SetInit runs again. Each shot casts one ray per shrapnel pellet from the main camera, orders the
 * hits by distance and removes repeats, then passes the hits to SetAttackToObj, which picks a
 * handler by layer and tag, until the gun's penetration count runs out. SetInit must run before
 * the first Update because it sets the first delay.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameDataEditor;

public class BulletCreat : MonoBehaviour
{
    public bulletCreatProperty[] bulletCreatPropertys;
    /// <summary>
    /// Countdown in seconds until the entry at curCreatI fires. It is reloaded from nextTm after
    /// each shot rather than added to, so time left over from a long frame is dropped.
    /// </summary>
    float curIntervalTm;
    /// <summary>
    /// Index of the next entry to fire. It equals bulletCreatPropertys.Length once the sequence has
    /// finished.
    /// </summary>
    int curCreatI;
    Dictionary<RoleBase, ShootObjInfo> enemyDic = new Dictionary<RoleBase, ShootObjInfo>();
    bool isShootAny;
    AttackParam ap = new AttackParam();
    /// <summary>
    /// isOver and isCanShoot are both set when the sequence ends, and both are reset by SetInit.
    /// Update runs shots only while isOver is false and isCanShoot is true.
    /// </summary>
    bool isOver;
    bool isCanShoot;
    public Transform shellCreatPoint;
    /// <summary>
    /// The RoleBase that SetEnemySiteHurt found most recently. It is looked up again on every enemy
    /// hit, so no value carries over between hits.
    /// </summary>
    RoleBase roleBase;

    /// <summary>
    /// Restarts the sequence from entry 0. It reads bulletCreatPropertys[0], so the array must not
    /// be empty. If entry 0 has nextTm 0, the first shot fires on the next Update.
    /// </summary>
    public void SetInit()
    {
        curCreatI = 0;
        curIntervalTm = bulletCreatPropertys[curCreatI].nextTm;
        isOver = false;
        isCanShoot = true;
    }

    /// <summary>
    /// 创建子弹
    /// </summary>
    void CreatBullet()
    {
        // Runs before curCreatI is incremented, so the pellets and the fire effect use the entry
        // that is firing now.
        SetBullet();
        // Called once per shot, whatever the gun's shrapnelNum is.
        CameraManager.instance.playerGun.SetBulletNum(false, -1);
        // A casing is ejected only when the gun has a ShellPrefab and this entry has its own
        // shellCreatPoint.
        if (CameraManager.instance.playerGun.curGunProperty.ShellPrefab != null && bulletCreatPropertys[curCreatI].shellCreatPoint != null)
        {
            GameObject shell = ResourcePool.Instance.Spawn(CameraManager.instance.playerGun.curGunProperty.ShellPrefab, bulletCreatPropertys[curCreatI].shellCreatPoint.position, bulletCreatPropertys[curCreatI].shellCreatPoint.rotation).gameObject;
            float sideSign = 1;
            // The entry at index 1 throws its casing to the other side. For example, entry 0
            // pushes along local (1, 1.4, 1) × 0.2 and entry 1 pushes along (-1, 1.4, 1) × 0.2.
            if (curCreatI == 1)
                sideSign = -1;
            // TransformDirection turns the local push direction into world space, so the casing
            // flies relative to the way this object faces.
            Vector3 forceV3 = transform.TransformDirection(new Vector3(sideSign, 1.4f, 1)) * 0.2f;
            shell.GetComponent<Rigidbody>().AddForce(forceV3, ForceMode.Impulse);
        }
        curCreatI++;
        // After the last entry the countdown is not reloaded and stays at or below 0. On the next
        // Update, curCreatI equals Length, so the sequence ends.
        if (curCreatI < bulletCreatPropertys.Length)
            curIntervalTm = bulletCreatPropertys[curCreatI].nextTm;
    }

    void SetBullet()
    {
        // Cleared on every shot. Nothing in this class adds to it.
        enemyDic.Clear();
        float damageRadius = CameraManager.instance.playerGun.curGunProperty.gunData.damageRadius;
        // One ray per pellet, so a gun with shrapnelNum 0 casts no rays. The fire effect below
        // still runs.
        for (int shrapnelI = 0; shrapnelI < CameraManager.instance.playerGun.curGunProperty.gunData.shrapnelNum; shrapnelI++)
        {
            Vector3 startPoint = CameraManager.instance.mainCameraTf.transform.position;
            // A damageRadius of 0 or less gives no spread, and every pellet starts at the camera
            // position.
            if (damageRadius > 0)
            {
                // For shotguns, each pellet gets a random offset inside a square of ±damageRadius
                // × 0.01 along the camera's right and up axes. With damageRadius 50, that is up to
                // ±0.5 units on each axis.
                if (CameraManager.instance.playerGun.curGunProperty.curGuntype == GameGunType.散弹枪)
                {
                    startPoint += CameraManager.instance.mainCameraTf.transform.right * UnityEngine.Random.Range(-damageRadius * 0.01f, damageRadius * 0.01f) + CameraManager.instance.mainCameraTf.transform.up * UnityEngine.Random.Range(-damageRadius * 0.01f, damageRadius * 0.01f);
                }
                else if (GamePanel.instance.comboAttackCnt >= damageRadius)
                {
                    startPoint += CameraManager.instance.mainCameraTf.transform.right * UnityEngine.Random.Range(-damageRadius * 0.01f, damageRadius * 0.01f) + CameraManager.instance.mainCameraTf.transform.up * UnityEngine.Random.Range(-damageRadius * 0.01f, damageRadius * 0.01f);
                }
                else
                {
                    // Below that, the offset sits exactly on a corner of a square of half-size
                    // comboAttackCnt × 0.01, with a random sign on each axis. With combo 20 and
                    // radius 50, the offset is (±0.2, ±0.2). The spread therefore grows with the
                    // combo until it reaches the radius.
                    float boundX = UnityEngine.Random.Range(0, 100) < 50 ? GamePanel.instance.comboAttackCnt * 0.01f : -GamePanel.instance.comboAttackCnt * 0.01f;
                    float boundY = UnityEngine.Random.Range(0, 100) < 50 ? GamePanel.instance.comboAttackCnt * 0.01f : -GamePanel.instance.comboAttackCnt * 0.01f;
                    startPoint += CameraManager.instance.mainCameraTf.transform.right * boundX + CameraManager.instance.mainCameraTf.transform.up * boundY;
                }
            }

            // The ray points along the camera's forward direction and reaches 1000 units. The
            // player and trigger layers are masked out, so the shooter and trigger volumes never
            // take a hit.
            RaycastHit[] hits = Physics.RaycastAll(startPoint, CameraManager.instance.mainCameraTf.transform.forward, 1000, ~(ConstData.PlayerLayerMask | ConstData.TriggerLayerMask));
            // RaycastAll returns hits in no set order, so they are sorted nearest first. This lets
            // the steps below keep the nearest hit on each object and apply penetration from front
            // to back.
            BubbleSort(hits);
            //去除列表相同目标
            List<RaycastHit> raycastHitList = new List<RaycastHit>();
            for (int j = 0; j < hits.Length; j++)
            {
                // Colliders are deduplicated by transform, so each object counts as one hit, even
                // where objects share a name.
                if (!isHaveSameTarget(raycastHitList, hits[j].transform))
                {
                    // Because the list is already sorted, the hit that is kept for each object is
                    // its nearest one.
                    raycastHitList.Add(hits[j]);
                }
            }
            //穿透次数
            if (raycastHitList.Count > 0)
            {
                // Penetration count: a hit is applied while throughCnt is 0 or more. With
                // throughNum 1, the first enemy brings it from 1 to 0, the second from 0 to -1,
                // and a third enemy is skipped. Up to throughNum + 1 enemies are hit.
                int throughCnt = CameraManager.instance.playerGun.curGunProperty.gunData.throughNum;
                for (int j = 0; j < raycastHitList.Count; j++)
                {
                    if (throughCnt >= 0)
                    {
                        SetAttackToObj(raycastHitList[j].collider.gameObject, raycastHitList[j]);
                        // Anything not on the enemy layer, such as a wall, still receives its hit
                        // but sets the count to -1, which stops the ray there.
                        if (raycastHitList[j].collider.gameObject.layer == ConstData.EnemyLayer)
                            throughCnt--;
                        else
                            throughCnt = -1;
                    }
                    else
                        break;
                }
            }
        }

        // The fire effect is switched on once per shot, after all pellets. This object only
        // activates it and never hides it.
        if (bulletCreatPropertys[curCreatI].fireEffect != null)
            bulletCreatPropertys[curCreatI].fireEffect.gameObject.SetActive(true);
    }

    //冒泡排序
    public  void BubbleSort(RaycastHit[] hits)
    {
        // Sorts in place in ascending order of distance from CameraManager.instance.curTransform,
        // not from the ray's start point. Each pass walks from the end and moves the nearest
        // remaining hit forward to index i. A pass with no swaps ends the sort early. For example,
        // distances [5, 2, 8] become [2, 5, 8] after the first pass, and the second pass swaps
        // nothing.
        for (int i = 0; i < hits.Length; i++)
        {
            bool swapped = false;
            for (int j = hits.Length - 2; j >= i; j--)
            {
                if (Vector3.Distance(hits[j + 1].point, CameraManager.instance.curTransform.position) < Vector3.Distance(hits[j].point, CameraManager.instance.curTransform.position))
                {
                    RaycastHit tmp = hits[j + 1];
                    hits[j + 1] = hits[j];
                    hits[j] = tmp;
                    swapped = true;
                }
            }
            if (!swapped)
                break;
        }
    }

    /// <summary>
    /// 设置敌人身体
    /// </summary>
    /// <param name="hit"></param>
    void SetEnemySiteHurt(GameObject obj, RaycastHit hit)
    {
        // The RoleBase may be on the hit collider itself, as with a body part, or on one of its
        // parents.
        if (obj.GetComponent<RoleBase>() != null)
            roleBase = obj.GetComponent<RoleBase>();
        else
            roleBase = obj.GetComponentInParent<RoleBase>();
        // A fresh AttackParam for each hit, so damage and enemySite from an earlier hit never
        // carry over.
        ap = new AttackParam();
        ap.gunType = CameraManager.instance.playerGun.curGunProperty.curGuntype;
        ap.hitPoint = hit.point;
        ap.shieldDamage = CameraManager.instance.playerGun.curGunProperty.gunData.shieldDamage;
        if (obj.CompareTag(ConstData.HeadTag))
        {
            // headDamage multiplies the base damage. For example, headDamage 2 × damage 30 = 60.
            ap.damage = CameraManager.instance.playerGun.curGunProperty.gunData.headDamage * CameraManager.instance.playerGun.curGunProperty.gunData.damage;
            ap.enemySite = EnemySite.Head;
        }
        else if (obj.CompareTag(ConstData.LeftArmTag))
        {
            ap.damage = CameraManager.instance.playerGun.curGunProperty.gunData.damage;
            ap.enemySite = EnemySite.LeftArm;
        }
        else if (obj.CompareTag(ConstData.RightArmTag))
        {
            ap.damage = CameraManager.instance.playerGun.curGunProperty.gunData.damage;
            ap.enemySite = EnemySite.RightArm;
        }
        else if (obj.CompareTag(ConstData.LeftLegTag))
        {
            ap.damage = CameraManager.instance.playerGun.curGunProperty.gunData.damage;
            ap.enemySite = EnemySite.LeftLeg;
        }
        else if (obj.CompareTag(ConstData.RightLegTag))
        {
            ap.damage = CameraManager.instance.playerGun.curGunProperty.gunData.damage;
            ap.enemySite = EnemySite.RightLeg;
        }
        else if (obj.CompareTag(ConstData.HelmetTag))
        {
            ap.damage = CameraManager.instance.playerGun.curGunProperty.gunData.damage;
            ap.enemySite = EnemySite.Helmet;
            // LookAt toward point + normal turns the spawned effect's forward axis along the
            // surface normal. The other impact effects in this class do the same.
            Transform tf = ResourcePool.Instance.Spawn(GameManager.instance.clownEnemySwordEffect, hit.point, Quaternion.identity);
            tf.LookAt(hit.point + hit.normal);

        }
        else if (obj.CompareTag(ConstData.SceneItemTag))
        {
            // A scene item hit here is handled by its own component. If a RoleBase is still found
            // above it, that role receives an AttackParam that has only gunType, hitPoint and
            // shieldDamage set.
            if (obj.GetComponent<ClownEnemyBall>() != null)
            {
                obj.GetComponent<ClownEnemyBall>().ReceiveAttack(CameraManager.instance.playerGun.curGunProperty.gunData.damage);
            }
            else if (obj.GetComponent<ClownEnemyBox>() != null)
            {
                obj.GetComponent<ClownEnemyBox>().SetDead();
            }
        }
        else
        {
            ap.damage = CameraManager.instance.playerGun.curGunProperty.gunData.damage;
            ap.enemySite = EnemySite.Body;
        }

        if (roleBase != null)
        {
            roleBase.ReceiveAttack(ap);
        }
    }

    /// <summary>
    /// 设置打击物体
    /// </summary>
    /// <param name="obj"></param>
    void SetAttackToObj(GameObject obj, RaycastHit hit)
    {
        // The handler is chosen by layer first and then by tag. Objects on other layers, or with
        // tags not listed here, receive no effect.
        if (obj.layer == ConstData.EnemyLayer)//敌方
        {
            SetEnemySiteHurt(obj, hit);
        }
        else if (obj.layer == ConstData.GroundLayer)
        {
            if (obj.CompareTag(ConstData.GroundTag))
            {
                Transform tf = ResourcePool.Instance.Spawn(GameManager.instance.bulletHoleEffect, hit.point, Quaternion.identity);
                tf.LookAt(hit.point + hit.normal);

            }
            else if (obj.CompareTag(ConstData.OilBoxTag))
            {
                // Tries the OilBox on the parent chain first, then on the object itself.
                if (obj.GetComponentInParent<OilBox>() != null)
                {
                    obj.GetComponentInParent<OilBox>().ReceiveAttack(CameraManager.instance.playerGun.curGunProperty.gunData.damage);
                }
                else if (obj.GetComponent<OilBox>() != null)
                {
                    obj.GetComponent<OilBox>().ReceiveAttack(CameraManager.instance.playerGun.curGunProperty.gunData.damage);
                }
                // Counted for every hit on an object with the oil box tag, even when no OilBox
                // component is found.
                TaskManager.instence.curShotOildrumNum++;
            }
            else if (obj.CompareTag(ConstData.IronTag))
            {
                Transform tf = ResourcePool.Instance.Spawn(GameManager.instance.ironHitEffect, hit.point, Quaternion.identity);
                tf.LookAt(hit.point + hit.normal);
            }
            else if (obj.CompareTag(ConstData.BarrelTag))
            {
                Transform tf = ResourcePool.Instance.Spawn(GameManager.instance.barrelHitEffect, hit.point, Quaternion.identity);
                tf.LookAt(hit.point + hit.normal);
                // Reads the component from hit.transform, which is not always the collider's own
                // GameObject (obj).
                if (hit.transform.GetComponent<WoodenBox>() != null)
                {
                    hit.transform.GetComponent<WoodenBox>().SetDead();
                }
            }
            else if (obj.CompareTag(ConstData.BookTag))
            {
                Transform tf = ResourcePool.Instance.Spawn(GameManager.instance.bookHitEffect, hit.point, Quaternion.identity);
                tf.LookAt(hit.point + hit.normal);
            }
            else if (obj.CompareTag(ConstData.GlassTag) || obj.CompareTag(ConstData.BoLiTag))
            {
                Transform tf = ResourcePool.Instance.Spawn(GameManager.instance.bulletHoleEffect, hit.point, Quaternion.identity);
                tf.LookAt(hit.point + hit.normal);
            }
            else if (obj.CompareTag(ConstData.SceneItemTag))
            {
                if (hit.transform.GetComponent<SceneItem>() != null)
                {
                    hit.transform.GetComponent<SceneItem>().SetDead();
                }
            }
            else if (obj.CompareTag(ConstData.FlyBullet))
            {
                if (obj.GetComponent<FlyBullet>() != null)
                {
                    obj.GetComponent<FlyBullet>().SetDead();
                }
                // Counted for every hit on an object with the FlyBullet tag, even when no
                // FlyBullet component is found.
                TaskManager.instence.curShotVenomNum ++;
            }
        }
    }

    void SetAttackToEnemy()
    {
        if (enemyDic.Count <= 0)
            return;
    }

    void Update()
    {
        // The countdown only runs while the sequence is active, so after it ends nothing happens
        // until SetInit.
        if (!isOver && isCanShoot)
        {
            if (curIntervalTm <= 0)
            {
                if (curCreatI < bulletCreatPropertys.Length)
                    CreatBullet();
                else
                {
                    isOver = true;
                    isCanShoot = false;
                }
            }
            else
                curIntervalTm -= Time.deltaTime;
        }
    }

    //是否有相同的对象
    bool isHaveSameTarget(List<RaycastHit> list, Transform target)
    {
        // A linear search, so removing repeats from n hits takes about n² comparisons.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].transform == target)
                return true;
        }
        return false;
    }

    [Serializable]
    public class bulletCreatProperty
    {
        public Transform firePoint;
        /// <summary>
        /// Seconds to wait before this entry fires. The wait is counted from the previous shot, or
        /// from SetInit for entry 0.
        /// </summary>
        public float nextTm;
        public Transform fireEffect;
        /// <summary>
        /// Where this entry's casing spawns. A null value means this shot ejects no casing.
        /// </summary>
        public Transform shellCreatPoint;
    }



    class ShootObjInfo
    {
        public EnemySite enemySite;
        public List<float> hitCnts = new List<float>();
        public Vector3 hitPoint;
    }
}
