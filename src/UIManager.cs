/*
 * Owns the HUD text and the pause, win and lose menus, and sets Time.timeScale for each of them.
 * During play Escape toggles pause. Once Win or Lose sets isEndGame, pausing stops, R loads scene
 * 1 and Escape loads scene 0. Pause gives the same toggle to callers outside the key check and
 * shares isPause with it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public PlayerController playerController;
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI countText;
    public GameObject pauseMenu;
    public GameObject winMenu;
    public GameObject loseMenu;

    private bool isPause;
    private bool isEndGame;

    private void Start()
    {
        // timeScale carries across scene loads, so it is reset here after a win or loss left it at
        // 0.
        Time.timeScale = 1f;
        UpdateHP(playerController.HP);
        UpdateCount(0);
    }
    private void Update()
    {
        InputCheck();
    }

    public void UpdateHP(float hp)
    {
        hpText.text = "HP: " + hp.ToString();
    }

    public void UpdateCount(int count)
    {
        countText.text = "Count: " + count.ToString();
    }

    private void InputCheck()
    {
        // The isEndGame check stops Escape from toggling pause after a win or loss, where Escape
        // loads scene 0 instead.
        if (Input.GetKeyDown(KeyCode.Escape) && !isEndGame)
        {
            if(!isPause)
            {
                // The pause stops time, so physics, enemies and cooldowns wait until it resumes.
                Time.timeScale = 0f;
                pauseMenu.SetActive(true);
                isPause = true;
            }
            else
            {
                Time.timeScale = 1f;
                pauseMenu.SetActive(false);
                isPause = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.R) && isEndGame)
        {
            SceneManager.LoadScene(1);
        }
        if (Input.GetKeyDown(KeyCode.Escape) && isEndGame)
        {
            SceneManager.LoadScene(0);
        }
        
        
    }

    public void Lose()
    {
        Time.timeScale = 0f;
        isEndGame = true;
        loseMenu.SetActive(true);
    }

    public void Win()
    {
        Time.timeScale = 0f;
        isEndGame = true;
        winMenu.SetActive(true);
    }


    public void Pause()
    {
        if (!isPause) 
        {
            Time.timeScale = 0f;
            isPause = true;
            pauseMenu.SetActive(true);
        }
        else
        {
            Time.timeScale = 1f;
            isPause = false;
            pauseMenu.SetActive(false);
        }
    }
   
}
