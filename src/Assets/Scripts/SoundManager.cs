/*
 * Holds the audio clips that other scripts read, such as Player's damage and recovery sounds, and
 * plays background music on its own AudioSource, starting with the game track.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip bgmGame;
    public AudioClip bgmGameReverse;
    public AudioClip bgmTitle;
    public AudioClip damage;
    public AudioClip discard;
    public AudioClip fireEnemy;
    public AudioClip firePlayer;
    public AudioClip result;
    public AudioClip bgmBoss;
    public AudioClip bgmGameReverse2;
    public AudioClip dead;
    public AudioClip recovery;
    public AudioClip reincarnation;
    public AudioClip resultClear;

    AudioSource bgmPlayer;

    void Start()
    {
        bgmPlayer = GetComponent<AudioSource>();
        PlayBGMGame();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Each PlayBGM method assigns and plays its track only if a different clip is loaded, so
    /// repeated calls do not restart it.
    /// </summary>
    public void PlayBGMGame()
    {
        if (bgmPlayer.clip != bgmGame)
        {
            bgmPlayer.clip = bgmGame;
            bgmPlayer.Play();
        }
    }

    public void PlayBGMGameReverse()
    {
        if (bgmPlayer.clip != bgmGameReverse)
        {
            bgmPlayer.clip = bgmGameReverse;
            bgmPlayer.Play();
        }
    }

    public void PlayBGMGameReverse2()
    {
        if (bgmPlayer.clip != bgmGameReverse2)
        {
            bgmPlayer.clip = bgmGameReverse2;
            bgmPlayer.Play();
        }
    }

    public void PlayBGMBoss()
    {
        if (bgmPlayer.clip != bgmBoss)
        {
            bgmPlayer.clip = bgmBoss;
            bgmPlayer.Play();
        }
    }
}
