/*
 * Plays short sound effects through one AudioSource owned by the persistent singleton Inst. Each
 * Play method fires its serialized clip with PlayOneShot, so overlapping sounds mix instead of
 * cutting each other off.
 */
using UnityEngine;

/// <summary>
/// RequireComponent makes sure the AudioSource that Start fetches exists on this object.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlay : MonoBehaviour
{
    //audio
    [SerializeField]
    private AudioClip clickClip;
    [SerializeField]
    private AudioClip wrongClip;
    [SerializeField]
    private AudioClip rightClip;
    [SerializeField]
    private AudioClip timeOutClip;
    [SerializeField]
    private AudioClip alertClip;
    [SerializeField]
    private AudioClip disappearClip;

    public AudioSource myAudio;

    public static AudioPlay Inst;

    /// <summary>
    /// Copies created when a scene loads again are destroyed, so Inst keeps the first object and
    /// its clips.
    /// </summary>
    private void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Inst != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        myAudio = GetComponent<AudioSource>();
    }

    public void PlayClick()
    {
        myAudio.PlayOneShot(clickClip);
    }

    public void PlayWrong()
    {
        myAudio.PlayOneShot(wrongClip);
    }

    public void PlayRight()
    {
        myAudio.PlayOneShot(rightClip);
    }

    public void PlayTimeOut()
    {
        myAudio.PlayOneShot(timeOutClip);
    }

    public void PlayAlert()
    {
        myAudio.PlayOneShot(alertClip);
    }

    public void PlayDisappear()
    {
        myAudio.PlayOneShot(disappearClip);
    }
}
