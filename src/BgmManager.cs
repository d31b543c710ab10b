using UnityEngine;

/// <summary>
/// Plays background music by number; number n is the n-th AudioSource component on this object (0
/// title and ending, 1 stage, 2 boss, 3 final boss, 4 talk). One track plays at a time, looping.
/// </summary>
public class BgmManager : MonoBehaviour
{
    public AudioSource[] bgm;

    // Awake runs before any Start, so the title and stage managers can play a track from their Start.
    void Awake()
    {
        bgm = GetComponents<AudioSource>();
    }

    public void PlayBgm(int n)
    {
        BgmStop();
        bgm[n].loop = true;
        bgm[n].Play();
    }

    public void BgmStop()
    {
        for (int i = 0; i < bgm.Length; i++)
        {
            bgm[i].Stop();
        }
    }
}
