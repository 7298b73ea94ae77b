/*
 * Draws a circle of radius mRange on the attached LineRenderer, adding one point every 0.1
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestDraw : MonoBehaviour
{
    public float mRange;

    private LineRenderer m_LineRenderer;

    private float m_PerAngle;

    private void Start()
    {
        m_LineRenderer = GetComponent<LineRenderer>();

        m_PerAngle = 10f;

        StartCoroutine(DrawCircle());
    }

    private IEnumerator DrawCircle()
    {
        Vector2 circlePos = new Vector2();
        // Points at 10° steps run from 0° to 360°, so the last meets the first and closes the
        // circle; the LineRenderer needs 37 positions. With mRange 2, i = 9 gives (0, 2).
        for (int i = 0; i < 37; i++)
        {
            yield return new WaitForSeconds(0.1f);
            //x对应cos  y对应sin
            circlePos.x = mRange * Mathf.Cos(((m_PerAngle * i)) * Mathf.Deg2Rad);
            circlePos.y = mRange * Mathf.Sin(((m_PerAngle * i)) * Mathf.Deg2Rad);
            m_LineRenderer.SetPosition(i, circlePos);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
