/*
 * Plays a reveal when more is pressed. The buttons and texts hide while the phone booth animates
 * and the checker background flashes yellow. Next, a white overlay fades in and out, and the hero
 * pops in with particles before the buttons return. Each step starts from the previous tween's
 * OnComplete, so the order is fixed: RunGatcha, ShowWhite, DelayWhite, ScaleHero, then HideWhite.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TG_GatchaScreen : MonoBehaviour
{
    public RectTransform phoneBooth;
    public GameObject white;
    public Image checkerBG;
    public RectTransform hero;
    public GameObject title;
    public GameObject desc;
    public Button play;
    public Button back;
    public Button more;
    public Text coin;
    public Text heroName;
    public Text heroDesc;
    Image whiteImage;

    public ParticleSystem particle;

    public Animator phoneBoothAnimator;
    bool gotBonus;

    public int heroLayerOrder;
    void Start()
    {
        whiteImage = white.GetComponent<Image>();

        // The booth animation stays off until RunGatcha enables it, and ScaleHero turns it off
        // again.
        phoneBoothAnimator.enabled = false;

        more.onClick.AddListener(RunGatcha);
        play.onClick.AddListener(Restart);
        back.onClick.AddListener(Hide);
    }

    void Restart()
    {
        TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
        TG_Transition.instance.FadeIn();
    }
    public void Show()
    {
        
        gotBonus = false;
        
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void RunGatcha()
    {
        phoneBoothAnimator.enabled = true;

        play.gameObject.SetActive(false);
        back.gameObject.SetActive(false);
        more.gameObject.SetActive(false);
        title.SetActive(false);
        desc.SetActive(false);

        white.SetActive(false);
        phoneBooth.gameObject.SetActive(true);
        hero.gameObject.SetActive(false);
        // Ten yoyo loops of 0.15 s take 1.5 s, and an even count ends back on the starting color.
        checkerBG.DOColor(new Color(1f, 1f, 0f), 0.15f).SetLoops(10, LoopType.Yoyo)
            .OnComplete(ShowWhite);
    }

    void ShowWhite()
    {
        Color col = whiteImage.color;
        // Alpha is zeroed before activation so the overlay does not appear at full opacity before
        // fading in.
        col.a = 0f;
        whiteImage.color = col;
        white.SetActive(true);
        whiteImage.DOFade(1f, 0.2f)
            .OnComplete(DelayWhite);
    }

    void DelayWhite()
    {
        
        whiteImage.DOFade(0f, 0.2f)
            .OnComplete(ScaleHero);
        phoneBooth.gameObject.SetActive(false);
        Color newCol = new Color(1f,1f,1f,1f);
        // Resets the checker to plain white after the flashing.
        checkerBG.color = newCol;
    }

    void ScaleHero()
    {
        gotBonus = true;

        // The hero starts almost invisible at 0.01 and bounces up to 2.5 over 0.5 s.
        hero.localScale = new Vector3(0.01f, 0.01f, 1f);
        hero.gameObject.SetActive(true);
        hero.DOScale(2.5f, 0.5f).SetEase(Ease.OutBounce);

        particle.Play();
        // HideWhite deactivates the overlay only once this fade has finished.
        whiteImage.DOFade(0f,0.2f)
            .OnComplete(HideWhite);
        title.SetActive(true);
        desc.SetActive(true);

        play.gameObject.SetActive(true);
        back.gameObject.SetActive(true);
        more.gameObject.SetActive(true);

        phoneBoothAnimator.enabled = false;
    }

    void ShowName()
    {

    }

    void HideWhite()
    {
        white.SetActive(false);
    }
}
