/*
 * Plays every sound effect through the AudioSource components on this object, loading all clips
 * from Resources in Awake, or lazily on the first play if Awake has not run yet. Named effects
 * play as one-shots on source 0, so they can overlap one another. Each loop and each voice command
 * has a source of its own, so it can be started, stopped or checked by itself. PauseLoopSound and
 * ResumeLoopSound share a flag per loop, so a resume restarts only the loops that the pause
 * actually stopped.
 */
using System.Collections.Generic;
using UnityEngine;

// 효과음 재생 (sound effects of every scene)
// AudioSource 0 : one-shot effects
// AudioSource 1 ~ 7 : loop sounds (Smile, Dash, Spin, Fly, Dance, EnemyFly, Absorb)
// AudioSource 16 ~ 27 : voice commands VC1 ~ VC12 (GameController waits on their isPlaying)
// volume : AudioListener.volume, set by Singleton
public class SoundsController : MonoBehaviour
{
    /// <summary>
    /// Indexed in the order GetComponents returns the sources; Init writes up to index 27, so the
    /// object needs at least 28 of them or Init throws.
    /// </summary>
    private AudioSource[] AS_Sounds;
    /// <summary>
    /// Maps each name in sEffects to its clip; a resource that is missing is stored as null, and
    /// PlayEffect then skips it.
    /// </summary>
    private Dictionary<string, AudioClip> D_Clips;

    /// <summary>
    /// True only for a loop that PauseLoopSound paused; index 0 is never used.
    /// </summary>
    private bool[] bLoopPaused;

    private const int iEffect = 0;
    private const int iSmile = 1;
    private const int iDash = 2;
    private const int iSpin = 3;
    private const int iFly = 4;
    private const int iDance = 5;
    private const int iEnemyFly = 6;
    private const int iAbsorb = 7;
    /// <summary>
    /// This class uses sources 1 to 7 for loops and 16 to 27 for voice commands, and touches none
    /// of sources 8 to 15.
    /// </summary>
    private const int iLoopMax = 7;
    private const int iVC = 16; // VC1 index, VC12 = 27

    // Resources/Sounds/<Name>
    private string[] sEffects = {
        "Click", "Open", "Close", "Buy", "Fail", "Upgrade", "Change", "Money", "Game", "Typing",
        "LevelUp", "LevelUpPopup", "Quest", "QuestClear", "QuestFail", "VCExp", "Warning",
        "EatingFruit", "EatingSnack", "Drinking", "SlimeJump", "Hi", "Bounce", "Joy", "Big", "Down", "Small",
        "Song", "SongBackground", "Charm", "Swing", "Hit", "Kick", "Explosion", "EMP", "Ghost",
        "Teleport", "Thief", "EnemyItem"
    };
    private string[] sLoops = { "Smile", "Dash", "Spin", "Fly", "Dance", "EnemyFly", "Absorb" };

    void Awake()
    {
        // Loads here so that other objects can play sounds from their Start; the play methods
        // still call Init themselves if they run before this.
        Init();
    }

    void OnDestroy()
    {
        AS_Sounds = null;
        D_Clips = null;
    }

    private void Init()
    {
        AS_Sounds = GetComponents<AudioSource>();
        D_Clips = new Dictionary<string, AudioClip>();
        // Sized at 8 so the array can be indexed directly by source number, with 1 to 7 used.
        bLoopPaused = new bool[iLoopMax + 1];

        for (int i = 0; i < sEffects.Length; i++)
        {
            // Every name gets a dictionary entry, even one whose clip is null, so a later lookup
            // of a listed name never throws.
            D_Clips[sEffects[i]] = Resources.Load<AudioClip>("Sounds/" + sEffects[i]);
        }

        // loop sounds, 각자의 AudioSource
        for (int i = 0; i < sLoops.Length; i++)
        {
            // Loop i goes to source 1 + i; for example, "Dash" at i = 1 goes to source 2.
            AS_Sounds[iSmile + i].clip = Resources.Load<AudioClip>("Sounds/" + sLoops[i]);
            AS_Sounds[iSmile + i].loop = true;
        }

        // voice commands, 각자의 AudioSource
        for (int i = 0; i < 12; i++)
        {
            // For example, i = 4 loads "Sounds/VC5" into source 20.
            AS_Sounds[iVC + i].clip = Resources.Load<AudioClip>("Sounds/VC" + (i + 1));
            AS_Sounds[iVC + i].loop = false;
        }
    }

    private void PlayEffect(string sName)
    {
        if (AS_Sounds == null)
        {
            Init();
        }
        // A name that is not in sEffects would throw KeyNotFoundException; every public Play
        // method passes a listed name.
        if (D_Clips[sName] != null)
        {
            AS_Sounds[iEffect].PlayOneShot(D_Clips[sName]);
        }
    }

    private void PlaySource(int iParam)
    {
        if (AS_Sounds == null)
        {
            Init();
        }
        // Voice command sources (16 and up) have no paused flag, since bLoopPaused holds only 8
        // entries.
        if (iParam <= iLoopMax)
        {
            bLoopPaused[iParam] = false;
        }
        // AudioSource.Play restarts a source that is already playing from its beginning.
        AS_Sounds[iParam].Play();
    }

    private void StopSource(int iParam)
    {
        // AS_Sounds being null means Init never ran, so nothing can be playing and there is
        // nothing to stop.
        if (AS_Sounds == null)
        {
            return;
        }
        // Clears the flag so that a later ResumeLoopSound does not revive a loop that was stopped
        // while it was paused.
        bLoopPaused[iParam] = false;
        AS_Sounds[iParam].Stop();
    }

    // UI
    public void PlayClick() { PlayEffect("Click"); }
    public void PlayOpen() { PlayEffect("Open"); }
    public void PlayClose() { PlayEffect("Close"); }
    public void PlayBuy() { PlayEffect("Buy"); }
    public void PlayFail() { PlayEffect("Fail"); }
    public void PlayUpgrade() { PlayEffect("Upgrade"); }
    public void PlayChange() { PlayEffect("Change"); }
    public void PlayMoney() { PlayEffect("Money"); }
    public void PlayGame() { PlayEffect("Game"); }
    public void PlayTyping() { PlayEffect("Typing"); }

    // level, quest
    public void PlayLevelUp() { PlayEffect("LevelUp"); }
    public void PlayLevelUpPopup() { PlayEffect("LevelUpPopup"); }
    public void PlayQuest() { PlayEffect("Quest"); }
    public void PlayQuestClear() { PlayEffect("QuestClear"); }
    public void PlayQuestFail() { PlayEffect("QuestFail"); }
    public void PlayVCExp() { PlayEffect("VCExp"); }
    public void PlayWarning() { PlayEffect("Warning"); }

    // momo
    public void PlayEatingFruit() { PlayEffect("EatingFruit"); }
    public void PlayEatingSnack() { PlayEffect("EatingSnack"); }
    public void PlayDrinking() { PlayEffect("Drinking"); }
    public void PlaySlimeJump() { PlayEffect("SlimeJump"); }
    public void PlayHi() { PlayEffect("Hi"); }
    public void PlayBounce() { PlayEffect("Bounce"); }
    public void PlayJoy() { PlayEffect("Joy"); }
    public void PlayBig() { PlayEffect("Big"); }
    public void PlayDown() { PlayEffect("Down"); }
    public void PlaySmall() { PlayEffect("Small"); }
    public void PlaySong() { PlayEffect("Song"); }
    public void PlaySongBackground() { PlayEffect("SongBackground"); }

    // battle
    public void PlayCharm() { PlayEffect("Charm"); }
    public void PlaySwing() { PlayEffect("Swing"); }
    public void PlayHit() { PlayEffect("Hit"); }
    public void PlayKick() { PlayEffect("Kick"); }
    public void PlayExplosion() { PlayEffect("Explosion"); }
    public void PlayEMP() { PlayEffect("EMP"); }
    public void PlayGhost() { PlayEffect("Ghost"); }
    public void PlayTeleport() { PlayEffect("Teleport"); }
    public void PlayThief() { PlayEffect("Thief"); }
    public void PlayEnemyItem() { PlayEffect("EnemyItem"); }

    // loop sounds
    public void PlaySmile() { PlaySource(iSmile); }
    public void StopSmile() { StopSource(iSmile); }
    public void PlayDash() { PlaySource(iDash); }
    public void StopDash() { StopSource(iDash); }
    public void PlaySpin() { PlaySource(iSpin); }
    public void StopSpin() { StopSource(iSpin); }
    public void PlayFly() { PlaySource(iFly); }
    public void StopFly() { StopSource(iFly); }
    public void PlayDance() { PlaySource(iDance); }
    public void StopDance() { StopSource(iDance); }
    public void PlayEnemyFly() { PlaySource(iEnemyFly); }
    public void StopEnemyFly() { StopSource(iEnemyFly); }
    public void PlayAbsorb() { PlaySource(iAbsorb); }
    public void StopAbsorb() { StopSource(iAbsorb); }

    // 팝업이 열리면 일시정지
    public void PauseLoopSound()
    {
        if (AS_Sounds == null)
        {
            return;
        }
        for (int i = iSmile; i <= iLoopMax; i++)
        {
            // Only loops playing at this moment are marked, so a loop that was already stopped
            // stays stopped when play resumes.
            if (AS_Sounds[i].isPlaying)
            {
                AS_Sounds[i].Pause();
                bLoopPaused[i] = true;
            }
        }
    }

    // 팝업이 닫히면 다시 재생
    public void ResumeLoopSound()
    {
        if (AS_Sounds == null)
        {
            return;
        }
        for (int i = iSmile; i <= iLoopMax; i++)
        {
            if (bLoopPaused[i])
            {
                // UnPause continues the loop from where Pause left it instead of starting it over.
                AS_Sounds[i].UnPause();
                bLoopPaused[i] = false;
            }
        }
    }

    public void StopLoopSound()
    {
        if (AS_Sounds == null)
        {
            return;
        }
        for (int i = iSmile; i <= iLoopMax; i++)
        {
            // StopSource also clears each paused flag, so a ResumeLoopSound after this does
            // nothing.
            StopSource(i);
        }
    }

    // voice commands : AudioSource 16 ~ 27
    public void PlayVC1() { PlaySource(iVC); }
    public void PlayVC2() { PlaySource(iVC + 1); }
    public void PlayVC3() { PlaySource(iVC + 2); }
    public void PlayVC4() { PlaySource(iVC + 3); }
    public void PlayVC5() { PlaySource(iVC + 4); }
    public void PlayVC6() { PlaySource(iVC + 5); }
    public void PlayVC7() { PlaySource(iVC + 6); }
    public void PlayVC8() { PlaySource(iVC + 7); }
    public void PlayVC9() { PlaySource(iVC + 8); }
    public void PlayVC10() { PlaySource(iVC + 9); }
    public void PlayVC11() { PlaySource(iVC + 10); }
    public void PlayVC12() { PlaySource(iVC + 11); }
}
