/*
 * Manages game audio: one music AudioSource that cycles through six tracks, plus effect sounds
 * that each get a pool of AudioSources loaded from Resources. Init takes both volumes from
 * GameOption, registers the effect clips through SetSoundList and AddEffectSound, then starts the
 * music rotation. PlaySound and StopSound only mark a name in a request dictionary, and Update
 * applies those marks once per frame through ProcessPlaySound and ProcessStopSound, so several
 * requests for one name between two Updates become one playback. The music rotation chains itself
 * with Invoke timed to the current clip length, and CancelInvoke runs before each new Invoke so
 * that only one rotation timer is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using Sysanex;

/// <summary>
/// Holds all audio state on one GameObject; PlayButtonClick reaches it through the static Instance
/// from the base class.
/// </summary>
public class SoundManager:SingletonMono_Destroyable<SoundManager>
{
    /// <summary>
    /// Music source, assigned from outside this class; Init, SetBGMVolume and PlayBGM use it
    /// without a null check, so it must be set before Init runs.
    /// </summary>
    public AudioSource bgm;

    bool isInited;
    /// <summary>
    /// Keyed by the effect name given to AddEffectSound; the value holds that clip's AudioSource
    /// pool and volume factor. PlaySound checks this dictionary, so a name that never loaded is
    /// ignored.
    /// </summary>
    Dictionary<string, AudioSourceInfo> audioSourceDict = new Dictionary<string, AudioSourceInfo>();
    /// <summary>
    /// Next pool slot to use for each name; ProcessPlaySound advances it round-robin and wraps it
    /// to 0.
    /// </summary>
    Dictionary<string, int> audioSourceIndexDict = new Dictionary<string, int>();
    /// <summary>
    /// Play requests: true means the name was requested since the last Update. AddEffectSound seeds
    /// each name as false, and Update clears the whole dictionary after processing.
    /// </summary>
    Dictionary<string, bool> playSoundDict = new Dictionary<string, bool>();
    /// <summary>
    /// Stop requests: any key present is stopped in Update, whatever its value.
    /// </summary>
    Dictionary<string, bool> stopSoundDict = new Dictionary<string, bool>();
    /// <summary>
    /// Per-name mode: true plays on the next slot even if that slot is still sounding, restarting
    /// it; false skips the request while that slot is busy.
    /// </summary>
    Dictionary<string, bool> compulsionPlayDict = new Dictionary<string, bool>();

    List<AudioSource> pauseList=new List<AudioSource>();
    List<float> pauseTimeList=new List<float>();


    /// <summary>
    /// Base effect volume, multiplied by each clip's volumeFactor at play time; SetEffectVolume
    /// replaces it during Init.
    /// </summary>
    float effectVolume = 0.05f;
    float bgmVolume = 0.5f;
    float pauseBGMVolume;
    /// <summary>
    /// Every call in SetSoundList uses this as the pool size, so with 2 a third quick request for
    /// one name lands on slot 0 again.
    /// </summary>
    int maxPlaySound = 2;                         // 동시에 재생하는 최대 효과음 수


    /// <summary>
    /// SetBGM stores the full resource path here, even when loading fails.
    /// </summary>
    string playingBGM=string.Empty;
    /// <summary>
    /// Holds the bare track name in the rotation branch of PlayBGM but the full "Sound/Music/..."
    /// path in the explicit branch; IsPlayingBGM matches substrings, so either form works there.
    /// </summary>
    string bgmPath=string.Empty;

    bool USE_ASSET_BUNDLE=false;

    /// <summary>
    /// Call once after bgm is set. A second call re-runs SetSoundList, but AddEffectSound returns
    /// early for names already registered, so no extra pools are made.
    /// </summary>
    public void Init()
    {

        // Looping stays off because the track change is driven by the Invoke timer in PlayBGM.
        bgm.loop=false;
        // -1 makes both setters read the slider values from GameOption.
        SetBGMVolume(-1);
        SetEffectVolume(-1);

        SetSoundList();

        // An empty name selects the rotation branch, starting from currentPlayBGMIndex.
        PlayBGM(string.Empty,0,true,0.3f);

    }

    /// <summary>
    /// Index of the next rotation track, kept in 0..5 by PlayBGM.
    /// </summary>
    int currentPlayBGMIndex=0;
    /// <summary>
    /// Drains the requests queued by PlaySound and StopSound once per frame, so callers never touch
    /// the AudioSources directly.
    /// </summary>
    void Update()
    {

        if (null == playSoundDict)
        {
            return;
        }

        bool isPlaySound = false;
        bool isStopSound=false;

        // Only true entries play; the false entries seeded by AddEffectSound are skipped.
        foreach (KeyValuePair<string, bool> item in playSoundDict)
        {
            if (true == item.Value)
            {
                ProcessPlaySound(item.Key);

                isPlaySound = true;
            }
        }

        // Every queued name is stopped; StopSound stores false, so the value is not checked here.
        foreach (KeyValuePair<string, bool> item in stopSoundDict)
        {
            ProcessStopSound(item.Key);

            isStopSound = true;
        }




        // Clearing happens after the loops because changing a Dictionary while enumerating it
        // throws. Clearing also drops the seeded false entries, and PlaySound re-adds keys through
        // the indexer.
        if (true == isPlaySound)
        {
            playSoundDict.Clear();
        }


        if (true == isStopSound)
        {
            stopSoundDict.Clear();
        }
    }


    /// <summary>
    /// Registers each effect clip by name and folder; AddEffectSound joins them into the resource
    /// path, e.g. "Sound/UI/" + "Button Click" gives "Sound/UI/Button Click". A name whose clip
    /// fails to load stays unregistered, so later PlaySound calls for it do nothing.
    /// </summary>
    public  void SetSoundList()
    {
        // UI and music-effect clips use volume factor 1.0, while the unit clips below use 0.5.
        AddEffectSound("Button Click", "Sound/UI/", maxPlaySound, 1.0f);
        AddEffectSound("MUSIC_EFFECT_Orchestral_Battle_Negative_stereo", "Sound/MusicEffect/", maxPlaySound, 1.0f);
        AddEffectSound("MUSIC_EFFECT_Orchestral_Battle_Neutral_stereo", "Sound/MusicEffect/", maxPlaySound, 1.0f);

        // Each call adds maxPlaySound AudioSource components to this GameObject, so the component
        // count grows with the number of clips that load.
        AddEffectSound("gold", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("dragonfire", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("sword-ring", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("frozen", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("ShieldHit", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("Lazer3", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("laser1", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("laser", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("lightning_impact", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("electric-zap", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("electric shock", "Sound/Unit/", maxPlaySound, 0.5f);

        AddEffectSound("axe", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("bite-small", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("bite", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("bow-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("bow-puny-fire-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("bow-puny-fire", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("bow-puny-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("bow-puny", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("bow", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("cave-in", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("claws", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("club", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("crossbow-fire-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("crossbow-fire", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("crossbow-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("crossbow", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("dagger-swish", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("dart", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("dragonstick-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("dragonstick", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("entangle", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("explosion", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("fanfare-short", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("fire", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("fist", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("flail-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("flail", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("flame-big-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("flame-big", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("fuse", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("groan", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("gunshot", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("hatchet-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("hatchet", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("heal", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("hiss-big", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("hiss-die", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("hiss-hit", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("hiss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("knife", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("lightning-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("lightning", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("mace", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-dark-big-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-dark-big", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-dark-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-dark", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-faeriefire-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-faeriefire", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-holy-1", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-holy-2", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-holy-3", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-holy-4", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-holy-miss-1", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-holy-miss-2", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-holy-miss-3", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-holy-miss-4", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-missile-1-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-missile-1", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-missile-2-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-missile-2", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-missile-3-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-missile-3", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-thorns-1", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-thorns-2", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-thorns-miss-1", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magic-thorns-miss-2", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("magicmissile", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("melee-fire", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("miss-1", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("miss-2", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("miss-3", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("net", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("petrified", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("pincers", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("poison", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("potion", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("rumble", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("sling-big-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("sling-big", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("sling-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("sling", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("slowed", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("spear-skill", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("spear", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("staff", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("sword-1", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("tail", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("throw-1", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("throw-2", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("throw-3", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("throw-4", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("throwing-knife-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("throwing-knife", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("thunderstick-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("thunderstick", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("torch-miss", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("torch", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("ugg", "Sound/Unit/", maxPlaySound, 0.5f);

        AddEffectSound("wail-long", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("wail-sml", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("wail", "Sound/Unit/", maxPlaySound, 0.5f);
        AddEffectSound("water-blast", "Sound/Unit/", maxPlaySound, 0.5f);



    }



    /// <summary>
    /// Plays the click, then hides the tooltip only once GameManager reports itself initialised, so
    /// it can be called before the tooltip exists.
    /// </summary>
    public static void PlayButtonClick()
    {
        Instance.PlaySound("Button Click");

        if (GameManager.IsInited() == true)
        {
            ToolTip.Instance.Hide();
        }
    }

    /// <summary>
    /// Queues an effect by name. The sound starts when this component's Update next runs, not
    /// inside this call.
    /// </summary>
    public void PlaySound(string name)
    {
        if (audioSourceDict == null)
        {
            return;
        }

        AudioSourceInfo sourceInfo;
        // Unregistered names return without queuing anything.
        if(!audioSourceDict.TryGetValue(name, out sourceInfo))
        {
            return;
        }

        // The indexer adds the key again after Update has cleared the dictionary. Repeated calls
        // before the next Update only set true again, so they give a single playback.
        playSoundDict[name] = true;
    }

    /// <summary>
    ///     볼륨 설정,-1이 들어오면 option에서 세팅한 값으로 설정됨
    ///     0~1
    /// </summary>
    /// <param name="volume"></param>
    public void SetBGMVolume(float volume = -1)
    {

        // With music switched off in the options, the volume becomes 0 whatever argument was
        // passed. -1 reads the slider value, and any other value is used as given.
        if (GameOption.GetOptionValue(eOptionType.BackgroundSoundOnOff) == 0)
        {
            bgmVolume=0;
        }
        else if (volume == -1)
        {
            bgmVolume=GameOption.GetOptionSliderValue(eOptionType.BackgroundSoundVolume);
        }
        else
        {
            bgmVolume=volume;
        }

        // PlayBGM later sets bgm.volume straight from the slider option, so a value set here lasts
        // only until the next PlayBGM call.
        bgm.volume=bgmVolume;
    }

    /// <summary>
    ///     볼륨 설정,-1이 들어오면 option에서 세팅한 값으로 설정됨
    ///     0~1
    /// </summary>
    /// <param name="volume"></param>
    public void SetEffectVolume(float volume = -1)
    {
        // Same rule as SetBGMVolume, but no AudioSource is touched. The new value applies at the
        // next ProcessPlaySound, and sounds already playing keep their old volume.
        if (GameOption.GetOptionValue(eOptionType.EffectSoundOnOff) == 0)
        {
            effectVolume = 0;
        }
        else if (volume == -1)
        {
            effectVolume= GameOption.GetOptionSliderValue(eOptionType.EffectSoundVolume);
        }
        else
        {
            effectVolume=volume;
        }

    }




    /// <summary>
    /// Target of Invoke, which finds the method by its name string, so renaming it silently breaks
    /// the rotation.
    /// </summary>
    void PlayBGMusic()
    {
      PlayBGM(string.Empty,0,true,0.3f);
    }

    /// <summary>
    /// An empty bgmFile plays the next rotation track and schedules the one after it. A named file
    /// plays once from startTime with no timer, so the rotation stays stopped until PlayBGM is
    /// called again with an empty name.
    /// </summary>
    public void PlayBGM(string bgmFile = "", float startTime = 0, bool loop = true,float volumnFactor=0.3f)
    {
        if (bgmFile == string.Empty)
        {
            // Cancels the pending rotation timer before the on/off check, so switching music off
            // also ends the chain.
            CancelInvoke();
            //서브 BGM은 off일때 재생 되지 않음
            if (GameOption.GetOptionValue(eOptionType.BackgroundSoundOnOff) == 0)
            {
                return;
            }
            // Maps the index to a track name; any value outside 0..5 would keep the previous
            // bgmPath.
            switch (currentPlayBGMIndex)
            {
               case 0: bgmPath="gwendolyn"; break;
               case 1: bgmPath="ruins"; break;
               case 2: bgmPath="the_longest_night"; break;
               case 3: bgmPath="new_thingy_edit"; break;
               case 4: bgmPath="6_East_Meets_West"; break;
               case 5: bgmPath="Merry_Monsters"; break;
            }

            // Advance and wrap, e.g. index 5 plays "Merry_Monsters" and leaves 6, which resets to
            // 0, so "gwendolyn" comes next.
            currentPlayBGMIndex++;
            if (currentPlayBGMIndex >= 6)
            {
                currentPlayBGMIndex=0;
            }
            // For example, index 1 loads "Sound/Music/ruins". If the load fails, SetBGM keeps the
            // old clip, so the previous track plays again.
            SetBGM("Sound/Music/"+bgmPath);
            bgm.volume=GameOption.GetOptionSliderValue(eOptionType.BackgroundSoundVolume);
            bgm.loop=false;

            CancelInvoke();
            bgm.Play();
            // The delay equals the clip length in seconds and playback starts at 0, so PlayBGMusic
            // fires as the track ends. GetCurrentBGMPlayTime reads bgm.clip, so a clip must be
            // loaded by now.
            Invoke("PlayBGMusic",GetCurrentBGMPlayTime());
        }
        else// 재생할 bgm이 지정되있는 경우 이 값을 우선으로 재생
        {
            // Here bgmPath keeps the full path, unlike the rotation branch.
            bgmPath="Sound/Music/"+bgmFile;
            SetBGM(bgmPath);
            bgm.volume=GameOption.GetOptionSliderValue(eOptionType.BackgroundSoundVolume);

            bgm.loop=false;
            // startTime is a position in seconds within the clip.
            bgm.time=startTime;
            // Cancels any rotation timer so it cannot replace this track when it fires.
            CancelInvoke();
            bgm.Play();
        }
    }

    /// <summary>
    /// Full clip length in seconds; the current playback position is not subtracted.
    /// </summary>
    public float GetCurrentBGMPlayTime()
    {
        return bgm.clip.length;
    }

    /// <summary>
    /// Substring match on bgmPath, e.g. "ruins" matches both "ruins" and "Sound/Music/ruins". An
    /// empty bgmName matches any path while music is playing.
    /// </summary>
    public bool IsPlayingBGM(string bgmName)
    {
        if (bgm.isPlaying == true)
        {
            if(bgmPath.Contains(bgmName))
            {
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }
    }

  /// <summary>
  /// Returns false only while music is playing and bgmPath contains "defeat"; in every other case
  /// it returns true.
  /// </summary>
  public bool IsPlayingBGM()
  {
      if (bgm.isPlaying == true)
      {
    if(bgmPath.Contains("defeat"))
          return false;
          return true;
      }
      else
      {
          return true;
      }
  }
    /// <summary>
    /// Stopping also cancels the rotation timer, so the next track does not start later.
    /// </summary>
    public void StopBGM()
    {
      if(bgm!=null)
      {
        bgm.Stop();
        CancelInvoke();
      }
      // GetComponent returns the first AudioSource on this GameObject, and its position is reset
      // to 0.
      if(GetComponent<AudioSource>()!=null)
      {
        GetComponent<AudioSource>().time=0;
      }
    }

    /// <summary>
    /// Loads the clip synchronously from Resources; a failed load leaves bgm.clip unchanged.
    /// </summary>
    public void SetBGM(string respath)
    {
        playingBGM = respath;
        AudioClip clip = Resources.Load(respath, typeof(AudioClip)) as AudioClip;

        if (clip == null)
            return;

        bgm.clip = clip;
    }

    /// <summary>
    /// Creates a pool of maxsound AudioSources for one clip and registers the name in the
    /// audioSourceDict, audioSourceIndexDict, playSoundDict and compulsionPlayDict dictionaries
    /// together. A name that is already present returns at once, and a clip that fails to load
    /// returns before anything is registered.
    /// </summary>
    public void AddEffectSound(string name, string respath, int maxsound, float volumeFactor = 0.5f,bool _compulsion=true,bool _loop=false)
    {
        AudioSourceInfo sourceInfo;
        if (audioSourceDict.TryGetValue(name, out sourceInfo) == true)
        {
            return;
        }

        sourceInfo = new AudioSourceInfo();

        // 파일명까지 붙인 리소스 경로 구함
        respath = respath + name;

        AudioClip clip = Resources.Load(respath, typeof(AudioClip)) as AudioClip;

        if (clip == null)
        {
            return;
        }

        sourceInfo.volumeFactor = volumeFactor;

        List<AudioSource> sourceList = new List<AudioSource>();

        for (int i = 0; i < maxsound; i++)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();

            source.clip=clip;
            source.volume = 0;
            source.loop = _loop;
            // Each source starts playing silently at volume 0, so isPlaying stays true until the
            // clip ends. A name with _compulsion false therefore skips requests until that silent
            // run finishes.
            source.Play();
            source.time = 0;

            sourceList.Add(source);
        }

        sourceInfo.sourceList = sourceList;

        // These entries are added together because ProcessPlaySound needs a name in
        // audioSourceDict, audioSourceIndexDict and compulsionPlayDict before it plays.
        audioSourceDict.Add(name, sourceInfo);
        audioSourceIndexDict.Add(name, 0);
        playSoundDict.Add(name, false);
        compulsionPlayDict.Add(name,_compulsion);
    }


    


    /// <summary>
    ///     음성 정지
    /// </summary>
    /// <param name="name"></param>
    public void StopSound(string name)
    {
        // The first stop request for a name wins; the stored false is never read, because Update
        // stops every key.
        bool isStopSound;

        // stop 등록된 음성이면 다시 등록하지 않음
        if (stopSoundDict.TryGetValue(name, out isStopSound) == true)
        {
            return;
        }

        stopSoundDict.Add(name, false);
    }

    /// <summary>
    ///    출력할 음성 처리 
    /// </summary>
    /// <param name="name"></param>
    void ProcessPlaySound(string name)
    {
        AudioSourceInfo sourceInfo;
        int index = 0;
        bool compulsion = false;

        if (audioSourceDict.TryGetValue(name, out sourceInfo) == true && audioSourceIndexDict.TryGetValue(name, out index) == true &&
            compulsionPlayDict.TryGetValue(name, out compulsion) == true)
        {
            bool isPlay = false;

            // 강제 모드일 경우
            if (true == compulsion)
            {
                isPlay = true;
            }
            else if (false == compulsion)
            {
                if (false == sourceInfo.sourceList[index].isPlaying)
                {
                    isPlay = true;
                }
            }


            if (true == isPlay)
            {
                // Volume is set at play time, e.g. a slider value of 0.8 times a factor of 0.5
                // gives 0.4.
                sourceInfo.sourceList[index].volume = effectVolume * sourceInfo.volumeFactor ;
                sourceInfo.sourceList[index].Play();
                // Resetting time after Play makes a slot that was mid-clip start from the
                // beginning.
                sourceInfo.sourceList[index].time = 0;

                // Round-robin: with a pool of 2, slot 0 plays and 1 is stored, then slot 1 plays
                // and 0 is stored.
                index++;

                if (sourceInfo.sourceList.Count <= index)
                {
                    index = 0;
                }
            }
        }

        // When the request was skipped, the index is unchanged, so the same busy slot is checked
        // next time.
        audioSourceIndexDict[name] = index;
    }


    /// <summary>
    ///     음성 정지 처리
    /// </summary>
    /// <param name="name"></param>
    void ProcessStopSound(string name)
    {
        // Stops every slot of the name's pool and leaves the round-robin index where it was.
        AudioSourceInfo sourceInfo;
        int index = 0;
        bool compulsion = false;

        if (audioSourceDict.TryGetValue(name, out sourceInfo) == true && audioSourceIndexDict.TryGetValue(name, out index) == true &&
            compulsionPlayDict.TryGetValue(name, out compulsion) == true)
        {
            for (int i = 0; i < sourceInfo.sourceList.Count; i++)
            {
                sourceInfo.sourceList[i].Stop();
            }
        }

        audioSourceIndexDict[name] = index;
    }

    /// <summary>
    /// Picks an attack sound by the unit's job first and falls back to its unitID. Every choice
    /// goes through PlaySound, so a name not registered in SetSoundList plays nothing.
    /// </summary>
    public void PlayAttackSound(Unit unit,int skillNum=0)
    {
         switch(Util.GetUnitJob(unit.unitID))
         {
           case eUnitJob.Assassin: PlaySound("throw-1"); break;
           case eUnitJob.Range: PlaySound("bow"); break;

           case eUnitJob.Mage:
              // Random.Range with int bounds excludes the upper bound, giving 0..5, so each of the
              // six mage sounds is equally likely.
              switch(UnityEngine.Random.Range(0,6))
              {
                 case 0: PlaySound("magic-missile-1"); break;
                 case 1: PlaySound("magic-missile-1-miss"); break;
                 case 2: PlaySound("magic-missile-2"); break;
                 case 3: PlaySound("magic-missile-2-miss"); break;
                 case 4: PlaySound("magic-missile-3"); break;
                 case 5: PlaySound("magic-missile-3-miss"); break;
              }
           break;
           case eUnitJob.DarkMage: PlaySound("magic-missile-2-miss"); break;
           case eUnitJob.Healer: PlaySound("magic-holy-miss-4"); break;
           case eUnitJob.Buffer: PlaySound("poison"); break;

           // Jobs not listed above use the per-unit table, and a unitID missing from it plays no
           // sound.
           default:

             switch(unit.unitID)
             {
               // The three dragon IDs fall through to one shared sound.
               case eUnitID.Ancientdragon:
               case eUnitID.Youngdragon:
               case eUnitID.Golddragon:
                PlaySound("flame-big");

               break;
               case eUnitID.Celestial: PlaySound("staff"); break;
               case eUnitID.Cotinga: PlaySound("spear"); break;
               case eUnitID.Efraim: PlaySound("sword"); break;
               case eUnitID.Elvishbladedancer: PlaySound("sword"); break;
               case eUnitID.Rogueknightdefend: PlaySound("club"); break;
               case eUnitID.Blackknight: PlaySound("fist"); break;
               case eUnitID.Hknight: PlaySound("spear"); break;
               case eUnitID.Goldenwarrior: PlaySound("sword"); break;
               case eUnitID.Heavycamelrider: PlaySound("sword"); break;
               case eUnitID.Horseman: PlaySound("spear"); break;
               case eUnitID.GrandKnight: PlaySound("spear"); break;
               case eUnitID.SeaserpentBoss: PlaySound("hiss"); break;
               case eUnitID.Glider: PlaySound("flame-big"); break;
               case eUnitID.Clasher: PlaySound("fist"); break;
               case eUnitID.Knight: PlaySound("sword-1"); break;
               case eUnitID.Armageddon: PlaySound("fist"); break;
               case eUnitID.Blademaster: PlaySound("fist"); break;
               case eUnitID.Burner: PlaySound("fist"); break;
               case eUnitID.Enforcer: PlaySound("fist"); break;
               case eUnitID.Fighter: PlaySound("fist"); break;
               case eUnitID.Fire: PlaySound("fist"); break;
               case eUnitID.Flameheart: PlaySound("fist"); break;
               case eUnitID.Flare: PlaySound("fist"); break;
               case eUnitID.Hurricane: PlaySound("fist"); break;
               case eUnitID.Inferno: PlaySound("fist"); break;
               case eUnitID.Sky: PlaySound("fist"); break;
               case eUnitID.Warrior: PlaySound("spear"); break;
               case eUnitID.Peasant: PlaySound("sword-1"); break;
               case eUnitID.Sergeant: PlaySound("sword-1"); break;
               case eUnitID.Berserker: PlaySound("axe"); break;
               case eUnitID.Dragonguard: PlaySound("sword-1"); break;
               case eUnitID.Dwarvesfighter: PlaySound("axe"); break;
               case eUnitID.Guard: PlaySound("spear"); break;
               case eUnitID.Pathfinder: PlaySound("axe"); break;
               case eUnitID.Runesmith: PlaySound("axe"); break;
               case eUnitID.Scout: PlaySound("axe"); break;
               case eUnitID.Sentinel: PlaySound("axe"); break;
               case eUnitID.Stalwart: PlaySound("axe"); break;
               case eUnitID.Ulfserker: PlaySound("axe"); break;
               case eUnitID.Steelclad: PlaySound("axe"); break;
               case eUnitID.Thunderer: PlaySound("sword-1"); break;
               case eUnitID.Thunderguard: PlaySound("sword-1"); break;
               case eUnitID.Avenger: PlaySound("sword-1"); break;
               case eUnitID.Captain: PlaySound("sword-1"); break;
               case eUnitID.Champion: PlaySound("sword-1"); break;
               case eUnitID.Elflord: PlaySound("sword-1"); break;
               case eUnitID.Hero: PlaySound("sword-1"); break;
               case eUnitID.Fencer: PlaySound("sword-1"); break;
               case eUnitID.Duelist: PlaySound("sword-1"); break;
               case eUnitID.General: PlaySound("sword-1"); break;
               case eUnitID.Shocktrooper: PlaySound("sword-1"); break;
               case eUnitID.Swordsman: PlaySound("sword-1"); break;
               case eUnitID.Assassin: PlaySound("sword-1"); break;
               case eUnitID.Bandit: PlaySound("sword-1"); break;
               case eUnitID.Footpad: PlaySound("club"); break;
               case eUnitID.Fugitive: PlaySound("mace"); break;
               case eUnitID.Highwayman: PlaySound("axe"); break;
               case eUnitID.Siegetrooper: PlaySound("mace"); break;
               case eUnitID.Royalwarrior: PlaySound("mace"); break;
               case eUnitID.Outlaw: PlaySound("mace"); break;
               case eUnitID.Rogue: PlaySound("sword-1"); break;
               case eUnitID.Thief: PlaySound("sword-1"); break;
               case eUnitID.Thug: PlaySound("club"); break;
               case eUnitID.Mfighter: PlaySound("claws"); break;
               case eUnitID.Mwarrior: PlaySound("claws"); break;
               case eUnitID.Ghast: PlaySound("fist"); break;
               case eUnitID.Ghost: PlaySound("fist"); break;
               case eUnitID.Ghoul: PlaySound("zombie-attack"); break;
               case eUnitID.Nightgaunt: PlaySound("fist"); break;
               case eUnitID.Soulless: PlaySound("zombie-attack"); break;
               case eUnitID.Soullessdrake: PlaySound("fist"); break;
               case eUnitID.Soullessdwarf: PlaySound("fist"); break;
               case eUnitID.Soullessgoblin: PlaySound("fist"); break;
               case eUnitID.Soullessmounted: PlaySound("fist"); break;
               case eUnitID.Soullesssaurian: PlaySound("fist"); break;
               case eUnitID.Soullessswimmer: PlaySound("fist"); break;
               case eUnitID.Soullesstroll: PlaySound("fist"); break;
               case eUnitID.Soullesswose: PlaySound("fist"); break;
               case eUnitID.Spectre: PlaySound("fist"); break;
               case eUnitID.Wraith: PlaySound("fist"); break;
               case eUnitID.Zombie: PlaySound("zombie-attack"); break;
               case eUnitID.Zombiewose: PlaySound("zombie-attack"); break;
               case eUnitID.Woseancient: PlaySound("fist"); break;
               case eUnitID.Wose: PlaySound("fist"); break;
               case eUnitID.Nfighter: PlaySound("sword-1"); break;
               case eUnitID.Myrmidon: PlaySound("sword-1"); break;
               case eUnitID.Nwarrior: PlaySound("sword-1"); break;
               case eUnitID.Master: PlaySound("sword-1"); break;
             }

           break;
         }


    }
}
