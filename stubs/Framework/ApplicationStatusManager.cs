// Stands in for the framework's game-state switcher and its status base class (LoginStatus and
// GameStatus derive from IApplicationStatus). A switch with a fade happens once the fade-in time
// has run in frames (nothing is drawn); one without is immediate.
using UnityEngine;

public class IApplicationStatus
{
    public virtual void OnEnterStatus() { }

    public virtual void OnExitStatus() { }
}

public static class ApplicationStatusManager
{
    public static IApplicationStatus s_currentStatus;
    public static float[] s_fadeTimes = { 0, 0, 0 };

    public static void Reset()
    {
        s_currentStatus = null;
        s_fadeTimes = new float[] { 0, 0, 0 };
    }

    public static void SetFadeTime(float fadeIn, float wait, float fadeOut)
    {
        s_fadeTimes = new[] { fadeIn, wait, fadeOut };
    }

    public static void EnterStatus<T>(bool isFade = false) where T : IApplicationStatus, new()
    {
        if (isFade)
        {
            StatusFade fade = UIManager.UIRoot.AddComponent<StatusFade>();
            fade.left = s_fadeTimes[0];
            fade.done = () => EnterStatus<T>();
            return;
        }
        s_currentStatus?.OnExitStatus();
        s_currentStatus = new T();
        s_currentStatus.OnEnterStatus();
    }
}

public class StatusFade : MonoBehaviour
{
    public float left;
    public System.Action done;

    void Update()
    {
        left -= Time.unscaledDeltaTime;
        if (left > 0)
        {
            return;
        }
        Destroy(this);
        done();
    }
}
