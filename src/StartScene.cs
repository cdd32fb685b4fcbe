/*
 * Resets the ad show counter each time the start screen loads, and loads the game scene when start
 * is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;


public class StartScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Common.SetInt(Common.KEY_ADS_SHOW_COUNT, 0);
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void BtnStart()
    {
        Common.ClickSound();
        // The scene is loaded by name, so it must exist under that name in the build.
        SceneManager.LoadScene("GameScene");
    }


}
