using UnityEngine;

/// <summary>
/// A wind storm (tag "Wind"; touching it hurts the player). It starts on a circle around the
/// player, blows straight across the point where the player stood, and goes back to
/// GameManager.SpecialPool once it is as far out on the other side.
/// </summary>
public class Feng : MonoBehaviour
{
    public float Speed = 6f;

    private Vector3 direction;
    private float distanceLeft;

    /// <summary>
    /// startPos: where the wind appears; center: the point it blows through.
    /// </summary>
    public void SetCenterPos(Vector3 startPos, Vector3 center)
    {
        transform.position = startPos;
        Vector3 toCenter = center - startPos;
        toCenter.y = 0;
        direction = toCenter.normalized;
        distanceLeft = toCenter.magnitude * 2;
        gameObject.SetActive(true);
    }

    void Update()
    {
        float step = Speed * Time.deltaTime;
        transform.position += direction * step;
        distanceLeft -= step;
        if (distanceLeft <= 0)
        {
            gameObject.SetActive(false);
            if (!GameManager.Instance.SpecialPool.Contains(gameObject))
            {
                GameManager.Instance.SpecialPool.Add(gameObject);
            }
        }
    }
}
