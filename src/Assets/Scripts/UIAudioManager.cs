using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persists across scenes. It keeps separate background and effect sources, so effects never stop
/// the looping title music.
/// </summary>
public class UIAudioManager : Singleton<UIAudioManager>
{
    // 각 오디오를 AudioClips에 추가해주는 방법 (관리가 귀찮을 수도 있음)
    // Dictionary에 오디오들을 담아서 재생하기
    Dictionary<string, AudioClip> audioDict;
    AudioSource backgroundSrc;
    AudioSource effectSrc;

    private enum UIAudioSourceType // 보여지지 않는 변수(Inspector 창에서 안 보임)
    {
        Background,
        Effect
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    // 오디오 초기화
    public void Initialize()
    {
        // Throws if the scene has no "UICanvas" carrying a SceneTransitionController.
        SceneTransitionController sceneTransition = GameObject.Find("UICanvas").GetComponent<SceneTransitionController>();

        // Built only once, so later calls keep the first clips. Keys are clip names, and a
        // duplicate name throws on Add.
        if (audioDict == null)
        {
            audioDict = new Dictionary<string, AudioClip>();

            foreach (AudioClip audio in sceneTransition.UIAudioClips)
            {
                audioDict.Add(audio.name, audio);
            }
        }
    }

    // 특정 오디오 플레이
    private void PlayUIAudioClip(string clipName, bool loop, UIAudioSourceType targetSrc)
    {
        if (targetSrc == UIAudioSourceType.Background)
        {
            // null이 아니고 해당 audio 이름이 들어왔다면
            if (audioDict != null && audioDict.ContainsKey(clipName))
            {
                // Sources are added lazily to this persistent object, so they outlast scene
                // changes.
                if (backgroundSrc == null)
                {
                    backgroundSrc = gameObject.AddComponent<AudioSource>();
                }

                backgroundSrc.loop = loop;

                // 음원 들어오기
                backgroundSrc.clip = audioDict[clipName];

                backgroundSrc.Play();
            }
        }

        else if (targetSrc == UIAudioSourceType.Effect)
        {
            // null이 아니고 해당 audio 이름이 들어왔다면
            if (audioDict != null && audioDict.ContainsKey(clipName))
            {
                if (effectSrc == null)
                {
                    effectSrc = gameObject.AddComponent<AudioSource>();
                }

                effectSrc.loop = loop;

                // 음원 들어오기
                effectSrc.clip = audioDict[clipName];

                effectSrc.Play();
            }
        }
    }

    // 특정 오디오 정지
    private void StopUIAudioClip(UIAudioSourceType targetSrc)
    {
        if (targetSrc == UIAudioSourceType.Background)
        {
            if (backgroundSrc != null)
            {
                backgroundSrc.Stop();
            }
        }
    }


    public void PlayTitle()
    {
        PlayUIAudioClip("BGM_title", true, UIAudioSourceType.Background);
    }

    public void StopTitle()
    {
        Debug.Log("Stop title");
        StopUIAudioClip(UIAudioSourceType.Background);
    }

    public void PlayDecision()
    {
        PlayUIAudioClip("decision", false, UIAudioSourceType.Effect);
    }

    public void PlayResultSound()
    {
        // Relies on didPlayerWin, which EndGame set before loading the result scene.
        if(GameStats.Instance.didPlayerWin)
            PlayUIAudioClip("result_CLEAR", false, UIAudioSourceType.Effect);
        else
            PlayUIAudioClip("result", false, UIAudioSourceType.Effect);
    }
}
