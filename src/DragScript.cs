/*
 * Drives a player balloon: touch or mouse drags move it sideways and deflate it, and releasing
 * lets it inflate. Scale, vertical speed, sound and score are updated in fixed steps. startGame
 * must run first: it counts the game, checks unlock conditions, saves shared game data, and either
 * starts play or shows a tutorial that delays it. Update only samples input into dragging, dragX
 * and removex, which FixedUpdate then consumes and clears. Shrinking to the minimum size ends the
 * run by hiding this balloon and dropping a falling clone, and returnBalloon later restores it.
 */
using UnityEngine;

public class DragScript : MonoBehaviour
{

    private bool dragging;
    /// <summary>
    /// Horizontal world-space distance the pointer moved since the last sample; FixedUpdate applies
    /// it once through MovePosition and resets it to zero.
    /// </summary>
    private float dragX;

    private GameObject rope;
    public float grow_amount;
    public float pressedSpeed;
    public float releasedSpeed;
    public float powerUpSpeed;
    public float shrink_amount;
    public Vector3 drag_pos;

    /// <summary>
    /// True while the first-game tutorial is visible; while it is set, gameStarted stays false, so
    /// input and physics stay idle.
    /// </summary>
    private bool inTutorial;

    private Rigidbody rb;
    private BalloonData bd;
    /// <summary>
    /// Local start flag that gates Update and FixedUpdate; unlike gd.gameStarted, it is set only
    /// once the tutorial, if any, is gone.
    /// </summary>
    private bool gameStarted;

    private GameData gd;

    public AudioClip deflateAudio;

    public AudioClip inflateAudio;

    public AudioClip powerupAudio;

    public AudioClip fallAudio;

    /// <summary>
    /// Records which clip is loaded, so FixedUpdate swaps and restarts audio only when the wanted
    /// sound changes rather than on every step.
    /// </summary>
    private BalloonAudioStatus audioStatus;

    private AudioSource audioSource;
    public int pointsPerPSI = 100;


    private float minStartTime;


    public UnityEngine.Events.UnityEvent showEndCard;
    public UnityEngine.Events.UnityEvent closeChooseMenu;

    public GameObject tutorial;

    /// <summary>
    /// Called by name through Invoke one second after the balloon dies.
    /// </summary>
    void ShowEndCard()
    {
        showEndCard.Invoke();
    }

    // Start is called before the first frame update
    void Start()
    {
        bd = GetComponent<BalloonData>();
        audioSource = GetComponent<AudioSource>();
        bd.pressed = false;
        // startGame calls made within 0.1 s of Start are ignored.
        minStartTime = Time.fixedTime + 0.1f;
        
        rb = GetComponent<Rigidbody>();
        rope = transform.Find("rope").gameObject;

        gd = GameData.getInstance();
    }

    public void startGame()
    {
       
        // The shared flag makes repeated calls no-ops once a game is running.
        if (gd.gameStarted)
        {
            return;
        }
        // While the balloon menu is open, the start tap only closes it.
        if (gd.inBalloonMenu || minStartTime >= Time.fixedTime)
        {
            if (gd.inBalloonMenu)
            {
                closeChooseMenu.Invoke();
            }
            return;
        }
        if(gd.vibrationOn)
        {
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.HeavyImpact);
        }
        gd.numGamesPlayed++;

        // Reached on the 100th start, since the counter was just incremented; the key check keeps
        // it from firing again.
        if (gd.numGamesPlayed >= 100 && !gd.unlockedBalloons.ContainsKey(5))
        {
            gd.unlockedBalloons[5] = true;
            gd.newBalloon = true;
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("unlock_balloon:balloon_zigzag");
        }

        if (!gd.unlockedBalloons.ContainsKey(4))
        {

            // Tracks a streak of play days. Under 24 hours since the stamp changes nothing, 24 to
            // 48 hours extends the streak and restamps, and longer gaps restart it at 1. For
            // example, a start after a long gap sets 1, a start a day later sets 2, and another a
            // day after that sets 3 and unlocks key 4.
            System.TimeSpan diff = System.DateTime.Now - gd.lastDayPlayed;
            if (diff.TotalDays < 1)
            {

            }
            else if (diff.TotalHours < 48)
            {
                
                gd.consecutiveDays++;
                gd.lastDayPlayed = System.DateTime.Now;
                if (gd.consecutiveDays >= 3)
                {
                    gd.unlockedBalloons[4] = true;
                    gd.newBalloon = true;
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("unlock_balloon:balloon_rings");
                }
                

            }
            else 
            {
                gd.consecutiveDays = 1;
                gd.lastDayPlayed = System.DateTime.Now;

            }



        }

        // numGamesPlayed is 1 only on the first start, which shows the tutorial. The tutorial ends
        // after 3 seconds or on the first tap, whichever comes first, and only then is gameStarted
        // set.
        if(gd.numGamesPlayed == 1)
        {
            tutorial.SetActive(true);
            inTutorial = true;
            Invoke("RemoveTutorial", 3.0f);

        }
        else
        {
            gameStarted = true;
        }
        // Set even during the tutorial, so a second startGame call returns early.
        gd.gameStarted = true;
        gd.saveData();
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "level_" + gd.currentLvl);
        // The start is reported as a progression event for the current level, and a bottom banner
        // ad is shown.
        EasyMobile.Advertising.ShowBannerAd(EasyMobile.BannerAdPosition.Bottom);
       
    }

    private void RemoveTutorial()
    {
        // The guard means a tap and the delayed Invoke can both arrive, and only the first one
        // acts.
        if(inTutorial)
        {
            tutorial.SetActive(false);
            inTutorial = false;
            gameStarted = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
      
        if (gd.inBalloonMenu || !bd.alive)
        {
            return;
        }
        // The horizontal limit shrinks as the balloon grows: at scale 0.1 it is 100 - 23.689 - 9 =
        // 67.311, and it passes zero near scale 0.384, where FixedUpdate pops the balloon.
        float maxAllowedRight = 100f - 236.89f * transform.localScale.x - 9f ;


        if (!gameStarted)
        {

            if(inTutorial)
            {
                if (Input.touchCount > 0)
                {
                    Touch t = Input.touches[0];
                    if (t.phase == TouchPhase.Began)
                    {
                        RemoveTutorial();
                    }


                }
                if (Input.GetMouseButtonDown(0))
                {
                    RemoveTutorial();
                }
            }
            return;
        }


        // Touch input takes priority; the mouse branches below run only when no finger is down.
        if (Input.touchCount > 0)
        {
            Touch t = Input.touches[0];
            if (t.phase == TouchPhase.Began )
            {
                dragging = true;
                bd.pressed = true;
                // A new press only records the anchor point; movement is measured from it on later
                // Moved phases.
                drag_pos = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(t.position.x,
                t.position.y,UnityEngine.Camera.main.transform.position.z));
                dragX = 0.0f;

            }
            else if(t.phase == TouchPhase.Moved && dragging)
            {
                Vector3 temp = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(t.position.x,
                t.position.y, UnityEngine.Camera.main.transform.position.z));
                temp.x = Mathf.Min(maxAllowedRight, Mathf.Max(-maxAllowedRight, temp.x));
                
                // Tells the next FixedUpdate to zero horizontal velocity, so sideways motion comes
                // only from the drag.
                removex = true;
                dragX = temp.x - drag_pos.x;
                drag_pos = temp;

            }
            else if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                dragging = false;
                bd.pressed = false;
                
                dragX = 0.0f;
            }



        }
        else if (Input.GetMouseButtonDown(0))
        {
            dragging = true;
            bd.pressed = true;
            drag_pos = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                Input.mousePosition.y, UnityEngine.Camera.main.transform.position.z));
            dragX = 0.0f;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            dragging = false;
            bd.pressed = false;
            dragX = 0.0f;
        }
        else if (dragging)
        {
            // The mouse has no Moved phase, so while the button is held, every frame re-samples
            // the cursor and computes the delta.
            Vector3 temp = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                Input.mousePosition.y, UnityEngine.Camera.main.transform.position.z));

            removex = true;
            temp.x = Mathf.Min(maxAllowedRight, Mathf.Max(-maxAllowedRight, temp.x));
            dragX = temp.x - drag_pos.x;
            drag_pos = temp;
        }
    }


    /// <summary>
    /// Set by Update on any drag movement and cleared at the end of each FixedUpdate, so it affects
    /// only the next physics step.
    /// </summary>
    bool removex;

    void FixedUpdate()
    {

        if (gd.inBalloonMenu || !gameStarted || !bd.alive)
        {
            return;
        }
        float maxAllowedRight = 100f - 236.89f * transform.localScale.x - 9f;
        // Once the balloon is too wide for the play area, it is popped instead of continuing.
        if(maxAllowedRight < 0)
        {
            GetComponent<BalloonCollisionScript>().popBalloon();
            return;
        }
        // A drag shrinks the scale by shrink_amount per second, so this is the number of seconds
        // of deflation left before the 0.018 floor. With shrink_amount 0.05, the warning starts
        // below scale 0.018 + 1.3 × 0.05 = 0.083.
        float balloon_alpha = (transform.localScale.x - 0.018f) / shrink_amount;
        if (balloon_alpha <= 1.3f)
        {
            bd.smallWarning = true;
        }
        else
        {
            bd.smallWarning = false;
        }
        if (bd.alive)
        {
            // Score grows with upward speed and drops while falling: at 4 units/s, 100 points per
            // PSI and a 0.02 s step, each step adds 4 × 100 × 0.02 × 0.25 = 2.
            gd.currentScore +=  (rb.velocity.y * pointsPerPSI * Time.deltaTime * 0.25f);
            if (gd.currentScore > 5000f && !gd.unlockedBalloons.ContainsKey(1) )
            {
                gd.unlockedBalloons[1] = true;
                gd.newBalloon = true;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("unlock_balloon:balloon_stars");
                // Saved at once so the unlock persists even if the run ends before another save.
                gd.saveData();

            }
        }

        if (gd.inPowerup)
        {

            // The 30-unit cap rarely binds, so the balloon moves by the full dragX. Each delta is
            // applied once, so a finger held still moves nothing.
            rb.MovePosition(Vector3.MoveTowards(transform.position,
              new Vector3(transform.position.x + dragX, transform.position.y, transform.position.z), 30.0f));
            dragX = 0.0f;
            // A Lerp factor of 0.1 closes a tenth of the gap each step, so vertical speed eases
            // toward powerUpSpeed rather than jumping.
            rb.velocity = new Vector3(removex? 0.0f : rb.velocity.x,
                    Mathf.Lerp(rb.velocity.y, powerUpSpeed, 0.1f), rb.velocity.z);

            if (audioStatus != BalloonAudioStatus.POWERUP)
            {
                audioSource.Stop();
                audioSource.clip = powerupAudio;
                if(gd.audioOn)
                {
                    audioSource.Play();
                }
                
                audioStatus = BalloonAudioStatus.POWERUP;

            }

        }

        else
        {


            // Without a drag, the balloon inflates by grow_amount per second on every axis.
            if (!dragging)
            {
                //update the scale of the balloon
                Vector3 ls = transform.localScale;
                ls.x += grow_amount * Time.fixedDeltaTime;
                ls.y += grow_amount * Time.fixedDeltaTime;
                ls.z += grow_amount * Time.fixedDeltaTime;
                transform.localScale = ls;
                // The rope is a child, so its scale is set inversely to the balloon's to keep its
                // world size fixed: 12 × 0.1 and 30 × 0.04 both give 1.2.
                float rope_s = 30.0f * (0.04f / ls.x);
                rope.transform.localScale = new Vector3(rope_s, rope_s, rope_s);
            }

            else
            {


                rb.MovePosition(Vector3.MoveTowards(transform.position,
                    new Vector3(transform.position.x + dragX, transform.position.y, transform.position.z), 30.0f ));
                dragX = 0.0f;
                // Dragging costs size; at 0.018 or below, the run ends.
                if (transform.localScale.x > 0.018f )
                {
                    //update the scale of the balloon
                    Vector3 ls = transform.localScale;
                    float t_amount = shrink_amount * Time.fixedDeltaTime;
                    ls.x -= t_amount;
                    ls.y -= t_amount;
                    ls.z -= t_amount;
                    transform.localScale = ls;
                    float rope_s = 30.0f * (0.04f / ls.x);
                    rope.transform.localScale = new Vector3(rope_s, rope_s, rope_s);
                }
                else
                {
                    // Freezes this balloon and disables its collider for the death sequence.
                    bd.alive = false;
                    GetComponent<CapsuleCollider>().enabled = false;
                    rb.velocity = Vector3.zero;
                    rb.isKinematic = true;
                    rb.useGravity = false;
                    audioSource.Stop();
                    audioSource.clip = fallAudio;
                    Invoke("ShowEndCard", 1f);
                    // Cloning before hideBalloon leaves the clone's renderers enabled, so the
                    // clone is what the player sees fall. Its Rigidbody is switched back to
                    // dynamic with gravity, because this one was just made kinematic.
                    GameObject copy = Instantiate(this.gameObject);
                  
                    hideBalloon();

                    Rigidbody rbc = copy.GetComponent<Rigidbody>();
                    rbc.isKinematic = false;
                    rbc.useGravity = true;

                    if (gd.audioOn)
                    {
                        audioSource.Play();
                    }

                    return;
                }
                
                  
                
                }
            // Sound follows bd.pressed rather than dragging; Update sets both together.
            if (bd.pressed)
            {
                if (audioStatus != BalloonAudioStatus.DEFLATE)
                {
                    audioSource.Stop();
                    audioSource.clip = deflateAudio;
                    if (gd.audioOn)
                    {
                        audioSource.Play();
                    }

                    audioStatus = BalloonAudioStatus.DEFLATE;

                }
            }
            else
            {

                if (audioStatus != BalloonAudioStatus.INFLATE)
                {
                    audioSource.Stop();
                    audioSource.clip = inflateAudio;
                    if (gd.audioOn)
                    {
                        audioSource.Play();
                    }
                    audioStatus = BalloonAudioStatus.INFLATE;

                }
            }
            

            // Pressing and releasing pick different target rise speeds, each approached by a tenth
            // of the remaining gap per step.
            rb.velocity = new Vector3(removex ? 0.0f : rb.velocity.x,
                Mathf.Lerp(rb.velocity.y, (bd.pressed ? pressedSpeed : releasedSpeed), 0.1f), rb.velocity.z);


        }
        // Published on every active step for other code that reads the balloon height.
        gd.balloonY = transform.position.y;
        // Cleared here so a drag affects horizontal velocity for only one physics step.
        removex = false;
    }

    public void returnCollisionToBalloon()
    {
        GetComponent<CapsuleCollider>().enabled = true;
    }

    /// <summary>
    /// Hides only the model and rope renderers; callers handle the collider and physics.
    /// </summary>
    public void hideBalloon()
    {
        transform.Find("balloon_model").GetComponent<MeshRenderer>().enabled = false;
        transform.Find("rope").GetComponent<SkinnedMeshRenderer>().enabled = false;

    }

    private void showBalloon()
    {
        transform.Find("balloon_model").GetComponent<MeshRenderer>().enabled = true;
        transform.Find("rope").GetComponent<SkinnedMeshRenderer>().enabled = true;

    }

    public void returnBalloon()
    {
        // Revival resets size to 0.1, stops motion and keeps gravity off, since FixedUpdate drives
        // vertical speed itself.
        bd.alive = true;
        bd.aliveTime = Time.time;
        // A release while dead went unseen, so the revived balloon starts untouched.
        dragging = false;
        bd.pressed = false;
        rb.velocity = Vector3.zero;
        rb.isKinematic = false;
        rb.useGravity = false;
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        showBalloon();
        // NONE differs from every clip state, so the next FixedUpdate loads and starts the fitting
        // sound.
        audioStatus = BalloonAudioStatus.NONE;
        returnCollisionToBalloon();

    }
}
