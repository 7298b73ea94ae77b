/*
 * Trigger callbacks on a building's sub-collider. On entry, an object tagged WaterItem whose
 * waterItem State is 4 is sent by ToWater to a slot position from the linked BuildInfo.poses. The
 * O2range checks run only while some building is being placed and this trigger's BuildTrigger
 * IsChecked. They return early for oxygen suppliers and for buildings other than GameManager's
 * selected one.
 */
using UnityEngine;

public class BuildDotTrigger : MonoBehaviour
{
    public BuildInfo BuildInfo;
    public BuildTrigger buildTrigger;

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("WaterItem"))
        {
            var air = other.GetComponent<WaterAir>();
            if (air.waterItem != null)
            {
                if (air.waterItem.State == 4)
                {
                    if (BuildInfo != null && BuildInfo.poses!=null && BuildInfo.poses.Length > 0)
                    {
                        // The object's name from index 15 on is parsed as a 1-based slot number,
                        // so a suffix of 2 selects poses[1].
                        air.ToWater(BuildInfo.poses[int.Parse(other.gameObject.name.Substring(15)) - 1]);
                    }
                }
            }
        }
        if (!GameManager.Instance.CurrBuild)
        {
            return;
        }
        if (buildTrigger.IsChecked)
        {
            if (other.transform.CompareTag("O2range"))
            {
                if (this.BuildInfo.O2Obj)
                {
                    return;
                }
                if (GameManager.Instance.Buildinfo != this.BuildInfo)
                {
                    return;
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!GameManager.Instance.CurrBuild)
        {
            return;
        }
        if (buildTrigger.IsChecked)
        {
            if (other.transform.CompareTag("O2range"))
            {
                if (this.BuildInfo.O2Obj)
                {
                    return;
                }
                if (GameManager.Instance.Buildinfo != this.BuildInfo)
                {
                    return;
                }
            }
        }
    }
}
