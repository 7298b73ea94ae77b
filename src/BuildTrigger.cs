/*
 * Drives placement feedback while a building is being placed: it colours the grid cells it touches
 * and keeps IsLayDown saying whether the spot is valid. When IsChecked is false, cells only go red
 * on enter and stay and white on exit. For table type 3 the spot is valid only while a Water
 * collider is touched, and that water's CollectionItem is stored on BuildInfo. For other types,
 * touching BuildRange or Collection blocks placement. Touched O2range objects are collected in
 * BuildInfo.O2RangeObjs, with Monitor called on each add.
 */
using UnityEngine;

public class BuildTrigger : MonoBehaviour
{
    public  bool IsChecked;
    public bool IsO2;
    /// <summary>
    /// Starts true, so the spot counts as valid until a blocking or missing collider is seen.
    /// </summary>
    public bool IsLayDown { get; set; } = true;
    public BuildInfo BuildInfo;

    private void OnTriggerEnter(Collider other)
    {
        if (!GameManager.Instance.CurrBuild)
            return;

        // An unchecked trigger only paints cells as blocked and leaves IsLayDown alone.
        if (!IsChecked)
        {
            if (other.transform.CompareTag("Grid"))
            {
                other.transform.GetComponent<SpriteRenderer>().color = Color.red;
                other.transform.GetComponent<SpriteRenderer>().sortingOrder = 3;
            }
            return;
        }

        // Type 3 flips the rule, so touching water is what makes the spot valid.
        if (BuildInfo.BuildTable.m_Type == 3)//海水提取
        {
            if (other.transform.CompareTag("Water"))
            {
                IsLayDown = true;
            }
            if (other.transform.CompareTag("Grid"))
            {
                if (IsLayDown)
                {
                    other.transform.GetComponent<SpriteRenderer>().color = Color.green;
                    // Sorting order is 4 for valid, 3 for blocked and 2 for idle, so green cells
                    // draw above red ones.
                    other.transform.GetComponent<SpriteRenderer>().sortingOrder = 4;
                }
                else
                {
                    other.transform.GetComponent<SpriteRenderer>().color = Color.red;
                    other.transform.GetComponent<SpriteRenderer>().sortingOrder = 3;
                }
            }
        }
        else
        {
            // For other types, touching an existing build range or collection point blocks
            // placement.
            if (other.transform.CompareTag("BuildRange") || other.transform.CompareTag("Collection"))
            {
                IsLayDown = false;
            }
            if (other.transform.CompareTag("Grid"))
            {
                if (IsLayDown)
                {
                    other.transform.GetComponent<SpriteRenderer>().color = Color.green;
                    other.transform.GetComponent<SpriteRenderer>().sortingOrder = 4;
                }
                else
                {
                    other.transform.GetComponent<SpriteRenderer>().color = Color.red;
                    other.transform.GetComponent<SpriteRenderer>().sortingOrder = 3;
                }
            }

            // 检查是否进入氧气生产范围内
            if (other.transform.CompareTag("O2range") && !BuildInfo.O2RangeObjs.Contains(other.transform.gameObject))
            {
                // The Contains check keeps each range object in the list once, since both Enter
                // and Stay may add it.
                BuildInfo.O2RangeObjs.Add(other.transform.gameObject);
                BuildInfo.Monitor();
            }
        }
   }

    private void OnTriggerExit(Collider other)
    {
        if (!GameManager.Instance.CurrBuild)
            return;

        if (!IsChecked)
        {
            if (other.transform.CompareTag("Grid"))
            {
                other.transform.GetComponent<SpriteRenderer>().color = Color.white;
                other.transform.GetComponent<SpriteRenderer>().sortingOrder = 2;
            }
            return;
        }
        if (BuildInfo.BuildTable.m_Type == 3)//海水提取
        {
            if (other.transform.CompareTag("Water"))
            {
                if(BuildInfo.BuildTable.m_Type == 3)
                {
                    // Leaving the water drops the stored CollectionItem, so a type 3 building has
                    // no source until Stay finds water again.
                    BuildInfo.CollectionItem = null;
                }
                IsLayDown = false;
            }
            if (other.transform.CompareTag("Grid"))
            {
                other.transform.GetComponent<SpriteRenderer>().color = Color.white;
                other.transform.GetComponent<SpriteRenderer>().sortingOrder = 2;
            
            }
        }
        else
        {
            if (other.transform.CompareTag("BuildRange") || other.transform.CompareTag("Collection"))
            {
                // Leaving a blocking collider sets IsLayDown back to true, even if another
                // blocking collider still overlaps; Stay then sets it false again on the next
                // step.
                IsLayDown = true;
            }
            if (other.transform.CompareTag("Grid"))
            {
                other.transform.GetComponent<SpriteRenderer>().color = Color.white;
                other.transform.GetComponent<SpriteRenderer>().sortingOrder = 2;

            }
            if (other.transform.CompareTag("O2range") && BuildInfo.O2RangeObjs.Contains(other.transform.gameObject))
            {
                // Range objects leave the list only in this branch, so a type 3 trigger never
                // removes what Stay added.
                BuildInfo.O2RangeObjs.Remove(other.transform.gameObject);
            }
        }
      

    }

    private void OnTriggerStay(Collider other)
    {
        if (!GameManager.Instance.CurrBuild)
            return;

        if (!IsChecked)
        {

            if (other.transform.CompareTag("Grid"))
            {
                other.transform.GetComponent<SpriteRenderer>().color = Color.red;
                other.transform.GetComponent<SpriteRenderer>().sortingOrder = 3;
            }
            return;
        }
        // Order matters here: for type 3, water first sets IsLayDown false, then the water check
        // below sets it true again and stores the CollectionItem. So the net result for water is
        // valid and for BuildRange or Collection is blocked.
        if (BuildInfo.BuildTable.m_Type == 3)//海水提取
        {
            if (other.transform.CompareTag("BuildRange") || other.transform.CompareTag("Collection") || other.transform.CompareTag("Water"))
            {                
                IsLayDown = false;
            }
           
            
        }
        if (other.transform.CompareTag("BuildRange") || other.transform.CompareTag("Collection"))
        {
            IsLayDown = false;
        }
        if (other.transform.CompareTag("Water"))
        {
            if (BuildInfo.BuildTable.m_Type == 3)
            {

                IsLayDown = true;
                BuildInfo.CollectionItem = other.GetComponent<CollectionItem>();
            }
            else
            {
                IsLayDown = false;
                
            }
        }
        if (other.transform.CompareTag("Grid"))
        {
            // Cells show green only for oxygen triggers or type 3 buildings; for any other
            // building Stay always paints touched cells red.
            if (IsO2 || BuildInfo.BuildTable.m_Type == 3)//检测到相撞的物体是氧气生产
            {
                if (IsLayDown)
                {
                    other.transform.GetComponent<SpriteRenderer>().color = Color.green;
                    other.transform.GetComponent<SpriteRenderer>().sortingOrder = 4;
                }
                else
                {
                    other.transform.GetComponent<SpriteRenderer>().color = Color.red;
                    other.transform.GetComponent<SpriteRenderer>().sortingOrder = 3;
                }
            }
            else
            {
                other.transform.GetComponent<SpriteRenderer>().color = Color.red;
                other.transform.GetComponent<SpriteRenderer>().sortingOrder = 3;
            }
            
        }
        // Unlike Enter, this runs for every building type, so type 3 triggers can also collect
        // range objects.
        if (other.transform.CompareTag("O2range") && !BuildInfo.O2RangeObjs.Contains(other.transform.gameObject))
        {
            BuildInfo.O2RangeObjs.Add(other.transform.gameObject);
            BuildInfo.Monitor();
        }

    }
}
