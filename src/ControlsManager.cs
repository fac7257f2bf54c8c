/*
 * Reads touch or mouse input in the level scenes and feeds it to ButtonManager. Two paths run side
 * by side in Update. One raycasts against on-screen 3D arrow buttons, setting the held direction
 * and visually pressing the hit button. The other tracks drags, and once a drag passes 100 pixels
 * it starts PlayerDragControl to turn the camera or hold a move direction until release.
 * PlayerPrefsManager.ControlType picks which paths run: 0 uses buttons plus swipes to turn, 1 uses
 * diagonal swipes to move, 2 uses buttons only, and 3 splits the screen into a move half and a
 * turn half.
 */
using System.Collections;
using UnityEngine;

public class ControlsManager : MonoBehaviour
{
    public static ControlsManager instance;

    public GameObject screenSplit;
    public Transform downBtn, leftBtn, rightBtn, upBtn;
    public Camera cam;
    public GameObject camBtns;

    private Vector3 touchPos;
    /// <summary>
    /// isDragging marks a press being tracked and keeps PlayerDragControl looping; whileDragging
    /// stops a second coroutine from starting during the same press.
    /// </summary>
    private bool isDragging, whileDragging;
    private int layerMask;

    private void Start()
    {
        instance = this;

        // Anchors the control rig to the bottom-left screen corner at a depth of 10 units, then
        // shifts it 3.5 and 3 local units inward.
        transform.position = cam.ScreenToWorldPoint(new Vector3(0, 0, 10));
        transform.localPosition += new Vector3(3.5f, 3);

        // Mask of every layer except layer 9, so colliders on that layer never catch the button
        // raycast.
        layerMask = ~(1 << 9);

        // In the tutorial ChangeControlType is skipped, so the controls keep their scene state,
        // and Update forces the button path on and the drag path off.
        if(!GameManager.tutorial)
        {
            ChangeControlType();
        }
    }

    private void Update()
    {
        if(PlayerPrefsManager.ControlType == 0 || PlayerPrefsManager.ControlType == 2 || GameManager.tutorial)
        {
            if(Input.GetMouseButtonDown(0) && !PauseManager.isPaused)
            {
                RaycastHit hit;
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);

                // Rays reach 90 units. Only objects tagged GameController are read by name, and a
                // miss or any other hit clears the held flag.
                if(Physics.Raycast(ray, out hit, 90, layerMask))
                {
                    if(hit.transform.tag == "GameController")
                    {
                        switch(hit.transform.name)
                        {
                            case "DownBtn":
                                ButtonManager.instance.isMovementDown = true;
                                ButtonManager.instance.playerMoveKey = 0;
                                // Each hit sets the held direction for ButtonManager.Update and
                                // tilts the button 10 degrees and drops it 0.09 units so it looks
                                // pressed. The return ends Update for this frame, so drag tracking
                                // is skipped on the frame of a button hit.
                                downBtn.localPosition = new Vector3(1, -0.09f);
                                downBtn.localRotation = Quaternion.Euler(0, 0, -10);
                                return;
                            case "LeftBtn":
                                ButtonManager.instance.isMovementDown = true;
                                ButtonManager.instance.playerMoveKey = 1;
                                leftBtn.localPosition = new Vector3(0, -0.09f, -1);
                                leftBtn.localRotation = Quaternion.Euler(-10, 0, 0);
                                return;
                            case "RightBtn":
                                ButtonManager.instance.isMovementDown = true;
                                ButtonManager.instance.playerMoveKey = 2;
                                rightBtn.localPosition = new Vector3(0, -0.09f, 1);
                                rightBtn.localRotation = Quaternion.Euler(10, 0, 0);
                                return;
                            case "UpBtn":
                                ButtonManager.instance.isMovementDown = true;
                                ButtonManager.instance.playerMoveKey = 3;
                                upBtn.localPosition = new Vector3(-1, -0.09f);
                                upBtn.localRotation = Quaternion.Euler(0, 0, 10);
                                return;
                            default:
                                ButtonManager.instance.isMovementDown = false;
                                break;
                        }
                    }
                    else
                    {
                        ButtonManager.instance.isMovementDown = false;
                    }
                }
                else
                {
                    ButtonManager.instance.isMovementDown = false;
                }
            }

            if(Input.GetMouseButtonUp(0))
            {
                ButtonManager.instance.isMovementDown = false;
                // Release restores only the button matching the last key, putting it back at its
                // resting local position and rotation.
                switch(ButtonManager.instance.playerMoveKey)
                {
                    case 0:
                        downBtn.localPosition = new Vector3(1, 0);
                        downBtn.localRotation = Quaternion.Euler(0, 0, 0);
                        break;
                    case 1:
                        leftBtn.localPosition = new Vector3(0, 0, -1);
                        leftBtn.localRotation = Quaternion.Euler(0, 0, 0);
                        break;
                    case 2:
                        rightBtn.localPosition = new Vector3(0, 0, 1);
                        rightBtn.localRotation = Quaternion.Euler(0, 0, 0);
                        break;
                    case 3:
                        upBtn.localPosition = new Vector3(-1, 0);
                        upBtn.localRotation = Quaternion.Euler(0, 0, 0);
                        break;
                }
            }
        }

        // A release is read even while paused, so a touch that pauses or is held into the pause
        // does not leave its drag running.
        if(PlayerPrefsManager.ControlType != 2 && !GameManager.tutorial)
        {
            // The first frame of a press records the start point, and later frames measure the
            // offset from it. A move past 100 pixels on either axis starts one drag handler for
            // this press: a start of (200,300) and a current point of (320,250) give (120,-50),
            // which passes on x.
            if(Input.GetMouseButton(0) && !whileDragging && !PauseManager.isPaused)
            {
                if(!isDragging)
                {
                    touchPos = Input.mousePosition;
                    isDragging = true;
                }
                else
                {
                    Vector2 swipeDir = Input.mousePosition - touchPos;

                    if(Mathf.Abs(swipeDir.x) > 100 || Mathf.Abs(swipeDir.y) > 100)
                    {
                        if(!whileDragging)
                        {
                            StartCoroutine(PlayerDragControl(swipeDir.normalized, touchPos));
                            whileDragging = true;
                        }
                    }
                }
            }

            if(Input.GetMouseButtonUp(0))
            {
                // Clearing isDragging ends the coroutine's loop, and OnPlayerMoveUp stops any held
                // move.
                isDragging = whileDragging = false;
                ButtonManager.instance.OnPlayerMoveUp();
            }
        }
    }

    /// <summary>
    /// Hides every control, then shows only what the current ControlType uses: the four buttons for
    /// 0 and 2, the screen split for 3, and nothing for 1.
    /// </summary>
    public void ChangeControlType()
    {
        downBtn.gameObject.SetActive(false);
        leftBtn.gameObject.SetActive(false);
        rightBtn.gameObject.SetActive(false);
        upBtn.gameObject.SetActive(false);
        screenSplit.SetActive(false);

        switch(PlayerPrefsManager.ControlType)
        {
            case 0:
                downBtn.gameObject.SetActive(true);
                leftBtn.gameObject.SetActive(true);
                rightBtn.gameObject.SetActive(true);
                upBtn.gameObject.SetActive(true);
                break;

            case 2:
                downBtn.gameObject.SetActive(true);
                leftBtn.gameObject.SetActive(true);
                rightBtn.gameObject.SetActive(true);
                upBtn.gameObject.SetActive(true);
                break;

            case 3:
                screenSplit.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Loops once per frame until isDragging is cleared. swipeDir is normalized, so a diagonal
    /// needs both components non-zero. In screen coordinates, where y grows upward, right-down
    /// gives key 0, left-down 1, right-up 2 and left-up 3, while a purely horizontal or vertical
    /// swipe sends nothing. An offset of (120,-50) normalizes to about (0.92,-0.38), giving key 0.
    /// </summary>
    IEnumerator PlayerDragControl(Vector2 swipeDir, Vector2 touchPos)
    {
        while(isDragging)
        {
            switch(PlayerPrefsManager.ControlType)
            {
                case 0:
                    // Clearing isDragging here ends the loop after this pass, so one swipe gives
                    // exactly one turn; a swipe to the right calls SwitchCam(false).
                    isDragging = false;
                    if(swipeDir.x > 0f)
                    {
                        ButtonManager.instance.SwitchCam(false);
                    }
                    else if(swipeDir.x < 0f)
                    {
                        ButtonManager.instance.SwitchCam(true);
                    }
                    break;

                case 1:
                    // Move modes leave isDragging set, so OnPlayerMoveDown is called again every
                    // frame and the player keeps stepping until release.
                    if(swipeDir.x > 0f)
                    {
                        if(swipeDir.y > -1f && swipeDir.y < 0f)
                        {
                            ButtonManager.instance.OnPlayerMoveDown(0);
                        }
                        else if(swipeDir.y > 0f && swipeDir.y < 1f)
                        {
                            ButtonManager.instance.OnPlayerMoveDown(2);
                        }
                    }
                    else if(swipeDir.x < 0f)
                    {
                        if(swipeDir.y > -1f && swipeDir.y < 0f)
                        {
                            ButtonManager.instance.OnPlayerMoveDown(1);
                        }
                        else if(swipeDir.y > 0f && swipeDir.y < 1f)
                        {
                            ButtonManager.instance.OnPlayerMoveDown(3);
                        }
                    }
                    break;

                case 3:
                    // The side of the screen where the press started picks the role: the left half
                    // of the CameraBehaviour camera's pixel width moves the player, the right half
                    // turns the camera.
                    if(touchPos.x < CameraBehaviour.instance.GetComponentInChildren<Camera>().pixelWidth / 2)
                    {
                        if(swipeDir.x > 0f)
                        {
                            if(swipeDir.y > -1f && swipeDir.y < 0f)
                            {
                                ButtonManager.instance.OnPlayerMoveDown(0);
                            }
                            else if(swipeDir.y > 0f && swipeDir.y < 1f)
                            {
                                ButtonManager.instance.OnPlayerMoveDown(2);
                            }
                        }
                        else if(swipeDir.x < 0f)
                        {
                            if(swipeDir.y > -1f && swipeDir.y < 0f)
                            {
                                ButtonManager.instance.OnPlayerMoveDown(1);
                            }
                            else if(swipeDir.y > 0f && swipeDir.y < 1f)
                            {
                                ButtonManager.instance.OnPlayerMoveDown(3);
                            }
                        }
                    }
                    else
                    {
                        isDragging = false;
                        if(swipeDir.x > 0f)
                        {
                            ButtonManager.instance.SwitchCam(false);
                        }
                        else if(swipeDir.x < 0f)
                        {
                            ButtonManager.instance.SwitchCam(true);
                        }
                    }
                    break;
            }

            // Waits until the end of each frame before checking isDragging again.
            yield return new WaitForEndOfFrame();
        }
    }
}
