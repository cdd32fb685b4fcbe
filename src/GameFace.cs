/*
 * Runs the level-select screen plus the level and timer labels through a scene-level Inst
 * singleton. Buttons under content are indexed from 0; those up to the saved highest reached level
 * show their number and hide their second child. Clicking calls BtnClicked, which ignores locked
 * levels, otherwise saves the index as current level, hides this object and starts a new game in
 * GameScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameFace : MonoBehaviour
{

    public GameObject canvasSV;
    public GameObject content;

    public Text txtLevel;

    public Text txtTime;



    public static GameFace Inst;

    /// <summary>
    /// Unlike the other singletons, this one is not kept across scene loads.
    /// </summary>
    private void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
        }
        else if (Inst != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        int maxLevel = Common.GetInt(Common.KEY_MAX_REACH_LEVEL);

        for (int i = 0; i < content.transform.childCount; i++)
        {
            Transform tr = content.transform.GetChild(i);

            // With maxLevel 2, buttons 0, 1 and 2 unlock, labelled 1 to 3; higher buttons keep
            // their second child showing.
            if (maxLevel >= i)
            {
                tr.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                tr.GetChild(1).gameObject.SetActive(false);
            }

            tr.name = "btn_" + i.ToString();

            // Copying i gives each lambda its own index instead of the shared loop variable.
            int index = i;

            tr.GetComponent<Button>().onClick.AddListener(() =>
            {
                BtnClicked(index);
            });
        }
    }

    public void SetCanvasActive(bool b)
    {
        // The unlock pass runs again because the reached level may have grown since Start.
        int maxLevel = Common.GetInt(Common.KEY_MAX_REACH_LEVEL);

        for (int i = 0; i < content.transform.childCount; i++)
        {
            Transform tr = content.transform.GetChild(i);

            if (maxLevel >= i)
            {
                tr.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                tr.GetChild(1).gameObject.SetActive(false);
            }
        }

        canvasSV.SetActive(b);
    }

    public void SetLevel(int level)
    {
        txtLevel.text = "LEVEL " + level.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }


    private void BtnClicked(int i)
    {
        int maxLevel = Common.GetInt(Common.KEY_MAX_REACH_LEVEL);

        if (i <= maxLevel)
        {
            Common.SetInt(Common.KEY_CURR_LEVEL, i);
            gameObject.SetActive(false);
            GameScene.Inst.NewGame();
        }
    }

    public void TimeUpdate(int sec)
    {
        txtTime.text = sec.ToString();
    }



}
