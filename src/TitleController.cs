/*
 * Runs the title screen. Start marks the game as launched from the title, plays title music, and
 * turns off split input and the camera controller. OnClickPlay starts PlaySequence, which makes
 * three splits between pairs of cut transforms. Each split is followed by a Go tween of SplitValue
 * from 0 to 1, and the SplitValue setter turns each change into opposite shifts of the two halves
 * through SplitInputTest.PerformShift. After the splits, the music and screen fade and the first
 * level loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Scenes
{
    public const string TITLE = "Title";
    public const string GAME = "Game";
}

public class TitleController : MonoBehaviour 
{
    public Fader fader;
    public GameController gameController;
    public Transform cutOne;
    public Transform cutTwo;
    public Transform cutThree;
    public Transform cutFour;
    public Transform cutFive;
    public Transform cutSix;
    public SplitInputTest input;
    public tk2dTextMesh playButton;
    
    public float postSplitWait = 1f;
    public SuperSimpleTweenSettings splitTween;
    public float splitAmount = 1f;
    
    private float val;
    private float lastVal;
    
    private void Awake()
    {
        // Update volume to music volume
        SoundKit.instance.musicVolume = Globals.instance.musicVolume;
    }
    
    private void Start()
    {
        GameController.startedFromTitle = true;
        AudioLibrary.music(AudioLibrary.list.titleMusic);
        gameController.splitManager.input.enabled = false;
        gameController.cameraController.enabled = false;
    }

    private void OnClickPlay()
    {
        AudioLibrary.sfx(AudioLibrary.list.uiClick, 1f);
        StartCoroutine(PlaySequence());
    }

    public float SplitValue
    {
        get { return val; }
        set 
        {
            val = value;
            // Works on deltas, so a full 0 to 1 tween moves each half by splitAmount in total.
            // Example: values 0.25 then 0.6 give diff 0.35, and with splitAmount 2 the right side
            // moves 0.7 along the split direction while the left moves 0.7 the other way.
            float diff = val - lastVal;
            lastVal = val;
            SplitData split = gameController.splitManager.CurrentSplit;
            Vector2 dir = ((split.end - split.start).normalized) * diff * splitAmount;
            input.PerformShift(split, true, dir);
            input.PerformShift(split, false, -dir);
        }
    }
    
    private IEnumerator PlaySequence()
    {
        playButton.GetComponent<tk2dUIItem>().enabled = false;
        playButton.TweenAlpha(0f, 0.3f, GoEaseType.ExpoOut);
        gameController.splitManager.Split(cutOne.position, cutTwo.position);
        gameController.splitManager.CurrentSplit.lineVisuals.handleSprite.gameObject.SetActive(false);
        
        // The first tween relies on val and lastVal still holding their default 0.
        Go.to(this, splitTween.duration, new GoTweenConfig().setEaseType(splitTween.easeType).floatProp("SplitValue", 1f, false));
        // The tween is not awaited directly; waiting its duration lets the shift finish before the
        // next split is made.
        yield return new WaitForSeconds(splitTween.duration);
        
        gameController.splitManager.Split(cutThree.position, cutFour.position);
        gameController.splitManager.CurrentSplit.lineVisuals.handleSprite.gameObject.SetActive(false);
        // Without this reset, lastVal would stay at 1 from the previous tween, and the first delta
        // of the new tween would shift the halves backwards.
        val = lastVal = 0f;
        Go.to(this, splitTween.duration, new GoTweenConfig().setEaseType(splitTween.easeType).floatProp("SplitValue", 1f, false));
        yield return new WaitForSeconds(splitTween.duration);
        
        gameController.splitManager.Split(cutFive.position, cutSix.position);
        gameController.splitManager.CurrentSplit.lineVisuals.handleSprite.gameObject.SetActive(false);
        val = lastVal = 0f;
        Go.to(this, splitTween.duration, new GoTweenConfig().setEaseType(splitTween.easeType).floatProp("SplitValue", 1f, false));
        yield return new WaitForSeconds(splitTween.duration);
        
        yield return new WaitForSeconds(postSplitWait);
        
        SoundKit.instance.backgroundSound.fadeOut(1.5f, true);
        fader.gameObject.SetActive(true);
        fader.FadeOut(2f);
    
        // Matches the 2-second fade, so the level loads once the screen is dark.
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(Globals.instance.levelNames[0]);
    }
}
