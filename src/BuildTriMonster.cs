/*
 * Reacts to trigger contacts on this object in three ways: enemies are halted and set the player's
 * light distance, natives are made to stand, and O2range colliders mark the building being placed
 * as blocked. O2range handling acts only while a build is in progress, this buildInfo's RangeCode
 * is checked and the GameManager's current Buildinfo has table type 1. Enter and Stay tint O2Obj
 * red, and Exit tints it cyan.
 */
using UnityEngine;

public class BuildTriMonster : MonoBehaviour
{
    public  BuildInfo  buildInfo;

    public void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("Enemy") && !collision.gameObject.GetComponent<Monster>().m_IsSafeArea && !GameManager.Instance.IsResidentStation)
        {        
            // The enemy is held in Stay and marked not normal; the guard above skips this when it
            // is in its safe area or the game is at a resident station.
            collision.gameObject.GetComponent<Monster>().currentState = MonsterState.Stay;
            collision.gameObject.GetComponent<Monster>().is_Normal = false;
            // Light distance is ten times the enemy's x scale, so a monster scaled 0.5 gives 5;
            // each later enemy overwrites it.
            GameManager.Instance.PlayerData.LightDis = collision.gameObject.GetComponent<Transform>().localScale.x*10.0f;
        }
        if (collision.gameObject.CompareTag("Natives"))
        {
            collision.gameObject.GetComponent<AboriginalNatives>().Stand();
        }
        if (collision.transform.CompareTag("O2range"))
        {
            if (!GameManager.Instance.CurrBuild)
                return;

            if (!buildInfo.RangeCode.IsChecked)
                return;
            if (!GameManager.Instance.Buildinfo || GameManager.Instance.Buildinfo.BuildTable.m_Type != 1)//检测到相撞的物体是氧气生产水
                return;
            GameManager.Instance.Buildinfo.RangeCode.IsLayDown = false;
            GameManager.Instance.Buildinfo.O2Obj.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (!GameManager.Instance.CurrBuild)
            return;

        if (!buildInfo.RangeCode.IsChecked)
            return;
        if (GameManager.Instance.Buildinfo && GameManager.Instance.Buildinfo.BuildTable.m_Type != 1)//检测到相撞的物体是氧气生产水
            return;

        if (other.transform.CompareTag("O2range"))
        {
            if (!GameManager.Instance.CurrBuild)
                return;
            if (!GameManager.Instance.Buildinfo || GameManager.Instance.Buildinfo.BuildTable.m_Type != 1)//检测到相撞的物体是氧气生产
                return;
            // Leaving the range makes the current building placeable again, and its range marker
            // turns cyan.
            GameManager.Instance.Buildinfo.RangeCode.IsLayDown = true;
            GameManager.Instance.Buildinfo.O2Obj.GetComponent<SpriteRenderer>().color = new Color(0, 1, 1, 1);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (!GameManager.Instance.CurrBuild)
            return;

        if (!buildInfo.RangeCode.IsChecked)
            return;
        if (!GameManager.Instance.Buildinfo || GameManager.Instance.Buildinfo.BuildTable.m_Type != 1)//检测到相撞的物体是氧气生产水
            return;

        if (other.transform.CompareTag("O2range"))
        {
            // Stay runs every physics step while the overlap lasts, so it brings back the blocked,
            // red state even after another range's exit has turned it cyan.
            GameManager.Instance.Buildinfo.RangeCode.IsLayDown = false;
            GameManager.Instance.Buildinfo.O2Obj.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
        }
    }
    
}
