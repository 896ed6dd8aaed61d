/*
 * Shows an epilogue scroll view. Start frees the cursor and, after a second, scrolls the
 * ScrollRect toward the bottom one step per physics update. Scrolling stops at the bottom, when
 * StopAutoScroll is called, or when Fire is pressed over a UI element. GoToMenu loads build scene
 * 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EpilogueScript : MonoBehaviour
{
    public ScrollRect scrollRect;
    /// <summary>
    /// Added to the normalised vertical position each step, so -0.01 takes about 100 fixed steps
    /// from top (1) to bottom (0).
    /// </summary>
    public float scrollAmount = -0.01f;
    bool scrollEnabled = true;

    private EventSystem eventSystem;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        StartCoroutine(ScrollDown());

        eventSystem = FindObjectOfType<EventSystem>();
    }

    public void GoToMenu() {
        SceneManager.LoadScene(0);
    }

    public void StopAutoScroll() {
        scrollEnabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire")) {
            // Only presses over UI stop the scroll, so the reader can take over by clicking the
            // view.
            if (eventSystem.IsPointerOverGameObject())
            {
                StopAutoScroll();
            }
        }
    }

    IEnumerator ScrollDown() {
        yield return new WaitForSeconds(1f);
        // The loop ends once y reaches 0 or below, and the break lets a user stop it early.
        while (scrollRect.normalizedPosition.y > 0.0f)
        {
            if (!scrollEnabled) {
                break;
            }

            scrollRect.normalizedPosition += new Vector2(0, scrollAmount);
            yield return new WaitForFixedUpdate();
        }
    }
}
