/*
 * Drives a popup frame whose text can be set and whose wrong and right marks can be toggled.
 */
using UnityEngine;

public class Alert : MonoBehaviour
{
    public GameObject frameTxt;
    public GameObject tmpro;
    public GameObject wrongMark;
    public GameObject rightMark;

    // Use this for initialization
    void Start()
    {
        // The text gets one order above the wrong-mark sprite so it draws on top of the marks.
        int sortOrder = wrongMark.GetComponent<SpriteRenderer>().sortingOrder;

        tmpro.GetComponentInChildren<TMPro.TextMeshPro>().sortingOrder = sortOrder + 1;
    }

    public void SetTMProTxt(string _txt)
    {
        tmpro.GetComponentInChildren<TMPro.TextMeshPro>().text = _txt;
    }

    public void SetWrongMark(bool b)
    {
        wrongMark.SetActive(b);
    }

    public void SetRightMark(bool b)
    {
        rightMark.SetActive(b);
    }
}
