/*
 * Plays game music on this object's AudioSource and drives all of its timing from Update: fade-in
 * and fade-out ramps, temporary ducking, a one-second skip cooldown, a cue timer, and automatic
 * advance to the next track of the MusicPlaylist found under "Audio/Music". Cues start through
 * PlayMusicCue, PlayMenuMusic or the ChangeMusic coroutines. The coroutines raise fadeOut and wait
 * until Update clears it before loading the new clip. Volumes come from the "Music Volume" player
 * preference. When an external media player is flagged as playing, the manager switches to
 * useiTunes, saves that choice and keeps its own source stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent ( typeof(AudioSource) )]
public class iOSMusicManager : MonoBehaviour
{
    private const float IPOD_UPDATE_TIME = 3.0f;
    /// <summary>
    /// While either flag is true, Update switches the manager to useiTunes; iPodUpdate clears both.
    /// </summary>
    public static bool mediaPlayerIsPlaying;
    public static bool iPodIsMusicPlaying = false;
    private AudioClip curCue;

    /// <summary>
    /// While true, Update advances cueTimer each frame; cleared on pause and before loading or
    /// skipping.
    /// </summary>
    internal bool beginCueTimer;

    
    private float curVolume;
    internal float cueTimer;
    /// <summary>
    /// Fraction of volume removed when ducking starts; BeginDuckMusic overwrites it.
    /// </summary>
    private float duckPct = 0.6f;
    private float duckTime;
    private float duckTimer;
    private float fadeTimer;

    public float defaultVolume = 0.75f;
    public bool cueLoop;
    
    /// <summary>
    /// Target volume: fade-in stops and ducking ends once volume reaches it; Awake loads it from
    /// the Music Volume preference.
    /// </summary>
    internal float initialVolume = 0.75f;

    internal float cueLength;
    internal float curCueTime;
    public float fadeInTime;
    public float waitTime;

    private bool duckMusic;
    internal bool fadeIn;
    internal bool fadeOut;
    internal float fadeOutTime;
    public System.Collections.Generic.List<string> playedTracks = new System.Collections.Generic.List<string>();
    private AudioClip prevCue;

    /// <summary>
    /// Seconds after a skip before SkipTrack accepts another.
    /// </summary>
    private float minSkipTime = 1.0f;

    private float skipTimer;

    private bool isSkippingTrack = false;

    internal AudioClip lastCue;

    internal bool inAirMusicFX;
    internal bool endAirMusicFx;

    internal string curSong = string.Empty;

    internal bool useMusicPlaylist;
    public bool useiTunes;
    private GameObject PlaylistObj;

    private MusicPlaylist playlist;

    /// <summary>
    /// iTunes
    /// </summary>
    internal bool iTunesSongChanged;

    /// <summary>
    /// Set by PauseMusic; while true, RestartTrack, PlayMusicCue and the playlist auto-advance do
    /// not start playback.
    /// </summary>
    private bool musicPaused;

    private Dictionary<string, string> song = new Dictionary<string, string>();
    /// <summary>
    /// Holds cueTimer as it was before this frame's increment, so a difference means the timer
    /// moved this frame.
    /// </summary>
    internal float timeLastFrame;

    public static iOSMusicManager instance
    {
        get
        {
            return Singleton<iOSMusicManager>.instance;
        }
    }

    internal void Awake()
    {
        
        initialVolume = PlayerPrefs.GetFloat("Music Volume", defaultVolume);
    }

    internal void LoadNewCue(AudioClip cue, string cueName)
    {
        beginCueTimer = false;

        curCue = cue;

        // prevCue follows lastCue only when they differ, which gives PlayPrevCue a cue to return
        // to.
        if (lastCue != null && prevCue != lastCue)
        {
            prevCue = lastCue;
        }

        if (cue != null)
        {
            PlayMusicCue(cue, waitTime);

            cueLength = cue.length;
        }
        else
            GeneratedPlugin.DebugLogWarning("cue is null");
	}

    internal void PlayPrevCue()
    {
        // Swaps prevCue and curCue around the play, so a second call returns to the cue that was
        // playing; a null prevCue leaves the source with no clip.
        AudioClip playedCue = prevCue;

        PlayMusicCue(prevCue, waitTime);

        prevCue = curCue;

        curCue = playedCue;
    }
    
    internal void SkipTrack()
    {
        // The isSkippingTrack guard drops repeated skips until Update clears it after minSkipTime;
        // two taps 0.4 s apart skip only once.
        if (!isSkippingTrack)
        {
            isSkippingTrack = true;
            
            prevCue = lastCue;

            beginCueTimer = false;

            cueTimer = 0;
            
            song.Clear();
            // The current song name comes from SoundManager's AudioSource, not this object's.
            if (SoundManager.instance.audio.clip != null)
                song.Add("SongName", SoundManager.instance.audio.clip.name);

            if (useMusicPlaylist)
            {
                PlaylistObj = GameObject.Find("Audio/Music");
                if (PlaylistObj != null)
                {
                    playlist = (MusicPlaylist)PlaylistObj.GetComponentInChildren(typeof(MusicPlaylist));

                    if (playlist != null)
                        playlist.PlayNewCue();
                    else
                        GeneratedPlugin.DebugLogError("couldn't find MusicPlaylist");
                }
                else
                    GeneratedPlugin.DebugLogError("couldn't find " + PlaylistObj);
            }
            
        }
    }
    
    internal void RestartTrack()
    {
        beginCueTimer = false;

        cueTimer = 0;
	    
		// While paused, this only resets the timer; the track does not restart until music is
		// unpaused.
		if (!musicPaused)
		{
			SoundManager.PlayAudioSource(audio);

			beginCueTimer = true;
		}
    }
    
    internal void UnpauseMusic()
    {
        // Acts only when the source is stopped, so a call during playback leaves musicPaused as it
        // is.
        if (!audio.isPlaying)
        {
             SoundManager.PlayAudioSource(audio);
             
            musicPaused = false;

            beginCueTimer = true;
        }
    }

    internal void PauseMusic()
    {
        // Toggles: a playing source is paused and a stopped one is started; with useiTunes it does
        // nothing.
        if (useiTunes) return;
        
        if (audio.isPlaying)
        {
            audio.Pause();

            musicPaused = true;

            beginCueTimer = false;
        }
        else
        {
            SoundManager.PlayAudioSource(audio);

            musicPaused = false;

            beginCueTimer = true;
        }
    }
    
   
	
	
	
	/////////// Handle media players
	
	public void iPodUpdate()
	{
        // Clearing the flags does not turn useiTunes back off; in this class it is only ever set
        // to true.
        iPodIsMusicPlaying = false;
        mediaPlayerIsPlaying = false;
    }
	
	///////////////// END iPodUpdate() ///////////////////
	
	
    private void Update()
    {
        if (fadeIn)
        {
            fadeTimer += Time.deltaTime;

            if (fadeInTime >= 0)
            {
                // The ramp reduces to fadeTimer / fadeInTime of the preferred volume: with
                // fadeInTime 2, 0.5 s elapsed and preference 0.8, volume is 0.25 * 0.8 = 0.2.
                float volPerc = 1 - ((fadeInTime - fadeTimer) / fadeInTime);
                float pVol = PlayerPrefs.GetFloat("Music Volume", defaultVolume);
                audio.volume = pVol * volPerc;
            }

            // Fade-in ends when volume reaches initialVolume, which Awake read from the same
            // preference.
            if (audio.volume >= initialVolume)
            {
                fadeIn = false;
                fadeTimer = 0.0f;
            }

        }

        if (fadeOut)
        {
            fadeTimer += Time.deltaTime;

			if (fadeTimer <= fadeOutTime)
			{
	            // Works out to the preference times (1 - fadeTimer / fadeOutTime): with
	            // fadeOutTime 2, preference 0.8 and 1 s elapsed, volPerc is 1.5 and volume is 1.2
	            // - 0.8 = 0.4.
	            float volPerc = 1 - ((fadeTimer - fadeOutTime) / fadeOutTime);
	            float pVol = PlayerPrefs.GetFloat("Music Volume", defaultVolume);
	            audio.volume = (pVol * volPerc) - pVol;
	            // Stopping, at 0.05 or when the time runs out, clears fadeOut, which releases a
	            // waiting ChangeMusic coroutine.
	            if (audio.volume <= 0.05f)
	            {
	                audio.Stop();
	                fadeOut = false;
	                fadeTimer = 0.0f;
	            }
	        }
	        else
	        {
	        	fadeOut = false;
	        	audio.Stop();
	            fadeTimer = 0.0f;
	        }
        }

        // GetFloat without a default returns 0 for a missing key, so ducking is skipped until the
        // preference is stored.
        if (duckMusic && PlayerPrefs.GetFloat("Music Volume") > 0.0f)
        {
            // On the first ducked frame the volume is cut by duckPct, e.g. 0.75 with 0.6 becomes
            // 0.3.
            if (duckTimer == 0) audio.volume = audio.volume - (audio.volume * duckPct);
            

            duckTimer += Time.deltaTime;

            if (duckTimer >= duckTime)
            {
                // After duckTime, volume climbs 0.02 per frame from curVolume back to
                // initialVolume; from 0.3 to 0.75 that takes 23 frames, so recovery speed depends
                // on frame rate.
                curVolume += 0.02f;
                audio.volume = curVolume;

                if (audio.volume >= initialVolume)
                {
                    audio.volume = initialVolume;
                    duckMusic = false;
                    duckTimer = 0.0f;
                }

            }
        }

        if (isSkippingTrack)
        {
            skipTimer += Time.deltaTime;
            
            if (skipTimer >= minSkipTime)
            {
                isSkippingTrack = false;

                skipTimer = 0.0f;
            }
        }
        
        // Captured before the increment below; the auto-advance check compares the two values, so
        // it only fires on frames where the cue timer is running.
        timeLastFrame = cueTimer;


        if (beginCueTimer)
        {
            cueTimer += Time.deltaTime;
        }

        if (iPodIsMusicPlaying || mediaPlayerIsPlaying)
        {
            if (!useiTunes)
            {
                useiTunes = true;
                // The choice is saved to the useItunes preference as the string "true".
                PlayerPrefs.SetString("useItunes", "true");
            }
        }

        if (useiTunes && gameObject.audio.isPlaying)
        {
            gameObject.audio.Stop();
        }

        // Auto-advance requires: no external player, no pause, a music volume above zero, time not
        // stopped, and playlist mode. It checks SoundManager's source for playback, not this
        // object's.
        if (!useiTunes && !iPodIsMusicPlaying && !mediaPlayerIsPlaying && !SoundManager.instance.audio.isPlaying && PlayerPrefs.GetFloat("Music Volume") > 0.0f && !musicPaused && Time.timeScale != 0 && useMusicPlaylist)
        {
            PlaylistObj = GameObject.Find("Audio/Music");
            if (PlaylistObj != null)
            {
                playlist = (MusicPlaylist)PlaylistObj.GetComponentInChildren(typeof(MusicPlaylist));



                // The playlist's own cuePlaying and canStart flags must also allow a new cue.
                if (playlist != null && !playlist.cuePlaying && timeLastFrame != cueTimer && playlist.canStart)
                    playlist.PlayNewCue();
                
            }
        }
    }

    private void iTunesSongChangedCallback()
    {
        iTunesSongChanged = true;
    }

    public void PlayMusicCue(AudioClip stream, float delayTime)
    {
        ////////////// Load the cue
        audio.clip = stream;
        // The clip is swapped first, then any playback is stopped; the cue plays only if the clip
        // is non-null and reports isReadyToPlay.
        if (audio.isPlaying) audio.Stop();
        
        ////////////// Logic to determine whether cue should be played
        if (!audio.isPlaying && audio.clip != null && audio.clip.isReadyToPlay)
        {
            // Music ignores the AudioListener volume and is scaled only by the Music Volume
            // preference.
            audio.ignoreListenerVolume = true;

            ////////////// Cue Looping
            if (cueLoop) audio.loop = true;
            else audio.loop = false;

            ///////////// Cue Fading
            if (fadeInTime > 0 && PlayerPrefs.GetFloat("Music Volume") > 0.0f)
            {
                // Fading starts from silence and Update raises it; a missing or zero preference
                // takes the direct branch instead.
                audio.volume = 0.0f;

                fadeIn = true;

                if (!musicPaused)
                {
                    SoundManager.PlayAudioSource(audio);

                    cueTimer = 0.0f;

                    beginCueTimer = true;
                }
            }
            else
            {
                audio.volume = PlayerPrefs.GetFloat("Music Volume", 0.75f);

                // A clip named MainMenuLoop is cleared here before the play call.
                if (gameObject.audio.clip.name == "MainMenuLoop") gameObject.audio.clip = null;

                // A zero time scale also holds back direct playback, unlike the fade branch.
                if (!musicPaused && Time.timeScale != 0)
                {
                    SoundManager.PlayAudioSource(audio);

                    cueTimer = 0.0f;

                    beginCueTimer = true;

                }
            }
            ///////////// End Cue Fading
        }
    }

    public void PlayMenuMusic(AudioClip cue)
    {
        audio.clip = cue;

        curCue = cue;

        if (audio.isPlaying) audio.Stop();

        // Menu music always loops and does not start the cue timer.
        audio.loop = true;

        audio.ignoreListenerVolume = true;

        SoundManager.PlayAudioSource(audio);
    }

    public void PlayMenuMusic(AudioClip cue, float _fadeInTime)
    {
        audio.clip = cue;

        curCue = cue;

        if (audio.isPlaying) audio.Stop();

        audio.loop = true;

        // Volume is not reset here; Update rewrites it from fadeTimer on its next frame.
        if (_fadeInTime > 0.0f)
        {
            fadeInTime = _fadeInTime;
            fadeIn = true;
        }

        audio.ignoreListenerVolume = true;

        SoundManager.PlayAudioSource(audio);
    }
    
    public void TriggerChange(AudioClip cue, float fadeOut, float fadeIn, float newVol, bool isLoop)
    {
        // No coroutine handle is kept, so a second call while a change is still fading runs
        // alongside the first.
        StartCoroutine(ChangeMusic(cue, fadeOut, fadeIn, newVol, isLoop));
    }

    public void TriggerChangeNoStream(AudioClip _cue, float _FadeOut, float _FadeIn, float newVol, bool isLoop)
    {
        StartCoroutine(ChangeMusicNoStream( _cue,  _FadeOut,  _FadeIn,  newVol,  isLoop));
    }

    public IEnumerator ChangeMusic(AudioClip stream, float newFadeOut, float _fadeInTime, float newVol, bool loop)
    {
        fadeInTime = _fadeInTime;

        fadeOutTime = newFadeOut;

        // Only a playing source is faded or stopped; the wait yields one frame per loop until
        // Update clears fadeOut.
        if (audio.isPlaying)
        {
            // Resetting curVolume makes a duck recovery that is already past duckTime reach
            // initialVolume on its next step and end.
            curVolume = initialVolume;

            if (fadeOutTime > 0)
            {
                fadeOut = true;
                while (fadeOut)
                    yield return 0;
            }
            else
            {
                audio.Stop();
            }
        }

        ////////////// Load the cue
        audio.clip = stream;
        
        ////////////// Logic to determine whether cue should be played
        if (!audio.isPlaying && audio.clip != null && audio.clip.isReadyToPlay)
        {
            audio.ignoreListenerVolume = true;

            ////////////// Cue Looping
            if (loop) audio.loop = true;
            else audio.loop = false;

            ///////////// Cue Fading
            if (fadeInTime > 0)
            {
                audio.volume = 0.0f;

                fadeIn = true;

                SoundManager.PlayAudioSource(audio);
            }
            else
            {
                float playerPrefVol = PlayerPrefs.GetFloat("Music Volume", defaultVolume);

                // Without a fade, newVol is capped at the preference, so newVol 1.0 with
                // preference 0.6 plays at 0.6; newVol is not used when fading in.
                audio.volume = newVol > playerPrefVol ? playerPrefVol : newVol;

                SoundManager.PlayAudioSource(audio);
            }
        }
    }

    public IEnumerator ChangeMusicNoStream(AudioClip newCue, float fadeOutTime, float fadeInTime, float newVol, bool loop)
    {
        // Update fades by the fields, so they take the times given here.
        this.fadeOutTime = fadeOutTime;

        this.fadeInTime = fadeInTime;

        // Follows the same steps as ChangeMusic; the parameters shadow the fields, so only the
        // assignments above reach Update.
        if (audio.isPlaying)
        {
            curVolume = initialVolume;

            if (fadeOutTime > 0)
            {
                fadeOut = true;
                while (fadeOut)
                    yield return 0;
            }
            else
            {
                audio.Stop();
            }
        }

        ////////////// Load the cue
        audio.clip = newCue;
        
        ////////////// Logic to determine whether cue should be played
        if (!audio.isPlaying && audio.clip && audio.clip.isReadyToPlay)
        {
            audio.ignoreListenerVolume = true;

            ////////////// Cue Looping
            if (loop) audio.loop = true;
            else audio.loop = false;

            ///////////// Cue Fading
            if (fadeInTime > 0)
            {
                audio.volume = 0.0f;

                fadeIn = true;
                
                SoundManager.PlayAudioSource(audio);
            }
            else
            {
                float playerPrefVol = PlayerPrefs.GetFloat("Music Volume", defaultVolume);

                audio.volume = newVol > playerPrefVol ? playerPrefVol : newVol;

                SoundManager.PlayAudioSource(audio);
            }
        }
    }
    
    

    public void BeginDuckMusic(float duckAmount, float time)
    {
        duckPct = duckAmount;
        // curVolume is the ducked level that recovery climbs from: initialVolume 0.75 with
        // duckAmount 0.6 gives 0.3.
        curVolume = initialVolume - (initialVolume * duckAmount);
        duckTime = time;
        duckTimer = 0.0f;
        duckMusic = true;
    }
}
