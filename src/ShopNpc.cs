/*
 * Shows a shop keeper's name label and a short speech bubble while the Player-tagged object is
 * within 7 units, and handles taps on the keeper. Entering range resets a 2.5 second timer and
 * raises RefreshShopDialog, which this object listens for while enabled to show the bubble; Update
 * hides the bubble when the timer runs out. A tap in range that is not over UI clears Buildinfo
 * and makes the BuildTipsParent panel follow the child named toggle. A tap out of range only shows
 * a notice, and leaving range stops the panel following.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class ShopNpc : MonoBehaviour
{
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text Dialog;
    [SerializeField]
    private GameObject DialogObj;
    private bool isShowDialog;
    /// <summary>
    /// Seconds left for the bubble. It keeps counting below 0, so the bubble is hidden every frame
    /// until the next greeting resets it.
    /// </summary>
    private float timer = 2.5f;
    private GameObject tipsPosObj;
    // Start is called before the first frame update
    void Start()
    {
        if (Name != null)
            Name.text = GameManager.Instance.GetLanguageByString("ShopNpc_10001");
        DialogObj.gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled shop keeper no longer shows the
        // bubble.
        GlobalEvent.AddEvent(UIEventType.RefreshShopDialog, RefreshShopDialog);
    }
    private void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshShopDialog, RefreshShopDialog);
    }
    private void RefreshShopDialog(params object[] args)
    {
        DialogObj.gameObject.SetActive(true);
        Dialog.text = GameManager.Instance.GetLanguageByString("DiaD_20025");
    }
    private void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            DialogObj.gameObject.SetActive(false);
        }
        // The greeting fires once per entry into range, guarded by isShowDialog.
        if (Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Player").transform.position) < 7f)
        {
            Name.gameObject.SetActive(true);
            if (!isShowDialog)
            {
                timer = 2.5f;
                GlobalEvent.DispatchEvent(UIEventType.RefreshShopDialog);
                isShowDialog = true;
            }

            if (Input.GetMouseButtonDown(0))
            {
                foreach (var item in RaycastAll())
                {
                    // A tap counts only when a hit carries the ShopNPC tag and CheckUiObject
                    // reports false.
                    if (item.transform.CompareTag("ShopNPC") && !CheckUiObject())
                    {
                        GameManager.Instance.Buildinfo = null;
                        if (UIManager.s_UIs.ContainsKey("BuildTipsWindow") && UIManager.s_hideUIs.ContainsKey("BuildTipsWindow"))
                        {

                        }
                        // Remembers the anchor child; the block below then keeps the panel over it
                        // each frame.
                        tipsPosObj = transform.Find("toggle").gameObject;

                    }
                }
            }
            if (GameManager.Instance.BuildTipsParent && tipsPosObj)
            {
                Vector2 pos = Vector2.zero;
                // Converts the world point to a screen point, then to a local point in the panel
                // parent's RectTransform through the UI camera, so the panel sits over the keeper.
                Vector2 v2Pos = Camera.main.WorldToScreenPoint(tipsPosObj.transform.position);
                RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.Instance.BuildTipsParent.transform.parent.GetComponent<RectTransform>(),
                 v2Pos, GameManager.Instance.UICamera, out pos);
                GameManager.Instance.BuildTipsParent.GetComponent<RectTransform>().anchoredPosition3D = pos;
            }

        }
        else
        {
            Name.gameObject.SetActive(false);
            if (Input.GetMouseButtonDown(0))
            {
                foreach (var item in RaycastAll())
                {
                    if (item.transform.CompareTag("ShopNPC") && !CheckUiObject())
                    {
                        GameManager.Instance.Buildinfo = null;
                        // Out of range the tap only posts the Shop_10001 notice for 1.8 seconds.
                        GUIData.AddNotifyData(GameManager.Instance.GetLanguageByString("Shop_10001"), 1.8f, false);

                    }
                }
            }
            if (GameManager.Instance.BuildTipsParent && tipsPosObj)
            {
                tipsPosObj = null;

            }
            // Re-arms the greeting for the next approach.
            isShowDialog = false;
        }

       
    }
    #region 事件监听
    /// <summary>
    /// 获取点击的所有
    /// </summary>
    /// <returns></returns>
    RaycastHit[] RaycastAll()
    {
        // Reads touch 0 when there is one, otherwise the mouse position.
        Vector3 screenPos = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Ray ray = Camera.main.ScreenPointToRay(screenPos);

        RaycastHit[] hit = Physics.RaycastAll(ray);

        return hit;
    }
    RaycastHit Raycast()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
        RaycastHit hit;
        Physics.Raycast(ray, out hit);
        return hit;
    }
    private bool isOnUI = false;
    /// <summary>
    /// 检测是否点击到UI
    /// </summary>
    /// <returns></returns>
    bool CheckUiObject()
    {
        isOnUI = false;
        // Returns true early when a touch beginning this frame is over an EventSystem object.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) ||
           (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began ||
            Input.GetTouch(1).phase == TouchPhase.Began)))
        {
            if (Input.touchCount > 0) //移动端
            {

                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    isOnUI = true;
                    return isOnUI;
                }
            }
            else//电脑端
            {
                isOnUI = false;

            }
        }


        // Also reports true when a 2D collider tagged ShopNPC lies under the mouse world point;
        // the tap handler then ignores the tap.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null && hit.collider.gameObject.tag == "ShopNPC")
        {
            isOnUI = true;



        }
        return isOnUI;
    }

    #endregion

}
