/*
 * Builds a horizontal hero picker. One selection prefab per costume is instantiated under this
 * RectTransform. The child nearest the screen centre becomes the chosen one: it is scaled up and
 * shown with its name, description, page count and a play or unlock button. Start spawns the
 * children, and half a second later PutTheFirst applies the locked or unlocked looks, computes the
 * scroll bounds, centres the first hero and sets ready. From then on Update clamps the content,
 * picks the closest child and snaps it to the centre once scrolling slows and no finger is down.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TG_ContentScroll : MonoBehaviour
{
    RectTransform rectTransform;
    /// <summary>
    /// World-space centre of the main camera's view. Only its x is used, as the fixed point every
    /// child is measured against.
    /// </summary>
    Vector2 screenMid;
    int chosenIndex;
    /// <summary>
    /// Child that was last scaled up; -1 means none yet, so the first selection has nothing to
    /// shrink.
    /// </summary>
    int prevIndex = -1;
    /// <summary>
    /// Child index the last snap tween was started for; -1 lets the next release start a new snap.
    /// </summary>
    int animIndex = -1;
    [HideInInspector]
    public float minX;
    [HideInInspector]
    public float maxX;
    public ScrollRect scrollRect;
    bool ready;

    public Material unlockedMaterial;
    public Material lockedMaterial;

    /// <summary>
    /// True from a touch that began until a touch ends or is cancelled; it blocks snapping while a
    /// finger is on the screen.
    /// </summary>
    bool isClicked;

    public Text heroNameText;
    public Text heroDescText;
    public Text pageNumberText;

    public Text unlockText;
    public Text unlockPriceText;

    public Button unlockButton;
    public Button restoreButton;
    public Button playButton;

    /// <summary>
    /// Target scales given to DOScale for unselected and selected children.
    /// </summary>
    public float minScale = 200f;
    public float maxScale = 400f;
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        screenMid = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
        PutAllCostumes();
        // Child positions are only read after this delay. Until PutTheFirst sets ready, minX and
        // maxX are both 0, so LimitPos holds the content at world x 0 and nothing is selected or
        // snapped.
        Invoke("PutTheFirst", 0.5f);
        // Fills the texts for index 0 at once, so they are set during the delay.
        PutChosenHero();

        unlockButton.onClick.AddListener(UnlockChosenHero);

        playButton.onClick.AddListener(PlayChosenHero);

        unlockButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stores the centred costume as the one to play, then fades to the InGame scene.
    /// </summary>
    void PlayChosenHero()
    {
        TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.allCostumes[chosenIndex];
        TG_Transition.instance.sceneName = "InGame";
        TG_Transition.instance.FadeIn();
    }

    /// <summary>
    /// Marks the centred costume unlocked and gives its child the unlocked material and base. It
    /// takes the hero out of pose mode, records the costume in unlockedCostumes and saves.
    /// </summary>
    void UnlockChosenHero()
    {
        unlockButton.gameObject.SetActive(true);
        playButton.gameObject.SetActive(false);
        transform.GetChild(chosenIndex).GetComponentInChildren<SpriteRenderer>().material = unlockedMaterial;
        transform.GetChild(chosenIndex).GetComponent<TG_HeroSelection>().baseLocked.SetActive(false);
        transform.GetChild(chosenIndex).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(true);
        transform.GetChild(chosenIndex).GetComponentInChildren<Animator>().SetBool("poseMode",false);

        TG_Costume c = TG_CostumeManager.instance.allCostumes[chosenIndex];
        c.isLocked = false;

        unlockButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);

        TG_CostumeManager.instance.unlockedCostumes.Add(c);

        TG_SaveLoad.Save();
    }

    void PutChosenHero()
    {
        TG_Costume c = TG_CostumeManager.instance.allCostumes[chosenIndex];
        heroNameText.text = c.name;
        heroDescText.text = c.desc;
        // Page text is one-based; for example, chosenIndex 2 of 5 costumes shows 3/5.
        pageNumberText.text = "" + (chosenIndex+1) + "/" + TG_CostumeManager.instance.allCostumes.Count;
    }
    void CheckIsClicked()
    {
        // Touches are read in order, so the later touch in the list decides isClicked within a
        // frame; mouse input is not read here.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                isClicked = true;
            }
            else if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
            {
                isClicked = false;
            }
        }
    }
    /// <summary>
    /// Children are created in list order and keep their prefab layout, so child i matches
    /// allCostumes[i], which the other methods rely on.
    /// </summary>
    void PutAllCostumes()
    {
        List<TG_Costume> l = TG_CostumeManager.instance.allCostumes;
        int count = l.Count;
 
        for (int i = 0; i < count; i++)
        {
            TG_Costume c = l[i];
            GameObject g = Instantiate(c.costumeSelectionPrefab);
            g.transform.SetParent(transform,false);
             
        }
    }
    /// <summary>
    /// The content x that centres a child is the current content x plus screenMid.x minus the
    /// child's x. Applied to the first and last child, this gives the scroll range. At least one
    /// child must exist.
    /// </summary>
    void GetMinMaxPosX()
    {
        RectTransform first = transform.GetChild(0).GetComponent<RectTransform>();
        float diffFirst = screenMid.x - first.position.x;
        Vector3 targetRectFirstPos = rectTransform.position;
        targetRectFirstPos.x += diffFirst;
        minX = targetRectFirstPos.x;

        RectTransform last = transform.GetChild(transform.childCount-1).GetComponent<RectTransform>();
        float diffLast = screenMid.x - last.position.x;
        Vector3 targetRectLastPos = rectTransform.position;
        targetRectLastPos.x += diffLast;
        maxX = targetRectLastPos.x;
    }
    void LimitPos()
    {
        Vector3 pos = rectTransform.position;
        // StopMovement cancels the ScrollRect's inertia, so it does not keep pushing past the
        // clamped edge.
        if(pos.x < maxX)
        {
            pos.x = maxX;
            rectTransform.position = pos;
            scrollRect.StopMovement();
        }
        if(pos.x > minX)
        {
            pos.x = minX;
            rectTransform.position = pos;
            scrollRect.StopMovement();
        }
    }
    /// <summary>
    /// Picks the child with the smallest horizontal distance to screenMid. The strict comparison
    /// means a tie keeps the lower index.
    /// </summary>
    void FindClosestAndZoomIt()
    {
        int length = transform.childCount;
        float minDiff = Mathf.Infinity;
        int index = 0;
    
        for(int i = 0; i < length; i++)
        {
            RectTransform childRt = transform.GetChild(i).GetComponent<RectTransform>();

            float diff = screenMid.x - childRt.position.x;

            float absoluteDiff = Mathf.Abs(diff);

            if(absoluteDiff < minDiff)
            {
                minDiff = absoluteDiff;
                index = i;
            }
        }
       
        // Runs only when the choice changes: the previous hero shrinks and goes back into pose
        // mode, the new one grows, and the buttons and texts follow its lock state.
        if(chosenIndex != index)
        {
            chosenIndex = index;
            if(prevIndex >= 0)
            {
                if (prevIndex != chosenIndex)
                {
                    transform.GetChild(prevIndex).DOScale(minScale, 0.2f);
                    transform.GetChild(prevIndex).GetComponentInChildren<Animator>().SetBool("poseMode", true);
                }
            }
            chosenIndex = index;
            transform.GetChild(chosenIndex).DOScale(maxScale, 0.2f);
           
            prevIndex = index;

            TG_Costume c = TG_CostumeManager.instance.allCostumes[chosenIndex];
            // Locked heroes keep posing; only unlocked ones leave pose mode.
            if(!c.isLocked)
            {
                
                transform.GetChild(chosenIndex).GetComponentInChildren<Animator>().SetBool("poseMode", false);
                unlockButton.gameObject.SetActive(false);
                playButton.gameObject.SetActive(true);
            }
            else
            {
                unlockButton.gameObject.SetActive(true);
                playButton.gameObject.SetActive(false);
            }
            PutChosenHero();
        }

        // Snaps only once the fling has slowed to 50 units/s or less and no finger is down.
        // animIndex starts one snap tween per release, not a new one every frame.
        if (Mathf.Abs(scrollRect.velocity.x) <= 50 && !isClicked)
        {
            scrollRect.StopMovement();
            RectTransform targetRect = transform.GetChild(chosenIndex).GetComponent<RectTransform>();
            // Example: with screenMid.x 0, content x 100 and child x 250, the difference is -250
            // and the target content x is -150, which puts the child at 0.
            float difference = screenMid.x - targetRect.position.x;
            Vector3 targetRectPos = rectTransform.position;
            targetRectPos.x += difference;
            if (difference != 0 && animIndex != chosenIndex)
            {
                rectTransform.DOMoveX(targetRectPos.x, 0.2f);
                animIndex = chosenIndex;
            }
        }
        else
        {
            // While a finger is down or the scroll is fast, DOKill(true) completes any running
            // snap tween at once. Resetting animIndex lets the next release snap again.
            rectTransform.DOKill(true);
            animIndex = -1;
        }

    }

    void Update()
    {
        CheckIsClicked();

        // Clamping runs before selection, so the closest child is measured with the content inside
        // its bounds.
        LimitPos();

        if (ready)
        {
            FindClosestAndZoomIt();
        }
    }

    /// <summary>
    /// Centres the given child with a 0.2 s move and scale-up, without waiting for the scroll to
    /// slow. Unlike FindClosestAndZoomIt, it takes the hero out of pose mode whatever its lock
    /// state, and it leaves the texts as they are.
    /// </summary>
    void GoTo(int index)
    {
        // On the first call prevIndex is -1, so nothing is shrunk.
        if (prevIndex >= 0)
        {
            if (prevIndex != chosenIndex)
            {
                transform.GetChild(prevIndex).DOScale(minScale, 0.2f);
                transform.GetChild(prevIndex).GetComponentInChildren<Animator>().SetBool("poseMode", false);
            }
        }

        chosenIndex = index;
        RectTransform targetRect = transform.GetChild(chosenIndex).GetComponent<RectTransform>();
        float difference = screenMid.x - targetRect.position.x;
        Vector3 targetRectPos = rectTransform.position;
        targetRectPos.x += difference;
        rectTransform.DOMoveX(targetRectPos.x, 0.2f);
        transform.GetChild(chosenIndex).DOScale(maxScale, 0.2f);
        transform.GetChild(chosenIndex).GetComponentInChildren<Animator>().SetBool("poseMode", false);
        prevIndex = index;

        TG_Costume c = TG_CostumeManager.instance.allCostumes[chosenIndex];
        if(!c.isLocked)
        {
            unlockButton.gameObject.SetActive(false);
            playButton.gameObject.SetActive(true);
        }
        else
        {
            unlockButton.gameObject.SetActive(true);
            playButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Every hero starts in pose mode with the material and base matching its lock state. Bounds
    /// are computed before GoTo(0) and before ready, because LimitPos and the snap depend on them;
    /// GoTo sets prevIndex, so a later selection shrinks index 0.
    /// </summary>
    void PutTheFirst()
    {
        int length = transform.childCount;
        for(int i = 0; i < length; i++)
        {
            Animator animator = transform.GetChild(i).GetComponentInChildren<Animator>();
            animator.SetBool("poseMode", true);

            TG_Costume c = TG_CostumeManager.instance.allCostumes[i];
            
            if(!c.isLocked)
            {
                transform.GetChild(i).GetComponentInChildren<SpriteRenderer>().material = unlockedMaterial;
                transform.GetChild(i).GetComponent<TG_HeroSelection>().baseLocked.SetActive(false);
                transform.GetChild(i).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(true);
            }
            else
            {
                transform.GetChild(i).GetComponentInChildren<SpriteRenderer>().material = lockedMaterial;
                transform.GetChild(i).GetComponent<TG_HeroSelection>().baseLocked.SetActive(true);
                transform.GetChild(i).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(false);
            }
        }
        GetMinMaxPosX();
        GoTo(0);
        ready = true;
    }
}
