/*
 * Hangs a health bar and an alternating speech bubble over a hostage. SetPostion supplies the
 * followed Transform. Start and Update take its head point, 0.5 above its position, through the
 * main camera to the screen and through GameManager.instance.UICamera back into world space.
 * Update places the object 1 unit above that point, sizes the bar from Hostage.Instance and
 * switches between helpTalk[0] and helpTalk[1] every time seconds.
 */
using UnityEngine;

public class HostageBlood : MonoBehaviour
{
    public float time;
    float curTime;
    Vector3 headPot = Vector3.zero;
    Vector3 enemyVet = Vector3.zero;
    float vetY;
    public  Transform blood;
    public GameObject[] helpTalk;
    bool isFirstTalk;
    Transform TF;
    RaycastHit hitInfo;
    // Use this for initialization
    void Start()
    {
        isFirstTalk = true;
        curTime = time;
        // SetPostion must be called before Start, since Start reads TF without a null check.
        headPot = new Vector3(TF.position.x, TF.position.y + 0.5f, TF.position.z);  //获得敌人头部位置
        enemyVet = CameraManager.instance.mainCameraTf.WorldToScreenPoint(headPot); //通过摄像机转换为屏幕坐标
        enemyVet = new Vector3(enemyVet.x, enemyVet.y, enemyVet.z);
        enemyVet = GameManager.instance.UICamera.ScreenToWorldPoint(enemyVet);
        enemyVet.z = 1.0f; //因为屏幕是平面的 z为0 不能正确在UI坐标中显示位置
        vetY = enemyVet.y;//获得Y值
    }

    public void SetPostion(Transform tf)
    {
        TF = tf;
    }
    // Update is called once per frame
    void Update()
    {
        // The bar is resized before the TF check, so it follows Hostage.Instance even when there
        // is no target to track.
        SetHodtageBlood();
        if (TF == null)
        {
            return;
        }
        headPot = new Vector3(TF.position.x, TF.position.y + 0.5f, TF.position.z);
        enemyVet = CameraManager.instance.mainCameraTf.WorldToScreenPoint(headPot); //通过摄像机转换为屏幕坐标
        enemyVet = new Vector3(enemyVet.x, enemyVet.y, enemyVet.z);
        enemyVet = GameManager.instance.UICamera.ScreenToWorldPoint(enemyVet);
        
        transform.position = new Vector3(enemyVet.x, enemyVet.y + 1.0f, enemyVet.z);
        if (Time.timeScale == 1)
        {
            // Uses scaled deltaTime, so the timer stops while Time.timeScale is 0.
            curTime -= Time.deltaTime;
        }
        else
        {
            curTime -= Time.deltaTime;
        }
        // isFirstTalk starts true, so the first switch after time seconds shows helpTalk[1], and
        // each later switch alternates. helpTalk needs at least two entries.
        if (curTime<0)
        {
            curTime = time;
            isFirstTalk = !isFirstTalk;
            for (int i = 0; i < helpTalk.Length; i++)
            {
                if (isFirstTalk)
                {
                    helpTalk[0].SetActive(true);
                    helpTalk[1].SetActive(false);
                }
                else
                {
                    helpTalk[1].SetActive(true);
                    helpTalk[0].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 判断是否在摄像机的视野中
    /// </summary>
    /// <returns></returns>
    public bool IsInView(Vector3 worldPos, Transform enemy)
    {
        //获得当前主视角摄像机的Transform  
        Transform camTransform = CameraManager.instance.curTransform;
        //求得从目标指向当前摄像机的向量  
        Vector3 targetDir = (worldPos - camTransform.position).normalized;
        //从摄像机发出到目标的射线  
        if (Physics.Raycast(camTransform.position, targetDir, out hitInfo))
        {
            // The test fails when the first collider hit is not on ConstData.EnemyLayer or belongs
            // to a different Enemy. If the ray hits nothing, only the viewport test below decides.
            Transform ObjectHit = hitInfo.collider.transform;
            if (ObjectHit.gameObject.layer != ConstData.EnemyLayer || ObjectHit.GetComponentInParent<Enemy>() != enemy.GetComponentInParent<Enemy>())
            {
                return false;
            }
        }
        //获得物体屏幕视角坐标系（Viewport）下的坐标  
        Vector2 viewPos = CameraManager.instance.mainCameraTf.WorldToViewportPoint(worldPos);
        //视角有一个dot值  
        float dotValue = Vector3.Dot(camTransform.forward, targetDir);
        //若坐标的正负和取值满足下面情况就代表在视线里  
        if (dotValue > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
        {
            return true;
        }
        //上面的条件其中有一个不满足的话就代表不在摄像机视野内  
        return false;
    }

    public void SetHodtageBlood()
    {
        if (Hostage.Instance == null)
        {
            return;
        }
        // Width is 70 times the health fraction at a fixed height of 6, so curHp 50 of HP 100
        // gives 35.
        blood.GetComponent<RectTransform>().sizeDelta = new Vector2(Hostage.Instance.curHp / Hostage.Instance.HP * 70, 6);
    }
}
