using System;
using UnityEngine;
using configData;

/// <summary>
/// 枪属性：挂在每把枪的预制体上，PlayerGun换枪时读取
/// </summary>
public class GunProperty : MonoBehaviour
{
    [NonSerialized]
    public Transform curTransform;
    /// <summary>
    /// 当前等级的枪配置，PlayerGun.SwitchGun写入
    /// </summary>
    [NonSerialized]
    public GunConfigRow gunData;

    public GameGunType curGuntype;
    public CrossType crossType;
    /// <summary>
    /// 枪模型，拔枪动作开始时显示
    /// </summary>
    public Transform gunTf;
    public Animator gunAnimator;
    /// <summary>
    /// 射击技能（发射子弹）
    /// </summary>
    public BulletCreat shootSkill;
    /// <summary>
    /// 弹壳预制体，为空则不抛弹壳
    /// </summary>
    public GameObject ShellPrefab;
    /// <summary>
    /// 普通视角与瞄准视角的位置
    /// </summary>
    public GunCreatPos gunCreatPos;

    /// <summary>
    /// 开火间隔时间
    /// </summary>
    public float fireInterValTm;
    /// <summary>
    /// 每次装填子弹数量（PlayerGun按isCanShootWhenRefreshBullet设置）
    /// </summary>
    public int bulletReloadNum;
    /// <summary>
    /// 换弹时可以开枪
    /// </summary>
    public bool isCanShootWhenRefreshBullet;
    /// <summary>
    /// 拔枪后播放射击准备动作
    /// </summary>
    public bool isHaveShowReady;
    /// <summary>
    /// 换弹后播放射击准备动作
    /// </summary>
    public bool isHaveShootReady;

    /// <summary>
    /// 待机时自动充能：进入待机addInterValTm秒后，每addSpeedTm秒加automaticAdd发子弹
    /// </summary>
    public bool isAutomaticCharge;
    public float addInterValTm;
    public float addSpeedTm;
    public int automaticAdd;

    public AudioClip shootAudioClip;
    public AudioClip shootReadyAudioClip;
    public AudioClip refreshBulletAudioClip;
    public AudioClip pullGunAudioClip;
    public AudioClip hideGunAudioClip;

    void Awake()
    {
        curTransform = transform;
    }
}

/// <summary>
/// 枪在PlayerGun下的本地位置和角度：ori普通视角，change瞄准视角
/// </summary>
[Serializable]
public class GunCreatPos
{
    public Vector3 oriPos;
    public Vector3 oriRotate;
    public Vector3 changePos;
    public Vector3 changeRotate;
}
