/*
 * Logs a fixed debug message whenever a 3D collider enters this object's trigger.
 */
using UnityEngine;

public class MEnter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        Debug.Log("XXX");
    }
}
