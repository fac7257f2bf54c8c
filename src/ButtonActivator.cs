/*
 * A floor button that swaps two objects when a layer-8 collider enters its trigger. It lowers its
 * model and starts a coroutine in which one object rises 20 units into place while the other sinks
 * 20 units and is deactivated, over about a quarter second. currentActive records which object is
 * showing, so presses alternate the direction of the swap. isDown and isSwapping block new presses
 * until the collider leaves and the swap finishes, and oneTime keeps the button down for good.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonActivator : MonoBehaviour
{
    [Tooltip("Check if there will be a custom script overriding the default button behaviour.")]
    public bool custom;
    public bool oneTime;
    public Transform buttonObject;
    public GameObject active;
    public GameObject inactive;

    /// <summary>
    /// Set when a press starts and cleared only on exit; with oneTime it is never cleared, so the
    /// button works once.
    /// </summary>
    private bool isDown;
    /// <summary>
    /// False means `inactive` is hidden and the next press raises it; true means the next press
    /// brings `active` back.
    /// </summary>
    private bool currentActive;
    /// <summary>
    /// True for the whole swap coroutine, so a re-entry during the animation is ignored even after
    /// an exit has cleared isDown.
    /// </summary>
    private bool isSwapping;

    void Start()
    {
        currentActive = false;
    }

    private void OnTriggerEnter(Collider col)
    {
        // Only layer 8 presses the button, and only while it is up and no swap is running, so a
        // second overlap cannot start a second swap mid-animation.
        if (col.gameObject.layer == 8 && !isDown && !isSwapping)
        {
            AudioManager.PlaySFX(5);
            StartCoroutine(ExecuteButtonBehaviour());
        }
    }

    private void OnTriggerExit(Collider col)
    {
        // A one-time button skips this, so it stays pressed and its model stays lowered.
        if (col.gameObject.layer == 8 && !oneTime)
        {
            isDown = false;
            // The model rises 0.1 seconds after the exit rather than on the same frame.
            Invoke("ModelUp", 0.1f);
        }
    }

    private void ModelUp()
    {
        // Raised local height; the pressed height set by the coroutine is 0.45.
        buttonObject.transform.localPosition = Vector3.up * 0.575f;
    }

    private IEnumerator ExecuteButtonBehaviour()
    {
        isDown = true;
        isSwapping = true;

        // The model drops at once, and the objects animate while it stays down.
        buttonObject.transform.localPosition = Vector3.up * 0.45f;

        float t = 0f;
        Vector3 initPosInactive = Vector3.zero;
        Vector3 targetPosInactive = Vector3.zero;
        Vector3 initPosActive = Vector3.zero;

        if (!currentActive)
        {
            if (inactive)
            {
                targetPosInactive = inactive.transform.position;
                // The object to show is moved 20 units below its resting place before it is
                // activated, then lerped back up, so it appears to rise from below.
                inactive.transform.position = targetPosInactive + Vector3.down * 20f;
                initPosInactive = inactive.transform.position;
                inactive.SetActive(true);
            }

            if (active)
            {
                initPosActive = active.transform.position;
            }

            // The lerp factor is t * 4, so it reaches 1 when t reaches 0.25 seconds. For example,
            // t = 0.125 puts each object halfway. Lerp clamps, so the final step, which may
            // overshoot, still lands exactly.
            while (t <= 0.25f)
            {
                t += Time.deltaTime;

                if (inactive)
                    inactive.transform.position = Vector3.Lerp(initPosInactive, targetPosInactive, t * 4f);
                if (active)
                    active.transform.position = Vector3.Lerp(initPosActive, initPosActive + Vector3.down * 20f, t * 4f);

                yield return new WaitForFixedUpdate();
            }

            if (active)
            {
                active.SetActive(false);
                // The sunken object is put back at its original position while inactive, so the
                // next swap raises it from its true place.
                active.transform.position = initPosActive;
            }

            currentActive = true;
        }
        else
        {
            if (active)
            {
                // Same swap with the roles reversed. The "Inactive" locals now hold `active`'s
                // positions and the "Active" local holds `inactive`'s start.
                targetPosInactive = active.transform.position;
                active.transform.position = targetPosInactive + Vector3.down * 20f;
                initPosInactive = active.transform.position;
                active.SetActive(true);
            }

            if (inactive)
            {
                initPosActive = inactive.transform.position;
            }

            while (t <= 0.25f)
            {
                t += Time.deltaTime;

                if (active)
                    active.transform.position = Vector3.Lerp(initPosInactive, targetPosInactive, t * 4f);
                if (inactive)
                    inactive.transform.position = Vector3.Lerp(initPosActive, initPosActive + Vector3.down * 20f, t * 4f);

                yield return new WaitForFixedUpdate();
            }

            if (inactive)
            {
                inactive.SetActive(false);
                inactive.transform.position = initPosActive;
            }

            currentActive = false;
        }

        // Cleared only after the move completes, so a press is accepted again only once both
        // objects are settled.
        isSwapping = false;
    }
}
