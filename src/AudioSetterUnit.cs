/*
 * On Awake, registers every inspector-assigned name and clip pair with MasterAgent's AudioAgent; a
 * name that is already registered keeps its first clip.
 */
using UnityEngine;





public class AudioSetterUnit : MonoBehaviour
{
	private MasterAgent Master;
	
  [System.Serializable]
  public class AudioClipEntry
  {
    public string audioName;
    public AudioClip audioClip;
  }

  public AudioClipEntry[] audioClips;
  
  public void Awake()
	{
		Master = MasterAgent.Instance;

    // 오디오 설정
    foreach (AudioClipEntry entry in audioClips)
    {
      Master.audioAgent.AddAudio(entry.audioName, entry.audioClip);
    }
	}
	
}
