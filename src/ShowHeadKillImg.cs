/*
 * Shows a headshot-kill popup with a digit-sprite kill counter and hides it again.
 * ShowHeadKillMgDoThisng bumps the shared GamePanel.instance.killnum and animates the headshot
 * image only on the first kill, while SetShowKillNum draws a number and restarts the timeout.
 * Update hides the popup when the timeout runs out, or on a hurt flag once an animation has set
 * isCanBack, and OnEnable resets this state for each showing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowHeadKillImg : MonoBehaviour
{
    private Transform tf;
    //爆头击杀img
    public Transform headKilliMg;

    //爆头击杀img的放大尺度
    public Vector3 headKillMgScale;
    //爆头击杀img的摇摆尺度
    public Vector3 headKillMgRotate;
    private Vector3 curHeadKillMgRotate;
    //爆头img的放大时间
    public float doScaleTime;
    //爆头img的摇摆时间
    public float doRotateTime;
    //击杀的数量图片父物体
    public Transform killNumberObjTranPra;
    //持续时间
    public float durationTime;
    //持续时间计数器
    private float lastTimer;
    //击杀的数量图片
    public Image[] killNumbers;
    //数量图片的放大尺度
    public Vector3 killNumScale;
    //图片的原始尺度
    private Vector3 curkillNumScale;
    //数量图片放大的时间
    public float killNumScaleTime;

    /// <summary>
    /// Set only when a headshot or number animation finishes; until then Update leaves the hurt
    /// flag untouched.
    /// </summary>
    private bool isCanBack;
    void OnEnable()
    {
        curkillNumScale = killNumberObjTranPra.localScale;  
        lastTimer = 0;
        isCanBack = false;
        headKilliMg.localScale = new Vector3(1, 1, 1);
    }  
	// Use this for initialization
	void Start () {
        tf = transform;
        curHeadKillMgRotate = headKilliMg.localEulerAngles;

        // An endless 1 to 1.1 pulse of the whole popup; SetUpdate(true) runs it on unscaled time,
        // like the other tweens here.
        tf.DOScale(new Vector3(1.1f,1.1f,1.1f),0.5f).SetUpdate(true).SetLoops(-1,LoopType.Yoyo);

    }
	
	// Update is called once per frame
	void Update () {
        // Time.deltaTime is scaled, so the timeout stops while the game is paused even though the
        // tweens keep running.
        lastTimer += Time.deltaTime;
        if (lastTimer >= durationTime)
        {
            GamePanel.instance.killnum = 0;
            SetBackHeadKillMg();
        }
        if(GamePanel.instance.roleIsHurt && isCanBack)
        {
            isCanBack = false;
            GamePanel.instance.roleIsHurt = false;
            SetBackHeadKillMg();
        }
	}
    //执行操作
    public void ShowHeadKillMgDoThisng()
    {
        GamePanel.instance.killnum += 1;
        // Only the first kill of a streak, with killnum at 1, plays the headshot animation; later
        // kills just raise the count.
        if (GamePanel.instance.killnum <= 1)
        {
            
            //爆头放大
            headKilliMg.DOScale(headKillMgScale, doScaleTime).SetUpdate(true);
            //爆头摇动
            headKilliMg.DOLocalRotate(curHeadKillMgRotate + headKillMgRotate, doRotateTime, RotateMode.FastBeyond360).SetUpdate(true).SetLoops(3, LoopType.Restart).SetEase(Ease.Linear).SetUpdate(true).OnComplete(delegate ()
            {
                //摇动结束时
                headKilliMg.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.05f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate ()
                {
                    //大缩小结束
                    isCanBack = true;
                });
            });
        }
    }

    public void SetShowKillNum(int num,Sprite[] sprites)
    {
        lastTimer = 0;
        //sprite数组是代表0-9的sprite
        string str = num.ToString();
        char[] strs = str.ToCharArray();
        // A negative num would yield '-' and a negative sprite index.
        //循环几位数字
        for(int i = 0;i < strs.Length; i++)
        {
            //获取数字
            int digit = strs[i]-48;
            //给组件设置对象
            killNumbers[i].gameObject.SetActive(true);
            //图片值
            killNumbers[i].sprite = sprites[digit];
        }
        //缩放时间
        killNumberObjTranPra.DOScale(killNumScale, killNumScaleTime).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(delegate ()
        {
            killNumberObjTranPra.DOScale(curkillNumScale, killNumScaleTime).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(delegate()
            {
                //数量图片缩放结束
                isCanBack = true;
            });
        });
    }

    public void SetBackHeadKillMg()
    {
        GamePanel.instance.killnum = 0; 
        for (int i = 0; i < killNumbers.Length; i++)
        {
            killNumbers[i].gameObject.SetActive(false);
        }
        tf.gameObject.SetActive(false);
    }

}
