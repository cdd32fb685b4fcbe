/*
 * Wraps a labelled contact point, with its text layered above its sprite. It lets callers rename
 * the contact node and read its screen rectangle or world position.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TxtContact : MonoBehaviour
{
    public GameObject contactNode;
    public GameObject tmpro;

    // Start is called before the first frame update
    void Start()
    {
        int order = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
        tmpro.GetComponentInChildren<TextMeshPro>().sortingOrder = order + 1;
    }

    public void SetTxt(string s)
    {
        tmpro.GetComponentInChildren<TextMeshPro>().text = s;
    }

    public void SetContactName(string _name)
    {
        // This name is what Physics2D hits report through transform.name.
        contactNode.name = _name;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Centres a box on the node's screen position, sized by the sprite's pixel rect. Example: node
    /// at screen (200, 300) with a 100×40 sprite gives x 150, y 280.
    /// </summary>
    public Rect GetRect()
    {
        Vector2 ps = Camera.main.WorldToScreenPoint(contactNode.transform.position);
        float sw = contactNode.GetComponent<SpriteRenderer>().sprite.rect.width;
        float sh = contactNode.GetComponent<SpriteRenderer>().sprite.rect.height;
        float x = ps.x - sw / 2;
        float y = ps.y - sh / 2;
        return new Rect(x, y, sw, sh);
    }

    public Vector2 GetPos()
    {
        // The Vector2 conversion drops z.
        return contactNode.transform.position;
    }
}
