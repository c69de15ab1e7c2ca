/*
 * A lazily created singleton component that keeps its GameObject across scene loads, caches hit
 * sound clips loaded from Resources by path, and plays them as one-shots through the AudioSource
 * that Awake adds. InitClips must run before PlayEffect, because PlayEffect plays only clips
 * already in the dictionary and silently ignores any other key.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static readonly string ROEL_HIT_1 = "Audio/hit1";
    public static readonly string ROEL_HIT_2 = "Audio/hit2";
    public static readonly string ROEL_HIT_3 = "Audio/hit3";

    private static AudioManager instance = null;
    private Dictionary<string, AudioClip> audioclipDic = new Dictionary<string, AudioClip>();
    public AudioSource audioSource;
    public bool isStopBgm;
    public bool isStopSound;

    public static AudioManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("AudioManager").AddComponent<AudioManager>();
        }
        return instance;
    }

    private void Awake()
    {
        audioSource = this.gameObject.AddComponent<AudioSource>();
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitClips()
    {
        string[] paths = { ROEL_HIT_1, ROEL_HIT_2, ROEL_HIT_3 };
        for (int i = 0; i < paths.Length; i++)
        {
            // A path with no clip in Resources returns null and is skipped, so PlayEffect with
            // that key later plays nothing.
            AudioClip clip = Resources.Load<AudioClip>(paths[i]);
            if (clip != null)
            {
                // Dictionary.Add throws on a key already present, so a second InitClips call after
                // clips were cached raises an exception.
                audioclipDic.Add(paths[i], clip);
            }
        }
    }


    public void PlayEffect(string clip)
    {
        if (isStopSound)
        {
            return;
        }
        if (audioclipDic.ContainsKey(clip))
        {
            audioSource.PlayOneShot(audioclipDic[clip]);
        }
    }

    /// <summary>
    /// Passing true sets isStopSound, so later PlayEffect calls return early, and it also stops the
    /// AudioSource; passing false only clears the flag.
    /// </summary>
    public void SetEffectOpen(bool isOpen)
    {
        isStopSound = isOpen;

        if (isOpen)
        {
            audioSource.Stop();
        }
    }

}
