/*
 * Plays short sound effects through one AudioSource on a static instance that survives scene
 * loads. Start repeats the singleton check and fetches the AudioSource, so the Play methods need
 * Start to have run.
 */
using UnityEngine;
using UnityEngine.Audio;

[RequireComponent(typeof(AudioSource))]

public class AudioPlay : MonoBehaviour {
	public static AudioPlay instance;
	[SerializeField]private AudioClip clickClip;
    [SerializeField]private AudioClip touchClip;
    [SerializeField]private AudioClip foundClip;
	public AudioSource audio;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

	// Use this for initialization
	void Start () 
	{
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(gameObject);
		
		// RequireComponent guarantees that GetComponent finds an AudioSource here.
		audio = GetComponent<AudioSource>();
	}
	
	public void PlayClick()
	{
		// PlayOneShot lets clips overlap without cutting one another off.
		audio.PlayOneShot(clickClip);
	}
	
	public void PlayTouch()
	{
		audio.PlayOneShot(touchClip);
	}

    public void PlayFound()
    {
        audio.PlayOneShot(foundClip);
    }
}
