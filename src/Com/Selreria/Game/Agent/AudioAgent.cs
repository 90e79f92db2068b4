/*
 * Keeps a name-to-clip table and plays clips through the AudioSource on MasterAgent's GameObject.
 * PlayAudio sends any name containing "bgm", or exactly "slide", to looping playback that depends
 * on UserInfo.isBGM; every other name goes to one-shot playback that depends on UserInfo.isFX. The
 * AudioSource is looked up on first use, and because only that one source is used, starting
 * background music replaces whatever clip was looping.
 */
using UnityEngine;
using Com.Selreria.Game.Agent;
using System.Collections.Generic;
using Com.Selreria.Game.Common;

namespace Com.Selreria.game.Agent
{

  public class AudioAgent : AbstractAgent
  {
    //MasterAgent에 있는 컴포넌트라서 단일 AudioSource만 재생 가능
    public AudioSource Audio_Source;
    private Dictionary<string, AudioClip> audioDictionary;
    public AudioAgent(MasterAgent masterAgent) : base(masterAgent) {
      audioDictionary = new Dictionary<string, AudioClip>();
    }

    
    private void PlaySoundEffect(AudioClip audioClip, float volume = 1.0f)
    {
      if (Audio_Source == null)
      {
        Audio_Source = Master.GetComponent<AudioSource>();
      }

      if (UserInfo.isFX)
      {
        Audio_Source.PlayOneShot(audioClip, volume);
      }
    }

    private void PlaySound(AudioClip audioClip, float volume = 1.0f)
    {
      if (Audio_Source == null)
      {
        Audio_Source = Master.GetComponent<AudioSource>();
      }

      if (UserInfo.isBGM)
      {
        Audio_Source.loop = true;
        Audio_Source.clip = audioClip;
        Audio_Source.volume = volume;
        Audio_Source.Play();
      }
      else
      {
        // With BGM turned off the source is stopped, which also ends any music already playing.
        Audio_Source.Stop();
      }
    }

    public void PlaySoundLoop(string name, bool isActive)
    {
      if (audioDictionary.ContainsKey(name))
      {
        AudioClip audioClip = audioDictionary[name];
        // Ignores the BGM setting and fetches the component on every call instead of using the
        // cached Audio_Source.
        AudioSource audioSource = Master.GetComponent<AudioSource>();

        if (isActive)
        {
          audioSource.loop = true;
          audioSource.clip = audioClip;
          audioSource.volume = 1.0f;
          audioSource.Play();
        }
        else
        {
          audioSource.Stop();
        }
      }
    }

    public void AddAudio(string name, AudioClip clip)
    {
      // Later registrations under an existing name are ignored.
      if (!audioDictionary.ContainsKey(name))
      {
        audioDictionary.Add(name, clip);
      }
    }
    public void PlayAudio(string name, float volume = 1.0f)
    {
      if (audioDictionary.ContainsKey(name))
      {
        if (name.Contains("bgm") || name.Equals("slide"))
        {
          PlaySound(audioDictionary[name], volume);
        }
        else
        {
          PlaySoundEffect(audioDictionary[name], volume);
        }
      }
      else
        MasterAgent.Instance.Log("No audio clip found - " + name);
    }
    public void stopAudio()
    {
      if(Audio_Source == null)
      {
        Audio_Source = Master.GetComponent<AudioSource>();
      }
        Audio_Source.Stop();
    }

    public float SoundLength(string name)
    {
      // An unregistered name throws KeyNotFoundException, whereas PlayAudio only logs for such a
      // name.
      return audioDictionary[name].length;
    }
  }
}
