using UnityEngine;

[ExecuteInEditMode]
public class Panel : MonoBehaviour
{

    public Material mat;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Passes the camera image through mat. ExecuteInEditMode makes this run in the editor too.
    /// </summary>
    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, mat);
    }
}
