/*
 * Plays sound effects and background music in response to messages, loading clips from Resources
 * on first use and caching them by Audio key. Effects play on AudioSource objects spawned from a
 * pool created at awake, while music plays on one AudioSource added to this object. A saved mute
 * flag can mute both channels at awake, and mute messages later switch each channel separately.
 * Looping effects are remembered so StopFX can stop and despawn them, and one-shot effects despawn
 * themselves after a timer.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioController : MessageListener
{
    private const string AudioSourceObjectName = "AudioSource";
    private const string SoundDirectory = "Audio/";
    /// <summary>
    /// Compared with the pool's Count using &gt;=, so an effect still spawns when Count equals 20.
    /// </summary>
    private const int SOUND_PLAY_LIMIT_COUNT = 20;

    private PathologicalGames.SpawnPool _spawnPool;

    private bool _muteFX = false;
    private bool _muteBGM = false;

    private Dictionary<Audio, AudioClip> _audioDic = new Dictionary<Audio, AudioClip>();

    /// <summary>
    /// Only the latest looping effect is kept here, and StopFX acts on that one alone.
    /// </summary>
    private Transform _currentAudioSource;
    private AudioSource _bgmClip;
    private Audio _currentBGM;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();

        gameObject.AddComponent<AudioSource>();
        _bgmClip = GetComponent<AudioSource>();

        _spawnPool = PoolManager.Pools.Create("SoundsSource", gameObject);
        GameObject audioSource = Resources.Load<GameObject>(AudioController.SoundDirectory + AudioController.AudioSourceObjectName);
        if (null != audioSource)
        {
            // Spawn in PlayFX finds the prefab by this registration.
            _spawnPool.CreatePrefabPool(new PrefabPool(audioSource.transform));
        }
            
        // Only a saved value of 1 mutes; any other value keeps both channels audible.
        if (SaveManager.GetInt(SaveManager.SaveType.AudioMute) == 1)
        {
            _muteFX = true;
            _muteBGM = true;
            PauseBGM();
        }
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();
        AddListener(MessageID.Audio_PlayFX);
        AddListener(MessageID.Audio_PlayBGM);
        AddListener(MessageID.Audio_MuteFX);
        AddListener(MessageID.Audio_MuteBGM);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);
        switch (msgID)
        {
            case MessageID.Audio_PlayFX:
                PlayFX((Audio)data, false);
                break;
            case MessageID.Audio_PlayBGM:
                PlayBGM((Audio)data);
                break;
            case MessageID.Audio_MuteFX:
                _muteFX = (bool)data;
                break;
            case MessageID.Audio_MuteBGM:
                _muteBGM = (bool)data;
                if (_muteBGM)
                    PauseBGM();
                else
                    UnPauseBGM();
                break;
        }
    }

    /// <summary>
    /// Any cached entry is dropped and reloaded; the path is the directory plus the enum name, so
    /// Audio.X loads "Audio/X".
    /// </summary>
    void PreLoadAudio(Audio fx)
    {
        if (_audioDic.ContainsKey(fx))
            _audioDic.Remove(fx);

        AudioClip clip = Resources.Load<AudioClip>(SoundDirectory + fx);
        if (null != clip)
            _audioDic.Add(fx, clip);
    }

    void PlayFX(Audio fx, bool loop, bool force = false)
    {
        if (_muteFX == true)
        {
            return;
        }

        // OnMessage always passes false for force, so effects started by messages always obey the
        // limit.
        if (SOUND_PLAY_LIMIT_COUNT >= _spawnPool.Count || force)
        {
            AudioClip clip = null;

            if (!_audioDic.TryGetValue(fx, out clip))
            {
                // A missing clip is not stored, so the retry lookup fails and nothing is spawned.
                PreLoadAudio(fx);

                if (!_audioDic.TryGetValue(fx, out clip))
                {
                    Debug.LogError("PlayFX - Not Loaded:" + fx);
                    return;
                }
            }

            var audioSourceObject = _spawnPool.Spawn(AudioSourceObjectName);
            var source = audioSourceObject.GetComponent<AudioSource>();
            if (null != source)
            {
                if (loop)
                {
                    source.clip = clip;
                    source.loop = true;
                    source.Play();

                    _currentAudioSource = audioSourceObject;
                }
                else
                {
                    source.PlayOneShot(clip);
                    // An empty tween serves as a timer: a 1.5 s clip is despawned after 1.7 s.
                    // SetUpdate(true) runs it on unscaled time, so a zero time scale does not hold
                    // the source.
                    DOTween.To((x) => { }, 0, 0, clip.length + 0.2f).SetUpdate(true).OnComplete(() =>
                    {
                        _spawnPool.Despawn(audioSourceObject);
                    });
                }
            }
        }
    }

    public void StopFX()
    {
        if (null != _currentAudioSource)
        {
            AudioSource audioSource = _currentAudioSource.GetComponent<AudioSource>();
            // Stop runs before Despawn so the looping sound does not keep playing on a pooled
            // object.
            audioSource.Stop();

            _spawnPool.Despawn(_currentAudioSource);
            _currentAudioSource = null;
        }
    }

    void PlayBGM(Audio bgm)
    {
        // Asking for the track that is already current does nothing, so it is not restarted.
        if (_currentBGM.Equals(bgm))
            return;

        _currentBGM = bgm;
        _bgmClip.Stop();

        if (Audio.None != bgm)
        {
            AudioClip clip = null;
            if (!_audioDic.TryGetValue(bgm, out clip))
            {
                PreLoadAudio(bgm);
                _audioDic.TryGetValue(bgm, out clip);

                // A failed lookup leaves clip null, and the current track stays recorded although
                // nothing plays.
                if (null == clip)
                {
                    Debug.LogError("PlayBGM - Not Loaded:" + bgm);
                    return;
                }
            }

            _bgmClip.clip = clip;
            _bgmClip.loop = true;
            _bgmClip.Play();
            _bgmClip.volume = 0.4f;

            // The clip is set and started, then paused, so a later unmute can resume it with
            // UnPauseBGM.
            if (_muteBGM == true)
            {
                _bgmClip.Pause();
            }
        }
    }

    public void PlayBGM()
    {
        // Replays the current clip without checking the mute flag.
        _bgmClip.Play();
    }

    public void UnPauseBGM()
    {
        _bgmClip.UnPause();
    }

    public void PauseBGM()
    {
        _bgmClip.Pause();
    }

    public void StopBGM()
    {
        // Resetting to None lets the same track be started again by PlayBGM(Audio).
        _currentBGM = Audio.None;
        _bgmClip.Stop();
    }
}
