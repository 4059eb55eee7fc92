using UnityEngine;

/// <summary>
/// Slow motion for a boss's death, and the pause button. The loading screen sets the time back.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public GameObject pauseButton;

    public void SlowMotion()
    {
        Time.timeScale = 0.5f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    public void DisablePause()
    {
        pauseButton.SetActive(false);
    }
}
