/*
 * Shows a set of objects and plays this object's animation for the length of a cutscene, then
 * hides the objects again. StartCutscene sets a deadline of the current fixed time plus
 * GetCutsceneLength, and Update ends the cutscene once that deadline passes. Reset returns it to
 * the unstarted state so it can be started again.
 */
using UnityEngine;

public class CutsceneHandler : MonoBehaviour
{
    //what to show while playing this cutscene
    public GameObject[] onlyShowInCutscene;

    /// <summary>
    /// Clip played by name on Reset, only if one is assigned.
    /// </summary>
    public AnimationClip resetAnim;

    //whether this cutscene has started yet
    private bool started = false;

    //whether it has finished or not
    private bool finished = false;

    //the length of the cutscene
    public float length = 6.0f;

    //timer
    private float endTimer = 0.0f;

    /// <summary>
    /// When true, EndCutscene only marks the cutscene finished and leaves the shown objects active.
    /// </summary>
    public bool stayEnabledAtEnd = false;

    void Start()
    {
        foreach (GameObject shownObject in onlyShowInCutscene)
        {
            if (shownObject)
            {
                shownObject.SetActive(false);
            }
        }
    }

    void Update()
    {

        if (!started || finished)
        {

            return;
        }

        // Update stops checking once finished is set, so EndCutscene runs once for each start.
        if (endTimer < Time.fixedTime)
        {

            EndCutscene();
        }
    }

    public void StartCutscene()
    {
        started = true;

        foreach (GameObject shownObject in onlyShowInCutscene)
        {
            if (shownObject)
            {
                shownObject.SetActive(true);
            }
        }

        animation.Play();

        endTimer = Time.fixedTime + GetCutsceneLength();
    }

    public void EndCutscene()
    {
        finished = true;

        if (stayEnabledAtEnd)
            return;

        foreach (GameObject shownObject in onlyShowInCutscene)
        {
            if (shownObject)
            {
                shownObject.SetActive(false);
            }
        }
    }

    public float GetCutsceneLength()
    {

        // Uses the animation state named after this GameObject if one exists; otherwise it falls
        // back to the length field, 6 seconds by default.
        if (animation[animation.name])
        {

            return animation[animation.name].length;
        }

        return length;
    }

    public void Reset()
    {
        started = false;

        finished = false;
        if (resetAnim) animation.Play(resetAnim.name);

        foreach (GameObject shownObject in onlyShowInCutscene)
        {
            if (shownObject)
            {
                shownObject.SetActive(false);
            }
        }
    }

    //Get functions

    public bool IsStarted()
    {

        return started;
    }

    public bool IsFinished()
    {

        return finished;
    }
}
