/*
 * Declares an empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using DG.Tweening;
using UnityEngine;

public class FishWave : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
