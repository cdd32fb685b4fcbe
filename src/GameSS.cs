/*
 * Drives the level-result panel: on start it layers the title, level and list text just above the
 * panel's sprite and sets the rate button wobbling forever. Each frame it checks for a click or
 * tap, finds the 2D collider under it and picks the action by that object's name: next goes to the
 * level list, home goes back, rate opens rating. The level and list text are filled in from
 * outside through the two setters.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameSS : MonoBehaviour
{
    public GameObject tmproTitle;
    public GameObject tmproLevel;
    public GameObject tmproLst;
    public GameObject nextBtnSpr;
    public GameObject homeBtnSpr;
    public GameObject rateBtnSpr;

    // Start is called before the first frame update
    void Start()
    {
        // The text renders one sorting step above the panel's own sprite so it is drawn on top of
        // it; the panel must carry a SpriteRenderer.
        int order = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
        tmproTitle.GetComponentInChildren<TextMeshPro>().sortingOrder = order + 1;
        tmproLevel.GetComponentInChildren<TextMeshPro>().sortingOrder = order + 1;
        tmproLst.GetComponentInChildren<TextMeshPro>().sortingOrder = order + 1;

        // Rotates to 30 degrees on z in 0.3 s, then yoyos back and repeats endlessly (-1 loops).
        rateBtnSpr.transform.DORotate(new Vector3(0, 0, 30), 0.3f).SetLoops(-1, LoopType.Yoyo);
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
        if(Input.GetMouseButtonDown(0))
        {
            // A zero-direction ray only reports a 2D collider lying at the touched world point.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit)
            {
                // Matching is by exact object name, so renaming a button object in the scene stops
                // its click from working.
                if(hit.transform.name == "btn_next")
                {
                    Common.ClickSound();
                    GameScene.Inst.ShowLevels(gameObject);
                }
                else if(hit.transform.name == "btn_home")
                {
                    Common.ClickSound();
                    GameScene.Inst.BackHome(gameObject);
                }
                else if (hit.transform.name == "btn_rate")
                {
                    Common.ClickSound();
                    Common.Rate();
                }
            }
        }
    }
}
