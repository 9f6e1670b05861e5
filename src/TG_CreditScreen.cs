/*
 * Scrolls a credits block upward at speed units per second until it reaches endY. Each time Show
 * opens the screen, it restarts from a fixed height at the bottom; the back button hides the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_CreditScreen : MonoBehaviour
{
    public GameObject objectScroll;
    public float speed;
    public float endY;
    public Button back;
    void Start()
    {
        back.onClick.AddListener(Hide);
    }
    public void Show()
    {
        gameObject.SetActive(true);
        RestartPlace();
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void RestartPlace()
    {
        RectTransform rectTransform = objectScroll.GetComponent<RectTransform>();
        Vector3 pos = rectTransform.localPosition;
        // Fixed local start height; Show calls RestartPlace, so each opening replays the credits
        // from here.
        pos.y = -155;
        rectTransform.localPosition = pos;
    }
    // Update is called once per frame
    void Update()
    {
        RectTransform rectTransform = objectScroll.GetComponent<RectTransform>();
        Vector3 pos = rectTransform.localPosition;
        if (pos.y < endY)
        {
            // Mathf.Min stops exactly at endY instead of overshooting by one frame's step.
            pos.y = Mathf.Min(pos.y + speed * Time.deltaTime, endY);
            rectTransform.localPosition = pos;
        }
    }
}
