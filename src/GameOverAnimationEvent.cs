/*
 * Forwards to the linked GameOverWindow's Close, starting the ending.
 */
using UnityEngine;

public class GameOverAnimationEvent : MonoBehaviour {

    public GameOverWindow gameOverWindow;

    void AnimationEventEnd()
    {
        gameOverWindow.Close();
    }
}
