/*
 * Drives the game-over panel: lifts its TextMeshPro labels one sort order above the panel sprite,
 * wobbles the rate and video buttons with endless DOTween rotations, and handles taps. Update
 * casts a 2D ray on each primary mouse button press and acts on the name of the collider hit: home
 * and retry hand this panel to GameScene, rate opens the store page, and video asks Common for a
 * rewarded ad.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Advertisements;

public class GameOver : MonoBehaviour
{
    public GameObject tmproTitle;
    public GameObject tmproLevel;
    public GameObject tmproLst;

    public GameObject retryBtnSpr;
    public GameObject homeBtnSpr;
    public GameObject rateBtnSpr;

    public GameObject videoBtnSpr;

    // Use this for initialization
    void Start()
    {
        int sortOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;

        tmproTitle.GetComponentInChildren<TextMeshPro>().sortingOrder = sortOrder + 1;

        tmproLevel.GetComponentInChildren<TextMeshPro>().sortingOrder = sortOrder + 1;
        tmproLst.GetComponentInChildren<TextMeshPro>().sortingOrder = sortOrder + 1;

        // A loop count of -1 repeats forever and Yoyo swings back each time, so the rate button
        // rocks between its start angle and 25 degrees, 0.3 seconds per swing.
        rateBtnSpr.transform
            .DORotate(new Vector3(0, 0, 25f), 0.3f, RotateMode.Fast)
            .SetLoops(-1, LoopType.Yoyo);

        videoBtnSpr.transform
            .DORotate(new Vector3(0, 0, -30f), 0.45f, RotateMode.Fast)
            .SetLoops(-1, LoopType.Yoyo);
    }

    public void SetTxtLevel(string _txtLevel)
    {
        tmproLevel.GetComponentInChildren<TextMeshPro>().text = _txtLevel;
    }

    public void SetTxtLst(string _txtLst)
    {
        tmproLst.GetComponentInChildren<TextMeshPro>().text = _txtLst;
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A zero direction only hits colliders lying under the tapped point itself.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit)
            {
                // Names must match the button objects exactly; a tap on any other collider does
                // nothing.
                if (hit.transform.name == "btn_home")
                {
                    Common.ClickSound();
                    GameScene.Inst.BackHome(gameObject);
                }
                else if (hit.transform.name == "btn_rate")
                {
                    Common.ClickSound();
                    Common.Rate();
                }
                else if (hit.transform.name == "btn_retry")
                {
                    Common.ClickSound();
                    GameScene.Inst.Retry(gameObject);
                }
                else if (hit.transform.name == "btn_video")
                {
                    Common.ClickSound();
                    Common.CallReward();
                }
            }
        }
    }
}
