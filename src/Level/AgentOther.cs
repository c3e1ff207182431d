using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An agent that is not a fighter on foot (a tram car, a vehicle): it follows its blackboard's
/// patrol points and plays the sounds of its SoundSetup.
/// </summary>
public class AgentOther : Agent
{
    public class AgentSoundSetup
    {
        public List<AudioClip> Use = new List<AudioClip>();
    }

    public AgentSoundSetup SoundSetup = new AgentSoundSetup();
    private AudioSource m_audio;

    public void SoundPlay(AudioClip clip)
    {
        if (m_audio == null)
        {
            m_audio = gameObject.GetComponent<AudioSource>();
            if (m_audio == null)
            {
                m_audio = gameObject.AddComponent<AudioSource>();
            }
        }
        m_audio.clip = clip;
        m_audio.Play();
    }
}
