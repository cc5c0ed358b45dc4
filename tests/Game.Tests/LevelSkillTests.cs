using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The gun skill, pause and resume, and switching guns by key, in the chapter scene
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
        LevelScene.SkillGauge(3);
        SoundManager.self.uiBtnAudioClip = new AudioClip[6];
        for (int i = 0; i < 6; i++) SoundManager.self.uiBtnAudioClip[i] = new AudioClip { name = "btn" + i };
        LevelScene.Enter(2);
        GameManager.instance.fireBallEffect = LevelScene.Prefab("FireBall");
        GameManager.instance.playerGunSkill = new[] { LevelScene.Gun("SkillGun102", GameGunType.火炮枪), LevelScene.Gun("SkillGun103", GameGunType.火炮枪) };
        LevelManager.instance.enemyLockTm = 3;
        Hud.flashEffect.SetActive(false);
        Hud.iceEffect.SetActive(false);
        return LevelManager.instance.LevelEnemys[0];
    }

    public void Dispose() { LevelScene.RemoveSkillGauge(); }

    static void Seconds(float s) { LevelScene.Frames((int)Math.Round(s * 30)); }

    static void ClickSkill() { Click(Hud.skillBtn); }

    static void Key(KeyCode key, bool down = false)
    {
        (down ? Input.down : Input.up).Add(key);
        LevelScene.Frames(1);
    }

    [Fact]
    public void GunSkill()
    {
        Enemy enemy = Enter();
        Assert.True(Hud.skill.activeSelf);
        Assert.InRange(Gauge.fillAmount, 0.3f, 0.4f);   // shown with the gun, one step a second since
        Seconds(2);
        Assert.Equal(1, Gauge.fillAmount);
        Seconds(2);
        Assert.Equal(1, Gauge.fillAmount);   // a full gauge stops filling

        // The rifle's skill locks the enemies in view; the camera turns to the locked head.
        ClickSkill();
        LevelScene.Frames(1);
        Assert.True(Hud.flashEffect.activeSelf);
        Assert.True(enemy.isLocked);
        Assert.Same(enemy, LevelManager.instance.curLockedEnemy);
        Transform view = CameraManager.instance.curTransform;
        Assert.True(Vector3.Dot(view.forward, (enemy.headPoint.position - view.position).normalized) > 0.999f);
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
        ClickSkill();
        LevelScene.Frames(1);
        Assert.False(enemy.isLocked);
        Assert.False(Hud.flashEffect.activeSelf);
        Assert.Equal(1, TaskManager.instence.curUseSkillNum);   // the press is counted all the same
        // A kill adds a step as well.
        LevelScene.ShootDead(enemy);
        Assert.True(enemy.isDead);
        Assert.Equal(1, SkillSlider.instance.addKillEnemyFuryPath);
        Assert.Equal((1 + SkillSlider.instance.addTimeFuryPath) / 3, Gauge.fillAmount);
    }

    [Fact]
    public void Skill_ShotgunThrowsAFireBomb()
    {
        Enter();
        Gun.curGunProperty.curGuntype = GameGunType.散弹枪;
        Seconds(3.1f);
        ClickSkill();
        Seconds(1.1f);   // the shotgun is put away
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
        Assert.Equal(Gun.curGunProperty.gunData.bulletMaxNum, Gun.curBulletNum);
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
        Seconds(1.8f);   // the gun put away, the ice thrown
        Assert.True(Hud.iceEffect.activeSelf);
        Assert.True(enemy.isBeForzen);
        Assert.Equal(0, enemy.animator.speed);
        Assert.Equal(hp - enemy.HP * reduce, enemy.curHp, 3);
        Assert.Equal(100, Gun.curGunI);
        Seconds(0.5f);
        Assert.Equal(0, Gun.curGunI);   // the machine gun is back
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
        Seconds(13);   // 13 s after the press the old gun is put back
        Assert.Equal(0, Gun.curGunI);
        Assert.Equal("Gun0(Clone)", Gun.curGunProperty.name);
        Assert.True(DataManager.Instance.isClick);
    }

    [Fact]
    public void PauseAndResume()
    {
        Enter();
        Seconds(1.1f);
        float fill = Gauge.fillAmount, hp = Player.instance.curHp;
        Hud.SetGamePause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Hud.pausePanel.activeSelf);
        Assert.True(Hud.notGamePauseImg.activeSelf);
        Assert.False(Hud.gamePauseImg.activeSelf);
        Seconds(10);   // nothing runs on game time: no gauge step, no enemy attack
        Assert.Equal(fill, Gauge.fillAmount);
        Assert.Equal(hp, Player.instance.curHp);

        Hud.SetGameNotPause();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Hud.pausePanel.activeSelf);
        Assert.True(Hud.gamePauseImg.activeSelf);
        Seconds(1);
        Assert.True(Gauge.fillAmount > fill);
    }

    [Fact]
    public void Pause_EscapeKeyWinAndLeaving()
    {
        Enemy enemy = Enter();
        Assert.Empty(Singleton<UIManager>.mInstance.PanelAction);
        Key(KeyCode.Escape, true);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Hud.pausePanel.activeSelf);
        Hud.SetGameNotPause();
        // Once the level is won, pausing is refused.
        LevelScene.ShootDead(enemy);
        LevelScene.Frames(2);
        Assert.Equal(GameState.Win, GameManager.instance.gamestate);
        Hud.SetGamePause();
        Key(KeyCode.Escape, true);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Hud.pausePanel.activeSelf);
        // Leaving the level's HUD never leaves time stopped (a dialogue or boss intro stops it).
        TimeScale.SetPause(true);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SwitchGunByKey()
    {
        Enter();
        Key(KeyCode.Alpha3);
        Seconds(2.1f);   // put away, drawn
        Assert.Equal(3, Gun.curGunI);
        Assert.Equal(3, Gun.oldGunI);
        Assert.Equal("Gun3(Clone)", Gun.curGunProperty.name);
        Assert.Equal(GunState.Idle, Gun.curGunStateType);
        Assert.Equal(Gun.curGunProperty.gunData.bulletMaxNum, Gun.curBulletNum);
        Assert.Single(Gun.GetComponentsInChildren<GunProperty>());
        Assert.True(Hud.skill.activeSelf);

        Key(KeyCode.F6);   // gun 15 has no skill: its button hides
        Assert.Equal(15, Gun.oldGunI);
        Assert.False(Hud.skill.activeSelf);
    }

    [Fact]
    public void SwitchGun_RefusedMidShot_TakenMidReload()
    {
        Enter();
        GamePanel.instance.SetAttack();
        GamePanel.instance.OnClickButtonUp();
        LevelScene.Frames(1);
        Assert.Equal(GunState.Shoot, Gun.curGunStateType);
        Key(KeyCode.Alpha5);
        Seconds(2.1f);
        Assert.Equal(0, Gun.curGunI);
        Assert.Equal("Gun0(Clone)", Gun.curGunProperty.name);

        // A reload is broken off by the new gun.
        Gun.SetBulletNum(false, -Gun.curBulletNum);
        GamePanel.instance.RefreshBullet();
        LevelScene.Frames(1);
        Assert.Equal(GunState.RefreshBullet, Gun.curGunStateType);
        Key(KeyCode.Alpha5);
        Seconds(2.1f);
        Assert.Equal("Gun5(Clone)", Gun.curGunProperty.name);
    }
}
