using UnityEngine;

public class CameraCtl : MonoBehaviour
{
    private int isforward;

    private Vector2 oposition1 = new Vector2(); 
    private Vector2 oposition2 = new Vector2();

    [HideInInspector]
    public bool OpenCtrl { get; set; } = false;

    // Use this for initialization
    void Start()
    {
        OpenCtrl = false;
        Input.multiTouchEnabled = true;
        // Persists across scene loads, so OpenCtrl is reset to false only in Start.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Zoom only runs with two or more touches while OpenCtrl is set.
        if (OpenCtrl && Input.touches.Length >1)
        {
            CameraZoom();
        }
    }
    /// <summary>
    /// 判断是否放大
    /// </summary>
    bool IsEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //主要是三步
        //1.计算两个手指第一次触碰时的距离
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        //2.再次触碰的时候
        //获取两个手指再次触碰时的距离
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        //比较两个手指到底是放大了还是缩小了
        if (leng1 < leng2)
        {
            //放大操作
            return true;
        }
        //缩小操作
        return false;
    }

    //调用缩放的方法
    void CameraZoom()
    {

        Vector2 oldTouch00 = new Vector2();//创建两个双指坐标

        Vector2 oldTouch11 = new Vector2();//创建两个双指坐标
        Vector2 oldTouch01 = new Vector2();

        Vector2 oldTouch10 = new Vector2();
        // Only the first two touches are read; an ended touch stops the loop, so the second
        // finger's move is skipped.
        for (int i = 0; i < 2; i++)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase == TouchPhase.Ended)
            {
                break;//如果触碰结束了，跳出循环
            }
            //判断触摸的状态如果是移动状态
            if (t.phase == TouchPhase.Moved)
            {
                if (i == 0)
                {
                    oldTouch00 = t.position;
                    oldTouch01 = t.deltaPosition;
                }
                else
                {
                    oldTouch11 = t.position;
                    oldTouch10 = t.deltaPosition;
                    // Compares against the positions stored on the previous frame when both fingers
                    // moved; on the first such frame these are zero.
                    if (IsEnlarge(oposition1, oposition2, oldTouch00, oldTouch11))
                    {
                        //放大操作
                        isforward = 1;
                    }
                    else
                    {
                        //缩小操作
                        isforward = -1;
                    }

                    oposition1 = oldTouch00;
                    oposition2 = oldTouch11;//记录旧位置，用于下一次判断
                }
            }
        }

        // Moves once a frame along the camera's forward axis at a speed equal to the summed finger
        // movement: deltas (3,4) and (1,-2) give 4+2=6 units per second.
        Camera.main.transform.Translate(isforward * Vector3.forward * Time.deltaTime * (Mathf.Abs(oldTouch10.x + oldTouch01.x) + Mathf.Abs(oldTouch01.y + oldTouch10.y)));
    }

    /// <summary>
    /// 呼出土地
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // Showing land also creates its collection items; leaving hides both again.
        if( other.CompareTag("Land"))
        {
            Land a = other.GetComponent<Land>();
            a.LandObj.SetActive(true);
            a.SetValue(true);
            a.CreateCollection();
        }    
    }

    /// <summary>
    /// 隐藏土地
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Land"))
        {
            Land a = other.GetComponent<Land>();
            // Land10000 is never hidden once shown.
            if (a.PreLandID == "Land10000")
                return;
            a.LandObj.SetActive(false);
            a.SetValue(false);
            a.HiddleCollection();
        }
    }
}
