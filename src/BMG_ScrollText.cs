/*
 * Scrolls overflowing text inside this panel. Start adds a ScrollRect and a RectMask2D around the
 * first child, which must carry Text, RectTransform and ContentSizeFitter. Rebuild picks one axis
 * from the text's overflow modes. Update then runs a state machine that pauses, scrolls at speed,
 * and returns to the start. When the text fits, the component disables itself and the ScrollRect
 * until Rebuild runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BMG_ScrollText : MonoBehaviour
{
    /// <summary>
    /// Checked only on the horizontal path; setting it mid-scroll restarts from the left on the
    /// next frame and clears it.
    /// </summary>
    public bool startFromBegining = false;
    public float speed = 10f;

    /// <summary>
    /// Horizontal runs Start, Prepare, Wait, Update, then back to Wait; vertical adds Finish after
    /// Update.
    /// </summary>
    enum State { Start, Prepare, Wait, Update, Finish };
    private State state = State.Start;

    private ScrollRect scrollRect;

    private Text text;
    private RectTransform rect;
    private RectTransform panelRect;
    private ContentSizeFitter fitter;

    private bool horizontal;
    private bool vertical;
    Vector2 textSize = new Vector2();
    Vector2 panelSize = new Vector2();
    float panelSpace;
    /// <summary>
    /// Seconds left in Wait or Finish.
    /// </summary>
    private float delay;

    // Use this for initialization
    void Start()
    {
        panelRect = gameObject.GetComponent<RectTransform>();

        Transform child = transform.GetChild(0);
        text = child.GetComponent<Text>();
        rect = child.GetComponent<RectTransform>();
        fitter = child.GetComponent<ContentSizeFitter>();

        AddScrollRect();
        gameObject.AddComponent<RectMask2D>();
        Rebuild();
    }

    void OnDisable()
    {
        // Returning to Start makes the next enabled Update reset the scroll position.
        ResetText();
    }

    public void ResetText()
    {
        state = State.Start;
    }

    void AddScrollRect()
    {
        scrollRect = gameObject.AddComponent<ScrollRect>();
        scrollRect.movementType = ScrollRect.MovementType.Elastic;
        // Without inertia, a drag does not keep the content moving after release.
        scrollRect.inertia = false;
        scrollRect.content = rect;
    }

    public void Rebuild()
    {
        horizontal = text.horizontalOverflow == HorizontalWrapMode.Overflow;
        // Horizontal takes precedence, so text that overflows on both axes scrolls only sideways.
        vertical = !horizontal && text.verticalOverflow == VerticalWrapMode.Overflow;

        scrollRect.horizontal = horizontal;
        scrollRect.vertical = vertical;

        // MinSize on the scroll axis lets the content rect grow to the text's size there, which
        // Prepare then measures.
        if (horizontal)
        {
            fitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
            fitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
        }
        else if (vertical)
        {
            fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            fitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
        }

        scrollRect.horizontalNormalizedPosition = 0;
        scrollRect.enabled = true;
        // Update disables the component when the text fits, so Rebuild turns it back on.
        enabled = true;

        // Sizes are measured here and again in the Prepare state.
        Prepare();
        state = State.Start;
    }

    void Prepare()
    {
        textSize.x = rect.rect.width;
        textSize.y = rect.rect.height;
        panelSize.x = panelRect.rect.width;
        panelSize.y = panelRect.rect.height;

        if (horizontal)
        {
            // Example: text 500 wide, panel 200 gives 200 / 300 / 2 ≈ 0.333. If the text is no
            // wider, the value is infinite or negative, but Update never scrolls then.
            panelSpace = panelSize.x / (textSize.x - panelSize.x) / 2;
        }
        else if (vertical)
        {
            // a is the extra height from line spacing above 1, and b is the panel height over the
            // overflow height.
            float a = (text.lineSpacing - 1) * text.font.lineHeight;
            float b = panelSize.y / (textSize.y - panelSize.y);
            panelSpace = ((textSize.y / 2) - a - b) / (textSize.y - b) - (b / 2);
        }
    }

    void Update()
    {
        if (horizontal)
        {
            if (textSize.x - panelSize.x > 0)
            {
                if (state == State.Start) //INIT
                {
                    scrollRect.horizontalNormalizedPosition = 0;
                    state = State.Prepare;
                }
                else
                if (startFromBegining) //REINIT
                {
                    startFromBegining = false;
                    scrollRect.horizontalNormalizedPosition = 0;
                    state = State.Prepare;
                }
                else
                    if (state == State.Prepare)
                {
                    Prepare();
                    state = State.Wait;
                    delay = 2f;
                }
                else
                        if (state == State.Wait)
                {
                    delay -= Time.deltaTime;
                    if (delay <= 0)
                    {
                        state = State.Update;
                    }
                }
                else
                        if (state == State.Update)
                {
                    // Example: speed 10 and text 500 wide advance the position by 0.02 per second.
                    scrollRect.horizontalNormalizedPosition += speed / textSize.x * Time.deltaTime;

                    // With panelSpace 0.333, the scroll ends at 0.833, jumps back to 0 and waits 2
                    // seconds before repeating.
                    if (scrollRect.horizontalNormalizedPosition >= (0.5f + panelSpace))
                    {
                        state = State.Wait;
                        delay = 2f;
                        scrollRect.horizontalNormalizedPosition = 0;
                    }
                }
            }
            else
            {
                // The text fits, so the content takes the panel's size and scrolling stops until
                // Rebuild.
                rect.sizeDelta = new Vector2(panelRect.rect.width, panelRect.rect.height);
                scrollRect.enabled = false;
                enabled = false;
            }
        }
        else
            if (vertical)
        {
            if (textSize.y - panelSize.y > 0)
            {
                if (state == State.Start) //INIT
                {
                    // Normalized 1 is the top of the content.
                    scrollRect.verticalNormalizedPosition = 1;
                    state = State.Prepare;
                }
                else
                        if (state == State.Prepare)
                {
                    Prepare();
                    state = State.Wait;
                    delay = 2f;
                }
                else
                        if (state == State.Wait)
                {
                    // The top position is re-applied every frame while waiting.
                    scrollRect.verticalNormalizedPosition = 1;
                    delay -= Time.deltaTime;
                    if (delay <= 0)
                    {
                        state = State.Update;
                    }
                }
                else
                        if (state == State.Update)
                {
                    // Example: speed 10, width 200, text 300 high in a 100 high panel gives 10 /
                    // 200 / 3 ≈ 0.0167 per second.
                    scrollRect.verticalNormalizedPosition -= speed / textSize.x / (textSize.y / panelSize.y) * Time.deltaTime;
                    if (scrollRect.verticalNormalizedPosition <= 0)
                    {
                        state = State.Finish;
                        delay = 2f;
                    }
                }
                else
                        if (state == State.Finish)
                {
                    // Holds at the bottom for 2 seconds, then jumps to the top with a 1-second
                    // wait.
                    delay -= Time.deltaTime;
                    if (delay <= 0)
                    {
                        state = State.Wait;
                        delay = 1f;
                        scrollRect.verticalNormalizedPosition = 1;
                    }
                }
            }
            else
            {
                // The height delta is cleared only when the panel is taller than the text.
                if(panelRect.rect.height > rect.rect.height)
                    rect.sizeDelta = new Vector2(rect.sizeDelta.x, 0);

                scrollRect.enabled = false;
                enabled = false;
            }
        }
    }
}
