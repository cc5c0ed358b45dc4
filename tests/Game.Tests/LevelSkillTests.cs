using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 30, 36, 39: the gun skill, pause and resume, and switching guns by key, in the chapter scene
// LevelScene builds.
public class LevelSkillTests : World, IDisposable
{
    static PlayerGun Gun { get { return CameraManager.instance.playerGun; } }
    static GamePanel Hud { get { return GamePanel.instance; } }
    static Image Gauge { get { return SkillSlider.instance.skillSliderImg; } }

    // The level, plus what the skill reads from the prefabs and the start scene: the gauge on the
    // GamePanel's skill button (3 steps, one a second), the skill and button clips, the fire ball,
    // the two skill guns and the lock time.
    static Enemy Enter()
    {
        Boot();
        GameObject skill = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>().skill;
        SkillSlider slider = skill.AddComponent<SkillSlider>();
        slider.skillSliderImg = skill.AddComponent<Image>();
        slider.totalFuryPath = 3;
        slider.addPath = 1;
        SoundManager.self.playerSkillAc = new[] { new AudioClip { name = "skill" } };
        SoundManager.self.uiBtnAudioClip = new[] { new AudioClip { name = "btn0" }, new AudioClip { name = "btn1" } };
        LevelScene.Enter(2);
        GameManager.instance.fireBallEffect = LevelScene.Prefab("FireBall");
        GameManager.instance.playerGunSkill = new[] { LevelScene.Gun("SkillGun102", GameGunType.火炮枪), LevelScene.Gun("SkillGun103", GameGunType.火炮枪) };
        LevelManager.instance.enemyLockTm = 3;
        return LevelManager.instance.LevelEnemys[0];
    }

    // The prefab placeholders outlive a test: take the gauge off again.
    public void Dispose()
    {
        GameObject skill = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>().skill;
        UnityEngine.Object.DestroyImmediate(skill.GetComponent<SkillSlider>());
        UnityEngine.Object.DestroyImmediate(skill.GetComponent<Image>());
    }

    static void Seconds(float s) { LevelScene.Frames((int)Math.Round(s * 30)); }

    static void ClickSkill() { EventTriggerListener.Get(Hud.skillBtn.gameObject).OnPointerClick(null); }

    static void Key(KeyCode key)
    {
        Input.up.Add(key);
        LevelScene.Frames(1);
    }

    [Fact]
    public void Job30_GunSkill()
    {
        Enemy enemy = Enter();
        Assert.True(Hud.skill.activeSelf);
        Seconds(2.2f);
        Assert.Equal(2f / 3, Gauge.fillAmount, 3);
        Seconds(1);
        Assert.Equal(1, Gauge.fillAmount);
        Seconds(2);
        Assert.Equal(1, Gauge.fillAmount);   // a full gauge stops filling

        // The rifle's skill locks the enemies in view; the camera turns to the locked head.
        ClickSkill();
        LevelScene.Frames(1);
        Assert.True(Hud.flashEffect.activeSelf);
        Assert.True(enemy.isLocked);
        Assert.Same(enemy, LevelManager.instance.curLockedEnemy);
        Assert.Equal(1, TaskManager.instence.curUseSkillNum);
        Seconds(3.1f);
        Assert.False(LevelManager.instance.isLockEnemy);
        Assert.False(enemy.isLocked);
        // The gauge is emptied 5 s after use and fills again.
        Assert.Equal(1, Gauge.fillAmount);
        Seconds(2);
        Assert.Equal(0, Gauge.fillAmount);
    }

    [Fact]
    public void Skill_NeedsAFullGauge()
    {
        Enemy enemy = Enter();
        Seconds(1.5f);
        ClickSkill();
        LevelScene.Frames(1);
        Assert.False(enemy.isLocked);
        Assert.False(Hud.flashEffect.activeSelf);
        Assert.Equal(1, TaskManager.instence.curUseSkillNum);   // the press is counted all the same
        // A kill adds a step as well.
        LevelScene.Shoot();
        Assert.True(Gauge.fillAmount > 1.9f / 3);
    }

    [Fact]
    public void Skill_ShotgunThrowsAFireBomb()
    {
        Enter();
        Gun.curGunProperty.curGuntype = GameGunType.散弹枪;
        Seconds(3.1f);
        ClickSkill();
        LevelScene.Frames(3);
        Assert.Null(Gun.curGunProperty);
        Assert.True(Gun.throwBullet.gameObject.activeSelf);
        Assert.True(Player.instance.isInvincible);
        Seconds(1);
        GameObject bomb = GameObject.Find("FireBall(Clone)");
        Assert.NotNull(bomb);
        Assert.Equal(CameraManager.instance.curTransform.position, bomb.transform.position);
        // The throw over, the shotgun is drawn again with a full magazine.
        Assert.False(Gun.throwBullet.gameObject.activeSelf);
        Assert.False(Player.instance.isInvincible);
        Assert.Equal(0, Gun.curGunI);
        Assert.NotNull(Gun.curGunProperty);
    }

    [Fact]
    public void Skill_MachineGunFreezesEnemies()
    {
        Enemy enemy = Enter();
        Gun.curGunProperty.curGuntype = GameGunType.机关枪;
        float hp = enemy.curHp;
        float reduce = ConfigData.Instance().roleConfigData[0][DataManager.Instance._savePlayers.level].iceSkillReducePercent;
        Seconds(3.1f);
        ClickSkill();
        Seconds(1);
        Assert.True(Hud.iceEffect.activeSelf);
        Assert.True(enemy.isBeForzen);
        Assert.Equal(0, enemy.animator.speed);
        Assert.Equal(hp - enemy.HP * reduce, enemy.curHp, 3);
        Assert.Equal(0, Gun.curGunI);
        Seconds(7);
        Assert.False(enemy.isBeForzen);
    }

    [Fact]
    public void Skill_ArtillerySwapsInTheSkillGun()
    {
        Enter();
        Gun.curGunProperty.curGuntype = GameGunType.火炮枪;
        Seconds(3.1f);
        ClickSkill();
        LevelScene.Frames(40);
        Assert.Equal(102, Gun.curGunI);
        Assert.Equal("SkillGun102(Clone)", Gun.curGunProperty.name);
        Assert.Equal(ConfigData.Instance().gunConfigData[102][1].bulletMaxNum, Gun.curBulletNum);
        Assert.False(DataManager.Instance.isClick);   // no reload meanwhile
        Seconds(13);
        Assert.Equal(0, Gun.curGunI);
        Assert.Equal("Gun0(Clone)", Gun.curGunProperty.name);
        Assert.True(DataManager.Instance.isClick);
    }

    [Fact]
    public void Job36_PauseAndResume()
    {
        Enemy enemy = Enter();
        Seconds(1.1f);
        float fill = Gauge.fillAmount;
        Vector3 pos = enemy.transform.position;
        Hud.SetGamePause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Hud.pausePanel.activeSelf);
        Assert.True(Hud.notGamePauseImg.activeSelf);
        Assert.False(Hud.gamePauseImg.activeSelf);
        Seconds(3);
        Assert.Equal(fill, Gauge.fillAmount);
        Assert.Equal(pos, enemy.transform.position);

        Hud.SetGameNotPause();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Hud.pausePanel.activeSelf);
        Assert.True(Hud.gamePauseImg.activeSelf);
        Seconds(1);
        Assert.True(Gauge.fillAmount > fill);
    }

    [Fact]
    public void Pause_EscapeKeyAndTheWinRule()
    {
        Enter();
        Key(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Hud.pausePanel.activeSelf);
        Hud.SetGameNotPause();
        // Leaving the level's HUD never leaves time stopped.
        Hud.SetGamePause();
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        Assert.Equal(1, Time.timeScale);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GamePanel);
        // Once the level is won, pausing is refused.
        Hud.SetGameNotPause();
        Hud.isCanStop = false;
        Hud.SetGamePause();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Hud.pausePanel.activeSelf);
    }

    [Fact]
    public void Job39_SwitchGunByKey()
    {
        Enter();
        Key(KeyCode.Alpha3);
        LevelScene.Frames(40);
        Assert.Equal(3, Gun.curGunI);
        Assert.Equal(3, Gun.oldGunI);
        Assert.Equal("Gun3(Clone)", Gun.curGunProperty.name);
        Assert.Equal(GunState.Idle, Gun.curGunStateType);
        Assert.Equal(Gun.curGunProperty.gunData.bulletMaxNum, Gun.curBulletNum);
        Assert.Single(Gun.GetComponentsInChildren<GunProperty>());

        Key(KeyCode.F1);
        LevelScene.Frames(40);
        Assert.Equal(10, Gun.curGunI);
        Assert.Equal("Gun10(Clone)", Gun.curGunProperty.name);
    }

    [Fact]
    public void SwitchGun_RefusedMidShot()
    {
        Enter();
        GamePanel.instance.SetAttack();
        GamePanel.instance.OnClickButtonUp();
        LevelScene.Frames(1);
        Assert.Equal(GunState.Shoot, Gun.curGunStateType);
        Key(KeyCode.Alpha5);
        LevelScene.Frames(40);
        Assert.Equal(0, Gun.curGunI);
        Assert.Equal("Gun0(Clone)", Gun.curGunProperty.name);
    }
}
