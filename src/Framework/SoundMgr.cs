using UnityEngine;

/// <summary>
/// Music, sound effects and guide voices, played by audio sources on a kept "SoundMgr" object.
/// Music is a Resources path; effects are clips under "Audio/Sound/", voices under "Audio/Guide/".
/// </summary>
public class SoundMgr
{
    private static SoundMgr instance;

    public static SoundMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SoundMgr();
            }
            return instance;
        }
    }

    private GameObject root;
    private AudioSource music;
    private AudioSource effect;
    private AudioSource guide;

    /// <summary>
    /// The last effect clip played.
    /// </summary>
    public string LastClip { get; private set; }

    private void Prepare()
    {
        if (root == null)
        {
            root = new GameObject("SoundMgr");
            Object.DontDestroyOnLoad(root);
            music = root.AddComponent<AudioSource>();
            effect = root.AddComponent<AudioSource>();
            guide = root.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Plays music (a Resources path), looped or once.
    /// </summary>
    public void Play(string path, bool loop)
    {
        Prepare();
        music.clip = Resources.Load<AudioClip>(path);
        music.loop = loop;
        music.Play();
    }

    public void Stop()
    {
        Prepare();
        music.Stop();
    }

    public void SetVolume(float volume)
    {
        Prepare();
        music.volume = volume;
        effect.volume = volume;
        guide.volume = volume;
    }

    public void PlayClip(string clipName)
    {
        Prepare();
        LastClip = clipName;
        effect.PlayOneShot(Resources.Load<AudioClip>("Audio/Sound/" + clipName));
    }

    public void PlayGuideClip(string voice)
    {
        Prepare();
        guide.clip = Resources.Load<AudioClip>("Audio/Guide/" + voice);
        guide.loop = false;
        guide.Play();
    }

    public void StopGuideVoice()
    {
        Prepare();
        guide.Stop();
    }
}
