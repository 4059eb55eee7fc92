using UnityEngine;

/// <summary>
/// The player's ship, tagged "Player": its score, its health and the win panel.
/// </summary>
public class Player : MonoBehaviour
{
    public TimeManager timeManager;
    public GameObject winPanel;

    public int score;
    public float health = 100;

    public void AddScore(int value)
    {
        score += value;
    }

    public void ShowWin()
    {
        winPanel.SetActive(true);
    }

    public void DecreaseDamage(float damage)
    {
        health -= damage;
    }
}
