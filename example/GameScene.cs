// The game's scene, built in code as the engine's scene file would hold it: the objects, the
// components with their inspector values, and the events wired as the inspector wires them. Art
// is blank placeholders: named empty objects, materials, clips and sprites.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Creates every object of the scene in Build, with inspector values and listeners set in code; the
/// helpers below keep each object's setup short, and each one creates new objects or assets on
/// every call.
/// </summary>
public static class GameScene {
    /// <summary>
    /// Program.cs registers Build under this name and then loads the scene by it.
    /// </summary>
    public const string NAME = "Game";
    // The balloon's collider is as wide as DragScript's lane rule takes it: 236.89 units to a side at scale 1.
    const float BALLOON_SIZE = 2 * 236.89f;

    /// <summary>
    /// With no parent the object is made at the root; the test uses UnityEngine.Object's bool
    /// conversion, so a destroyed parent also counts as none.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null) {
        GameObject go = new GameObject(name);
        if (parent) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// A blank asset whose only content is its name; the name is what Program's screen prints, for
    /// example the balloon model's material.
    /// </summary>
    static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>
    /// Listeners run in the order given, each added once.
    /// </summary>
    static UnityEvent On(params Action[] calls) {
        UnityEvent e = new UnityEvent();
        foreach (Action call in calls) e.AddListener(call);
        return e;
    }

    static Text Label(string name, GameObject parent, string text = "") {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The click-sound listener is added before the given calls, so on each click the sound's
    /// handler runs first, then the calls in order.
    /// </summary>
    static Button ClickButton(string name, GameObject parent, params Action[] calls) {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<AudioSource>().clip = Art<AudioClip>("click");
        Button b = go.AddComponent<Button>();
        b.onClick.AddListener(go.AddComponent<ButtonClickSound>().playSound);
        foreach (Action call in calls) b.onClick.AddListener(call);
        return b;
    }

    /// <summary>
    /// An alpha of 0 also makes the canvas non-interactable, and Program's Click and Shown treat it
    /// as hidden and untappable until something raises both.
    /// </summary>
    static GameObject Canvas(string name, float alpha = 1) {
        GameObject go = Obj(name);
        go.AddComponent<Canvas>();
        CanvasGroup g = go.AddComponent<CanvasGroup>();
        g.alpha = alpha;
        g.interactable = alpha > 0;
        return go;
    }

    /// <summary>
    /// Starts hidden at alpha 0, but interactable is left as the component has it; settings_popup
    /// turns it off by hand.
    /// </summary>
    static CanvasGroup Group(string name, GameObject parent) {
        CanvasGroup g = Obj(name, parent).AddComponent<CanvasGroup>();
        g.alpha = 0;
        return g;
    }

    /// <summary>
    /// Returns the same object so a prefab can be assigned inline.
    /// </summary>
    static GameObject Prefab(GameObject go) {
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>An obstacle: one breakable piece, 50 wide and 30 high, so the lane beside it can be passed.</summary>
    static GameObject Obstacle(string name) {
        // Every obstacle is built the same way: only its name tells the twelve kinds apart.
        GameObject go = Obj(name);
        ObstacleScript os = go.AddComponent<ObstacleScript>();
        os.woodSounds = new[] { Art<AudioClip>("wood") };
        os.breakSounds = new[] { Art<AudioClip>("break") };
        go.AddComponent<AudioSource>();
        GameObject piece = Obj("piece", go);
        // Kinematic and without gravity, the piece stays where it is placed and is not pushed by
        // the balloon's physics.
        Rigidbody rb = piece.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
        // The collider sits on the child, and Program's screen names a collider by its parent, so
        // it is reported as the obstacle's name with "(Clone)" removed.
        piece.AddComponent<BoxCollider>().size = new Vector3(50, 30, 50);
        return Prefab(go);
    }

    /// <summary>
    /// The tag picks the outcome in BalloonCollisionScript: "Finish" wins, "Powerup" starts a
    /// power-up, and any other tag pops the balloon.
    /// </summary>
    static GameObject Trigger(string name, string tag, Vector3 size) {
        GameObject go = Obj(name);
        go.tag = tag;
        go.AddComponent<BoxCollider>().size = size;
        return Prefab(go);
    }

    static ParticleSystem Particles(string name, GameObject parent) => Obj(name, parent).AddComponent<ParticleSystem>();

    /// <summary>
    /// The explosion fades from the colour at full alpha to the same colour at alpha 0, for example
    /// red gives (1,0,0,1) to (1,0,0,0); changeBalloon uses the pair as the particles' start
    /// gradient.
    /// </summary>
    static BalloonSelection Balloon(string name, float r, float g, float b, string challenge) => new BalloonSelection {
        balloon_icon = Art<Sprite>(name), balloon_mat = Art<Material>(name), challngeText = challenge,
        explosionStartColor = new Color(r, g, b), explosionEndColor = new Color(r, g, b, 0)
    };

    /// <summary>
    /// Order matters: each method group passed to On or AddListener binds to an instance that must
    /// already exist, so the lose screen and the menu are built before the balloon's events are
    /// wired at the end.
    /// </summary>
    public static void Build() {
        GameObject level = Obj("level");
        LevelLoaderScript loader = level.AddComponent<LevelLoaderScript>();
        loader.branchSpikes = Obstacle("branchSpikes");
        loader.spinObs = Obstacle("spinObs");
        loader.triangle = Obstacle("triangle");
        loader.wallSpikes = Obstacle("wallSpikes");
        loader.funnelObs = Obstacle("funnelObs");
        loader.diagObs = Obstacle("diagObs");
        loader.spikeAreaObs = Obstacle("spikeAreaObs");
        loader.spikeAreaObs2 = Obstacle("spikeAreaObs2");
        loader.spikeAreaObs3 = Obstacle("spikeAreaObs3");
        loader.ballSpikeObs = Obstacle("ballSpikeObs");
        loader.ballMoveObs = Obstacle("ballMoveObs");
        loader.ledge = Obstacle("ledge");
        // A wide, flat 400 by 10 by 400 box, so the balloon meets it wherever it is across the
        // level.
        loader.endLevel = Trigger("endLevel", "Finish", new Vector3(400, 10, 400));
        // BalloonCollisionScript destroys this trigger on contact and ends the power-up 3 s later.
        loader.powerup = Trigger("powerup", "Powerup", new Vector3(20, 20, 20));
        loader.GameAnalyticsObj = Prefab(Obj("GameAnalytics"));
        loader.IronSourceEventsObj = Prefab(Obj("IronSourceEvents"));

        // The balloon.
        GameObject balloon = Obj("balloon");
        balloon.tag = "Player";
        balloon.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        balloon.AddComponent<BalloonData>();
        DragScript drag = balloon.AddComponent<DragScript>();
        drag.grow_amount = 0.02f;
        drag.shrink_amount = 0.04f;
        drag.pressedSpeed = 30;
        drag.releasedSpeed = 80;
        drag.powerUpSpeed = 250;
        drag.inflateAudio = Art<AudioClip>("inflate");
        drag.deflateAudio = Art<AudioClip>("deflate");
        drag.powerupAudio = Art<AudioClip>("powerup");
        drag.fallAudio = Art<AudioClip>("fall");
        balloon.AddComponent<BalloonSmokeScript>();
        BalloonCollisionScript collision = balloon.AddComponent<BalloonCollisionScript>();
        // popBalloon later stops this body and makes it kinematic when the balloon dies.
        balloon.AddComponent<Rigidbody>().useGravity = false;
        // This is the collider popBalloon disables, so once popped the balloon sets off no more
        // collisions.
        balloon.AddComponent<CapsuleCollider>().size = new Vector3(BALLOON_SIZE, BALLOON_SIZE, BALLOON_SIZE);
        balloon.AddComponent<AudioSource>();
        // changeBalloon and Program's screen find "balloon_model" and "smoke" by name under the
        // balloon, so renaming either breaks them.
        Obj("rope", balloon).AddComponent<SkinnedMeshRenderer>();
        Obj("balloon_model", balloon).AddComponent<MeshRenderer>();
        ParticleSystem smoke = Particles("smoke", balloon);
        Particles("Smoke", smoke.gameObject);
        Particles("Smoke Puff", smoke.gameObject);
        // Played by popBalloon and recoloured by changeBalloon.
        collision.explosion = Particles("explosion", balloon);

        GameObject tutorial = Canvas("tutorial");
        Label("tutorial_text", tutorial, "TAP");
        tutorial.SetActive(false);
        drag.tutorial = tutorial;

        // The camera, the skies and the power-up's particles.
        GameObject cam = Obj("camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, -120, 310);
        cam.AddComponent<Camera>();
        CameraResizeScript resize = cam.AddComponent<CameraResizeScript>();
        resize.balloon = balloon;
        resize.desWidth = 200;
        resize.angle = -1.2f;
        cam.AddComponent<Skybox>();
        cam.AddComponent<RandomSkyBoxScript>().skyboxes = new[] { Art<Material>("sky_day"), Art<Material>("sky_dusk"), Art<Material>("sky_night") };
        Obj("sky").AddComponent<SkyboxRotationScript>();
        GameObject powerupParticles = Obj("powerup_particles");
        powerupParticles.AddComponent<ParticleSystem>();
        powerupParticles.AddComponent<PowerupParticleScript>();

        // The balloon menu and the balloon stand.
        GameObject balloonMenu = Canvas("balloon_menu");
        // A disabled canvas makes Click refuse every button under it and hides the menu from the
        // screen until the canvas is enabled again.
        balloonMenu.GetComponent<Canvas>().enabled = false;
        ChangeBalloonMenuScript menu = balloonMenu.AddComponent<ChangeBalloonMenuScript>();
        // Index order matters: the buttons below are built one per entry in the same order, named
        // balloon0 to balloon5.
        menu.balloons = new[] {
            Balloon("balloon_red", 1, 0, 0, "THE FIRST BALLOON"),
            Balloon("balloon_stars", 1, 1, 0, "SCORE 5000 IN ONE GO"),
            Balloon("balloon_stripes", 0, 0, 1, "PASS 4 LEVELS IN A ROW"),
            Balloon("balloon_gold", 1, 0.8f, 0, "NOT YET AVAILABLE"),
            Balloon("balloon_rings", 0, 1, 0, "PLAY 3 DAYS IN A ROW"),
            Balloon("balloon_zigzag", 1, 0, 1, "PLAY 100 GAMES")
        };
        menu.balloonButtons = new GameObject[menu.balloons.Length];
        for (int i = 0; i < menu.balloons.Length; i++) {
            GameObject b = Obj("balloon" + i, balloonMenu);
            b.AddComponent<Image>();
            b.AddComponent<Button>();
            Obj("balloon_icon", b).AddComponent<Image>();
            Obj("balloon_lock", b).AddComponent<Image>();
            menu.balloonButtons[i] = b;
        }
        menu.challengeText = Label("challenge", balloonMenu);
        menu.selectedColor = new Color(0.5f, 1, 0.5f);
        menu.selectedLockColor = new Color(1, 0.5f, 0.5f);
        menu.iconLockColor = new Color(0.3f, 0.3f, 0.3f);
        // Forwards the BalloonSelection it is invoked with to the balloon's changeBalloon, which
        // swaps the material and the explosion colours.
        menu.changeBalloonCB = new BalloonChangeCB();
        menu.changeBalloonCB.AddListener(collision.changeBalloon);
        ClickButton("close", balloonMenu, menu.closeMenu);
        GameObject stand = Obj("balloon_stand");
        stand.transform.position = new Vector3(0, -90, -300);
        stand.AddComponent<ChangeBalloonScript>();

        // The main menu with the settings popup.
        GameObject mainMenu = Canvas("main_menu");
        mainMenu.AddComponent<MainMenuScript>();
        Label("best", mainMenu).gameObject.AddComponent<BestScoreScript>();
        Label("level", mainMenu).gameObject.AddComponent<CurrentLevelScript>();
        // "play" covers the screen on a canvas of its own, so a tap still reaches it while the balloon menu hides the main menu.
        ClickButton("play", mainMenu, drag.startGame).gameObject.AddComponent<Canvas>();
        Button balloons = ClickButton("balloons", mainMenu, menu.menuButtonPressed);
        // The screen shows "badge: NEW" only while this Image is enabled.
        Obj("badge", balloons.gameObject).AddComponent<Image>().gameObject.AddComponent<NewBalloonBadgeScript>();
        // Starts invisible and untappable; AnimationClips sets both alpha and interactable 0.25 s
        // after the settings_opened flag changes.
        CanvasGroup popupGroup = Group("settings_popup", mainMenu);
        popupGroup.interactable = false;
        GameObject popup = popupGroup.gameObject;
        popup.AddComponent<Animator>();
        SettingsPopupScript settings = popup.AddComponent<SettingsPopupScript>();
        settings.settingsButton = ClickButton("settings", mainMenu, settings.clickedSettingsButton);
        // Program's Click flips isOn, and the Toggle raises onValueChanged with the new value.
        Toggle audioToggle = Obj("audio_toggle", popup).AddComponent<Toggle>();
        audioToggle.onValueChanged.AddListener(settings.audioValueChanged);
        Label("audio_label", audioToggle.gameObject);
        Toggle vibrationToggle = Obj("vibration_toggle", popup).AddComponent<Toggle>();
        vibrationToggle.onValueChanged.AddListener(settings.vibrationValueChanged);
        Label("vibrate_label", vibrationToggle.gameObject);

        // The HUD.
        GameObject hud = Canvas("hud");
        Label("score", hud).gameObject.AddComponent<ScoreScript>();
        GameObject progress = Obj("progress", hud);
        // The screen prints the slider's value to two decimals, for example 0.50.
        progress.AddComponent<Slider>();
        progress.AddComponent<LevelProgressBarScript>();
        Label("start_level", progress);
        Label("end_level", progress);

        // The lose screen.
        GameObject loseScreen = Canvas("lose_screen", 0);
        loseScreen.AddComponent<Animator>();
        LoseScreenScript lose = loseScreen.AddComponent<LoseScreenScript>();
        lose.restartEvent = On(loader.restartLevel);
        GameObject retry = Group("retry_circle", loseScreen).gameObject;
        retry.AddComponent<Animator>();
        RetryCircleScript retryCircle = retry.AddComponent<RetryCircleScript>();
        retryCircle.restartLevel = On(loader.restartLevel);
        // The retry circle gets two ends: restarting the level or bringing the balloon back
        // through returnBalloon.
        retryCircle.revivePlayer = On(drag.returnBalloon);
        retry.AddComponent<Button>().onClick.AddListener(lose.removeRetryCircle);
        Label("timer_text", retry);
        Label("game_over_text", Group("game_over", loseScreen).gameObject, "GAME OVER");
        Label("score_text", Group("best_score", loseScreen).gameObject);

        // Wired last because lose and menu must already exist when these delegates are made.
        drag.showEndCard = On(lose.ShowLoseScreen);
        drag.closeChooseMenu = On(menu.closeMenu);
        // BalloonCollisionScript invokes this 1 s after the balloon reaches the finish.
        collision.levelWon = On(loader.restartLevel);

        AnimationClips clips = Obj("animations").AddComponent<AnimationClips>();
        clips.retry = retryCircle;
        clips.settings = settings;
        clips.lose = lose;
    }
}

/// <summary>
/// What the engine's animation clips would do and call: the retry circle's count once a second,
/// the settings popup opening or closing over 0.25 s, and the lose screen fading in or out.
/// </summary>
public class AnimationClips : MonoBehaviour {
    /// <summary>
    /// How long the popup stays mid-change before its final state is set.
    /// </summary>
    const float POPUP_TIME = 0.25f;
    public RetryCircleScript retry;
    public SettingsPopupScript settings;
    public LoseScreenScript lose;
    /// <summary>
    /// Seconds counted since the last secondPassed, kept only while start_retry_circle is set.
    /// </summary>
    float retrySeconds;
    /// <summary>
    /// The animator flags as last seen, so each change is acted on once.
    /// </summary>
    bool settingsOpened, loseShown;
    /// <summary>
    /// A negative value means no popup change is waiting to finish.
    /// </summary>
    float popupEnds = -1;

    void Update() {
        if (retry.GetComponent<Animator>().GetBool("start_retry_circle")) {
            retrySeconds += Time.deltaTime;
            // Subtracting 1 keeps the remainder, so the count does not drift, and since this is an
            // if, at most one secondPassed is called per frame even if a frame lasts longer than a
            // second.
            if (retrySeconds >= 1) {
                retrySeconds -= 1;
                retry.secondPassed();
            }
        } else {
            // Reset so a new count waits a full second.
            retrySeconds = 0;
        }

        bool opened = settings.GetComponent<Animator>().GetBool("settings_opened");
        if (opened != settingsOpened) {
            settingsOpened = opened;
            settings.setButtonInActive();
            // For example, a change seen at Time.time 10.0 finishes at 10.25; a second change
            // before then pushes the end back by another 0.25 s.
            popupEnds = Time.time + POPUP_TIME;
        } else if (popupEnds >= 0 && Time.time >= popupEnds) {
            popupEnds = -1;
            CanvasGroup popup = settings.GetComponent<CanvasGroup>();
            // Uses the flag as it stands when the wait ends, so only the latest state is applied.
            popup.alpha = opened ? 1 : 0;
            popup.interactable = opened;
            settings.setButtonActive();
        }

        bool shown = lose.GetComponent<Animator>().GetBool("show_lose_screen");
        if (shown != loseShown) {
            loseShown = shown;
            CanvasGroup screen = lose.GetComponent<CanvasGroup>();
            // Unlike the popup, the lose screen changes on the frame its flag changes.
            screen.alpha = shown ? 1 : 0;
            screen.interactable = shown;
        }
    }
}
