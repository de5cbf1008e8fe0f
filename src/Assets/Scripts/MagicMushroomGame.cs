/*
 * Builds and runs a complete mushroom-collecting round from code. SetupScene creates sprites
 * (procedural or loaded from Resources), an orthographic camera, a background, the player,
 * optional looping music and a screen-space UI, then shows the rules page. The start button calls
 * StartGame, which resets the counters and clears old items. Update then counts down the timer,
 * spawns an item every spawnInterval seconds and refreshes the HUD. Collect applies a picked-up
 * item to the score or to lives, and FinishGame ends the round when time or lives run out or the
 * player stops it. Between rounds, Update also polls mouse clicks over the restart and exit
 * buttons, alongside their onClick listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MagicMushroomGame : MonoBehaviour
{
    /// <summary>
    /// Play-area size in world units, passed to the player as bounds and used as the base of the
    /// spawn range. For example, 15.5 × 0.45 gives 6.975 units on either side of the centre.
    /// </summary>
    private const float WorldWidth = 15.5f;
    private const float WorldHeight = 8.4f;

    [Header("Game rules")]
    [SerializeField] private float gameDuration = 60f;
    /// <summary>
    /// A round survives startingLives − 1 Danger hits: with 2, the second hit ends it. With 0 or 1,
    /// the first hit ends it, because the check is lives &lt;= 0.
    /// </summary>
    [SerializeField] private int startingLives = 2;
    /// <summary>
    /// Seconds between spawns. The countdown restarts from this value after each spawn instead of
    /// carrying the frame overshoot, so the real gap can be up to one frame longer.
    /// </summary>
    [SerializeField] private float spawnInterval = 0.9f;

    private PlayerController player;
    private Text scoreText;
    private Text mushroomText;
    private Text livesText;
    private Text timeText;
    private Text messageText;
    private Text rulesText;
    private GameObject rulesPage;
    private Button startButton;
    private Button endGameButton;
    private Button restartButton;
    private Button exitButton;
    private AudioSource musicSource;
    /// <summary>
    /// Every item spawned this round. Collected items are destroyed but stay listed until the next
    /// StartGame clears the list.
    /// </summary>
    private readonly List<GameObject> spawnedItems = new List<GameObject>();
    private Sprite commonMushroomSprite;
    private Sprite magicMushroomSprite;
    private Sprite dangerMushroomSprite;
    private Sprite playerSprite;
    private Sprite backgroundSprite;
    private Sprite startScreenSprite;

    /// <summary>
    /// Round state shared by Update, Collect, StartGame, ShowRulesPage and FinishGame. isPlaying
    /// gates both the countdown and Collect.
    /// </summary>
    private int score;
    private int mushrooms;
    private int lives;
    private float timeLeft;
    private float nextSpawn;
    private bool isPlaying;

    /// <summary>
    /// Order matters here. The sprites must exist before the background and player use them, and
    /// the camera must exist before CreateBackground reads Camera.main. ShowRulesPage needs the
    /// player and the UI built by CreatePlayer and CreateCanvas. Nothing in this class calls
    /// SetupScene.
    /// </summary>
    public void SetupScene()
    {
        CreateSprites();
        CreateCamera();
        CreateBackground();
        CreatePlayer();
        CreateMusic();
        CreateCanvas();
        CreateEventSystem();
        ShowRulesPage();
    }

    private void Update()
    {
        // Outside a round only the end-screen buttons are polled. Their null and active checks let
        // this run even before SetupScene has built them.
        if (!isPlaying)
        {
            HandleExitClickFallback();
            HandleRestartClickFallback();
            return;
        }

        // When the click ends the round this frame, the countdown and spawn are skipped, so no
        // item appears after FinishGame.
        if (HandleEndGameClickFallback())
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        nextSpawn -= Time.deltaTime;

        // StartGame sets nextSpawn to 0, so the first item appears on the first playing frame.
        if (nextSpawn <= 0f)
        {
            SpawnCollectible();
            nextSpawn = spawnInterval;
        }

        UpdateHud();

        // FinishGame refreshes the HUD again, this time with the clamped time.
        if (timeLeft <= 0f)
        {
            FinishGame("Laiks beidzās!");
        }
    }

    /// <summary>
    /// Danger costs one life; any other type adds one mushroom plus its Points. For example, one
    /// Common and two Magic give mushrooms 3 and score 1 + 5 + 5 = 11. Calls outside a round are
    /// ignored and leave the item in place.
    /// </summary>
    public void Collect(CollectibleItem item)
    {
        if (!isPlaying)
        {
            return;
        }

        if (item.ItemType == CollectibleType.Danger)
        {
            // A Danger item's Points are never added. Reaching zero lives ends the round, and the
            // item is still destroyed below.
            lives--;
            if (lives <= 0)
            {
                FinishGame("Dzīvības beidzās!");
            }
        }
        else
        {
            mushrooms++;
            score += item.Points;
        }

        UpdateHud();
        // The destroyed object remains in spawnedItems; StartGame skips such entries.
        Destroy(item.gameObject);
    }

    /// <summary>
    /// Resets the counters from the serialized rules and removes the previous round's leftovers
    /// before enabling movement. Reached from the start button, the restart button and the restart
    /// click fallback.
    /// </summary>
    private void StartGame()
    {
        score = 0;
        mushrooms = 0;
        lives = startingLives;
        timeLeft = gameDuration;
        // Zero makes Update spawn on the very first playing frame.
        nextSpawn = 0f;
        isPlaying = true;

        foreach (GameObject item in spawnedItems)
        {
            // Unity's overloaded equality reports destroyed objects as null, so items already
            // removed by Collect are skipped.
            if (item != null)
            {
                Destroy(item);
            }
        }
        spawnedItems.Clear();

        player.transform.position = Vector3.zero;
        player.SetMovementEnabled(true);
        rulesPage.SetActive(false);
        endGameButton.gameObject.SetActive(true);
        restartButton.gameObject.SetActive(false);
        exitButton.gameObject.SetActive(false);
        messageText.text = "";
        if (musicSource != null)
        {
            musicSource.Play();
        }
        UpdateHud();
    }

    /// <summary>
    /// Puts the game into its idle state with fresh counters, so the HUD shows the starting lives
    /// and full time while the rules page is open. The page's start button leads on to StartGame.
    /// </summary>
    private void ShowRulesPage()
    {
        isPlaying = false;
        score = 0;
        mushrooms = 0;
        lives = startingLives;
        timeLeft = gameDuration;
        player.SetMovementEnabled(false);
        rulesPage.SetActive(true);
        endGameButton.gameObject.SetActive(false);
        restartButton.gameObject.SetActive(false);
        exitButton.gameObject.SetActive(false);
        messageText.text = "";
        UpdateHud();
    }

    /// <summary>
    /// Shared end path for timeout, lost lives and the end-game button. It stops movement and
    /// music, writes the result message and swaps the end-game button for restart and exit. Spawned
    /// items stay on screen until the next StartGame.
    /// </summary>
    private void FinishGame(string reason)
    {
        isPlaying = false;
        player.SetMovementEnabled(false);
        // The last frame's subtraction can push timeLeft below zero; clamping keeps it at 0 after
        // the round.
        timeLeft = Mathf.Max(0f, timeLeft);
        messageText.text = $"{reason} Rezultāts: {score} punkti, savāktas sēnes: {mushrooms}.";
        if (musicSource != null)
        {
            musicSource.Stop();
        }
        endGameButton.gameObject.SetActive(false);
        restartButton.gameObject.SetActive(true);
        restartButton.interactable = true;
        exitButton.gameObject.SetActive(true);
        exitButton.interactable = true;
        UpdateHud();
    }

    /// <summary>
    /// Starts a new round when a left click lands inside the visible restart button's rectangle. No
    /// camera is passed to the rectangle test, which is how a screen-space overlay canvas is
    /// tested.
    /// </summary>
    private void HandleRestartClickFallback()
    {
        if (restartButton == null || !restartButton.gameObject.activeInHierarchy)
        {
            return;
        }

        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }

        if (RectTransformUtility.RectangleContainsScreenPoint(
            restartButton.GetComponent<RectTransform>(),
            Input.mousePosition))
        {
            StartGame();
        }
    }

    /// <summary>
    /// Same click test as the restart fallback, but for the visible exit button.
    /// </summary>
    private void HandleExitClickFallback()
    {
        if (exitButton == null || !exitButton.gameObject.activeInHierarchy)
        {
            return;
        }

        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }

        if (RectTransformUtility.RectangleContainsScreenPoint(
            exitButton.GetComponent<RectTransform>(),
            Input.mousePosition))
        {
            QuitGame();
        }
    }

    /// <summary>
    /// Returns true only when the click ended the round, telling Update to stop processing this
    /// frame.
    /// </summary>
    private bool HandleEndGameClickFallback()
    {
        if (endGameButton == null || !endGameButton.gameObject.activeInHierarchy)
        {
            return false;
        }

        if (!Input.GetMouseButtonDown(0))
        {
            return false;
        }

        if (!RectTransformUtility.RectangleContainsScreenPoint(
            endGameButton.GetComponent<RectTransform>(),
            Input.mousePosition))
        {
            return false;
        }

        FinishGame("Spēle pārtraukta!");
        return true;
    }

    /// <summary>
    /// Picks the type from one uniform roll: below 0.18 gives Danger (18%), below 0.48 gives Magic
    /// (30%), and anything else gives Common (52%). A roll of 0.3 gives Magic.
    /// </summary>
    private void SpawnCollectible()
    {
        float random = Random.value;
        CollectibleType type;
        if (random < 0.18f)
        {
            type = CollectibleType.Danger;
        }
        else if (random < 0.48f)
        {
            type = CollectibleType.Magic;
        }
        else
        {
            type = CollectibleType.Common;
        }

        // x spans ±6.975 units, while y spans −3.528 to 2.856. The range is asymmetric: 0.42 of
        // the height below the centre and 0.34 above it.
        Vector2 position = new Vector2(
            Random.Range(-WorldWidth * 0.45f, WorldWidth * 0.45f),
            Random.Range(-WorldHeight * 0.42f, WorldHeight * 0.34f));
        GameObject item = new GameObject(type == CollectibleType.Danger ? "Mušmire" : type == CollectibleType.Magic ? "Burvju sēne" : "Parasta sēne");
        item.transform.position = position;
        // Magic items are drawn at 0.82 scale and the others at 0.72. The collider scales with
        // them.
        item.transform.localScale = Vector3.one * (type == CollectibleType.Magic ? 0.82f : 0.72f);

        SpriteRenderer renderer = item.AddComponent<SpriteRenderer>();
        renderer.sprite = type == CollectibleType.Danger ? dangerMushroomSprite : type == CollectibleType.Magic ? magicMushroomSprite : commonMushroomSprite;
        renderer.sortingOrder = 2;

        // A trigger reports overlap without pushing the player. A radius of 0.55 at 0.72 scale is
        // about 0.40 world units.
        CircleCollider2D collider = item.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = 0.55f;

        CollectibleItem collectible = item.AddComponent<CollectibleItem>();
        // Points are 5 for Magic, 1 for Common and 0 for Danger; Collect ignores Points for
        // Danger.
        collectible.Setup(this, type, type == CollectibleType.Magic ? 5 : type == CollectibleType.Common ? 1 : 0);
        spawnedItems.Add(item);
    }

    /// <summary>
    /// Time is rounded up: 0.2 seconds left still shows 1, and 0 appears only once timeLeft reaches
    /// zero, which is the frame the round ends.
    /// </summary>
    private void UpdateHud()
    {
        scoreText.text = $"Punkti: {score}";
        mushroomText.text = $"Sēnes: {mushrooms}";
        livesText.text = $"Dzīvības: {lives}";
        timeText.text = $"Laiks: {Mathf.CeilToInt(timeLeft)}";
    }

    /// <summary>
    /// Reuses the camera tagged MainCamera, or creates one with that tag so Camera.main finds it
    /// later. An orthographic size of 5 shows 10 world units vertically, about 17.8 horizontally at
    /// 16:9.
    /// </summary>
    private void CreateCamera()
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            GameObject cameraObject = new GameObject("Main Camera");
            camera = cameraObject.AddComponent<Camera>();
            cameraObject.tag = "MainCamera";
        }

        camera.orthographic = true;
        camera.orthographicSize = 5f;
        camera.backgroundColor = new Color(0.18f, 0.36f, 0.27f);
        camera.transform.position = new Vector3(0f, 0f, -10f);
    }

    private void CreateBackground()
    {
        GameObject background = new GameObject("Meža fons");
        SpriteRenderer renderer = background.AddComponent<SpriteRenderer>();
        renderer.sprite = backgroundSprite;
        renderer.sortingOrder = -10;
        background.transform.position = Vector3.zero;

        // Scales the sprite to cover the whole view, and the larger of the two ratios wins. With
        // the generated 8×8-unit fallback and a 16:9 view of 17.8×10 units, the scale is max(2.22,
        // 1.25) = 2.22, so the background overflows vertically. Without a camera, it assumes the
        // 10 × 17.8 view that CreateCamera produces at 16:9.
        Camera camera = Camera.main;
        float worldHeight = camera != null ? camera.orthographicSize * 2f : 10f;
        float worldWidth = camera != null ? worldHeight * camera.aspect : 17.8f;
        Vector2 spriteSize = renderer.sprite.bounds.size;
        float scale = Mathf.Max(worldWidth / spriteSize.x, worldHeight / spriteSize.y);
        background.transform.localScale = new Vector3(scale, scale, 1f);
    }

    private void CreatePlayer()
    {
        GameObject playerObject = new GameObject("Roka ar nazi");
        playerObject.transform.position = Vector3.zero;
        playerObject.transform.localScale = Vector3.one * 1.1f;

        SpriteRenderer renderer = playerObject.AddComponent<SpriteRenderer>();
        renderer.sprite = playerSprite;
        renderer.sortingOrder = 5;

        // Unity needs a Rigidbody2D on one side of a contact before trigger events fire between
        // the player and items. Zero gravity and frozen rotation keep the body from falling or
        // spinning.
        Rigidbody2D body = playerObject.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        body.freezeRotation = true;

        CircleCollider2D collider = playerObject.AddComponent<CircleCollider2D>();
        collider.radius = 0.45f;

        player = playerObject.AddComponent<PlayerController>();
        player.SetBounds(WorldWidth, WorldHeight);
    }

    private void CreateMusic()
    {
        // Music is optional. A missing clip leaves musicSource null, and StartGame and FinishGame
        // both check for that. With playOnAwake off, playback begins only in StartGame.
        AudioClip clip = Resources.Load<AudioClip>("TrippyTechnoPsyLoop_60s");
        if (clip == null)
        {
            return;
        }

        GameObject musicObject = new GameObject("Trippy fona mūzika");
        musicSource = musicObject.AddComponent<AudioSource>();
        musicSource.clip = clip;
        musicSource.loop = true;
        musicSource.playOnAwake = false;
        musicSource.volume = 0.28f;
    }

    /// <summary>
    /// Builds the overlay UI: a top-centre HUD panel with four labels 200 units apart, a message
    /// line near the bottom, the rules page, and three buttons. Sibling order is draw order, so the
    /// buttons created after the rules page sit above it.
    /// </summary>
    private void CreateCanvas()
    {
        GameObject canvasObject = new GameObject("Spēles UI");
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;

        CanvasScaler scaler = canvasObject.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;

        canvasObject.AddComponent<GraphicRaycaster>();
        Font font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");

        GameObject panel = CreatePanel(
            canvasObject.transform,
            "HUD panelis",
            new Vector2(0.5f, 1f),
            new Vector2(0.5f, 1f),
            new Vector2(0f, -42f),
            new Vector2(820f, 70f),
            new Color(1f, 0.97f, 0.86f, 0.92f));

        scoreText = CreateText(panel.transform, "Punkti", font, new Vector2(-300f, 0f));
        mushroomText = CreateText(panel.transform, "Sēnes", font, new Vector2(-100f, 0f));
        livesText = CreateText(panel.transform, "Dzīvības", font, new Vector2(100f, 0f));
        timeText = CreateText(panel.transform, "Laiks", font, new Vector2(300f, 0f));
        // The anchors set below move this label's reference point to the bottom centre, so its
        // 118-unit offset is measured up from the bottom edge.
        messageText = CreateText(canvasObject.transform, "Ziņojums", font, new Vector2(0f, 118f));
        RectTransform messageRect = messageText.GetComponent<RectTransform>();
        messageRect.anchorMin = new Vector2(0.5f, 0f);
        messageRect.anchorMax = new Vector2(0.5f, 0f);
        messageRect.sizeDelta = new Vector2(780f, 54f);
        messageText.fontSize = 26;
        messageText.color = Color.white;

        CreateRulesPage(canvasObject.transform, font);

        endGameButton = CreateButton(canvasObject.transform, font);
        SetButtonText(endGameButton, "Beigt spēli");
        RectTransform endGameButtonRect = endGameButton.GetComponent<RectTransform>();
        // Anchored to the bottom-right corner, so the offset places the button's centre 118 units
        // in from the right and 42 up.
        endGameButtonRect.anchorMin = new Vector2(1f, 0f);
        endGameButtonRect.anchorMax = new Vector2(1f, 0f);
        endGameButtonRect.anchoredPosition = new Vector2(-118f, 42f);
        endGameButtonRect.sizeDelta = new Vector2(190f, 48f);
        Text endGameButtonText = endGameButton.GetComponentInChildren<Text>();
        if (endGameButtonText != null)
        {
            endGameButtonText.fontSize = 20;
            endGameButtonText.GetComponent<RectTransform>().sizeDelta = endGameButtonRect.sizeDelta;
        }
        endGameButton.onClick.AddListener(() => FinishGame("Spēle pārtraukta!"));
        endGameButton.gameObject.SetActive(false);

        // The restart button keeps CreateButton's bottom-centre anchoring, shifted 125 to the
        // left. It stays active here and is hidden by ShowRulesPage.
        restartButton = CreateButton(canvasObject.transform, font);
        SetButtonText(restartButton, "Spēlēt vēlreiz");
        RectTransform restartRect = restartButton.GetComponent<RectTransform>();
        restartRect.anchoredPosition = new Vector2(-125f, 58f);
        restartButton.onClick.AddListener(StartGame);

        exitButton = CreateButton(canvasObject.transform, font);
        SetButtonText(exitButton, "Iziet");
        RectTransform exitRect = exitButton.GetComponent<RectTransform>();
        exitRect.anchoredPosition = new Vector2(125f, 58f);
        exitButton.onClick.AddListener(QuitGame);
        exitButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Layers the start screen inside one panel, drawn in creation order: a title bar with dots,
    /// two gradient boards, three texts and the start button. The decorative layers have
    /// raycastTarget switched off so they don't take pointer events.
    /// </summary>
    private void CreateRulesPage(Transform parent, Font font)
    {
        rulesPage = CreatePanel(
            parent,
            "Sākuma ekrāns",
            new Vector2(0.5f, 0.5f),
            new Vector2(0.5f, 0.5f),
            Vector2.zero,
            new Vector2(860f, 520f),
            new Color(0.07f, 0.16f, 0.11f, 0.9f));

        Image pageImage = rulesPage.GetComponent<Image>();
        // When the forest image is available, the panel shows it untinted. Otherwise it keeps the
        // translucent dark-green colour.
        if (startScreenSprite != null)
        {
            pageImage.sprite = startScreenSprite;
            pageImage.color = Color.white;
            pageImage.type = Image.Type.Simple;
            pageImage.preserveAspect = false;
        }

        GameObject titleBar = CreatePanel(
            rulesPage.transform,
            "Mušmires virsraksta josla",
            new Vector2(0.5f, 0.5f),
            new Vector2(0.5f, 0.5f),
            new Vector2(0f, 204f),
            new Vector2(690f, 74f),
            new Color(0.74f, 0.05f, 0.07f, 0.88f));
        AddMushroomDots(titleBar.transform);

        Text title = CreateText(titleBar.transform, "Sākuma virsraksts", font, new Vector2(0f, 4f));
        title.text = "Burvju sēnes";
        title.fontSize = 42;
        title.color = new Color(1f, 0.91f, 0.24f, 1f);
        title.GetComponent<RectTransform>().sizeDelta = new Vector2(560f, 54f);
        title.raycastTarget = false;

        // Both boards hold their full alpha toward the centre and fade to near-transparent edges,
        // so they blend into the backdrop.
        GameObject contentFade = CreateGradientPanel(
            rulesPage.transform,
            "Noteikumu mīkstais fons",
            new Vector2(0.5f, 0.5f),
            new Vector2(0.5f, 0.5f),
            new Vector2(0f, -10f),
            new Vector2(760f, 292f),
            new Color(0.02f, 0.13f, 0.08f, 0f),
            new Color(0.02f, 0.13f, 0.08f, 0.34f));
        contentFade.GetComponent<Image>().raycastTarget = false;

        GameObject rulesBoard = CreateGradientPanel(
            rulesPage.transform,
            "Noteikumu zaļais fons",
            new Vector2(0.5f, 0.5f),
            new Vector2(0.5f, 0.5f),
            new Vector2(0f, -8f),
            new Vector2(690f, 246f),
            new Color(0.03f, 0.19f, 0.11f, 0.02f),
            new Color(0.03f, 0.19f, 0.11f, 0.82f));
        rulesBoard.GetComponent<Image>().raycastTarget = false;

        Text startText = CreateText(rulesPage.transform, "Sākuma apraksts", font, new Vector2(0f, 94f));
        startText.text = "Vāc sēnes un izvairies no mušmirēm.";
        startText.fontSize = 25;
        startText.fontStyle = FontStyle.Bold;
        startText.color = new Color(1f, 0.96f, 0.8f);
        startText.GetComponent<RectTransform>().sizeDelta = new Vector2(620f, 40f);

        rulesText = CreateText(rulesPage.transform, "Spēles noteikumi", font, new Vector2(0f, 18f));
        // The counts in this text are literals; changing startingLives or gameDuration does not
        // update them.
        rulesText.text = "Parasta sēne  +1 punkts\nBurvju sēne  +5 punkti\nMušmire  -1 dzīvība\n\nTev ir 2 dzīvības un 60 sekundes.";
        rulesText.fontSize = 23;
        rulesText.fontStyle = FontStyle.Normal;
        rulesText.alignment = TextAnchor.MiddleCenter;
        rulesText.color = Color.white;
        rulesText.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 180f);

        Text controlsText = CreateText(rulesPage.transform, "Vadības teksts", font, new Vector2(0f, -112f));
        controlsText.text = "Kustini peli - roka ar nazi sekos kursoram.";
        controlsText.fontSize = 20;
        controlsText.fontStyle = FontStyle.Bold;
        controlsText.color = new Color(0.8f, 0.95f, 0.72f);
        controlsText.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 34f);

        startButton = CreateButton(rulesPage.transform, font);
        SetButtonText(startButton, "Sākt spēli");
        RectTransform startRect = startButton.GetComponent<RectTransform>();
        // Re-anchored to the centre of the rules page, overriding CreateButton's bottom anchor, so
        // the button sits 194 units below the page centre.
        startRect.anchorMin = new Vector2(0.5f, 0.5f);
        startRect.anchorMax = new Vector2(0.5f, 0.5f);
        startRect.anchoredPosition = new Vector2(0f, -194f);
        startRect.sizeDelta = new Vector2(240f, 54f);
        Text startButtonText = startButton.GetComponentInChildren<Text>();
        if (startButtonText != null)
        {
            startButtonText.fontSize = 23;
            startButtonText.GetComponent<RectTransform>().sizeDelta = startRect.sizeDelta;
        }
        startButton.onClick.AddListener(StartGame);
    }

    /// <summary>
    /// Places four white dots, two at each end of the title bar, mirrored around its centre with
    /// slightly different sizes. All four share one generated sprite.
    /// </summary>
    private static void AddMushroomDots(Transform parent)
    {
        Sprite dotSprite = CreateDotSprite();
        Vector2[] dotPositions =
        {
            new Vector2(-300f, -14f),
            new Vector2(-236f, 18f),
            new Vector2(236f, -16f),
            new Vector2(300f, 18f)
        };
        float[] dotSizes = { 20f, 25f, 21f, 28f };

        for (int i = 0; i < dotPositions.Length; i++)
        {
            GameObject dot = new GameObject($"Mušmires punkts {i + 1}");
            dot.transform.SetParent(parent, false);
            Image image = dot.AddComponent<Image>();
            image.sprite = dotSprite;
            image.color = new Color(1f, 0.96f, 0.86f, 0.96f);
            image.raycastTarget = false;

            RectTransform rect = dot.GetComponent<RectTransform>();
            rect.anchoredPosition = dotPositions[i];
            rect.sizeDelta = new Vector2(dotSizes[i], dotSizes[i]);
        }
    }

    /// <summary>
    /// Draws a disc of radius 14.5 around the pixel-grid centre (15.5, 15.5) on a 32×32 texture.
    /// The corner pixel (0,0) is about 21.9 from the centre and stays clear. At 32 pixels per unit
    /// the sprite is 1 unit wide, and the Image's sizeDelta sets its on-screen size.
    /// </summary>
    private static Sprite CreateDotSprite()
    {
        Texture2D texture = new Texture2D(32, 32, TextureFormat.RGBA32, false);
        Vector2 center = new Vector2(15.5f, 15.5f);
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                float distance = (new Vector2(x, y) - center).magnitude;
                texture.SetPixel(x, y, distance <= 14.5f ? Color.white : Color.clear);
            }
        }

        texture.Apply();
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), texture.width);
    }

    /// <summary>
    /// Returns null when no Texture2D of that name exists in a Resources folder, which lets callers
    /// fall back with ??. The sprite covers the whole texture with a centred pivot.
    /// </summary>
    private static Sprite LoadSpriteFromResources(string resourceName, float pixelsPerUnit)
    {
        Texture2D texture = Resources.Load<Texture2D>(resourceName);
        if (texture == null)
        {
            return null;
        }

        return Sprite.Create(
            texture,
            new Rect(0f, 0f, texture.width, texture.height),
            new Vector2(0.5f, 0.5f),
            pixelsPerUnit);
    }

    /// <summary>
    /// Leaves any existing EventSystem in place. Otherwise it adds one with a StandaloneInputModule
    /// so the onClick listeners receive mouse clicks.
    /// </summary>
    private static void CreateEventSystem()
    {
        if (FindFirstObjectByType<EventSystem>() != null)
        {
            return;
        }

        GameObject eventSystemObject = new GameObject("EventSystem");
        eventSystemObject.AddComponent<EventSystem>();
        eventSystemObject.AddComponent<StandaloneInputModule>();
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the anchors and position relative to the
    /// parent. Adding an Image gives the object the RectTransform read below.
    /// </summary>
    private static GameObject CreatePanel(Transform parent, string name, Vector2 anchorMin, Vector2 anchorMax, Vector2 position, Vector2 size, Color color)
    {
        GameObject panel = new GameObject(name);
        panel.transform.SetParent(parent, false);
        Image image = panel.AddComponent<Image>();
        image.color = color;

        RectTransform rect = panel.GetComponent<RectTransform>();
        rect.anchorMin = anchorMin;
        rect.anchorMax = anchorMax;
        rect.anchoredPosition = position;
        rect.sizeDelta = size;
        return panel;
    }

    /// <summary>
    /// The gradient lives in the sprite, so the Image colour stays white to avoid tinting it.
    /// </summary>
    private static GameObject CreateGradientPanel(
        Transform parent,
        string name,
        Vector2 anchorMin,
        Vector2 anchorMax,
        Vector2 position,
        Vector2 size,
        Color edgeColor,
        Color centerColor)
    {
        GameObject panel = CreatePanel(parent, name, anchorMin, anchorMax, position, size, Color.white);
        Image image = panel.GetComponent<Image>();
        image.sprite = CreateSoftGradientSprite(edgeColor, centerColor);
        image.color = Color.white;
        image.type = Image.Type.Simple;
        image.preserveAspect = false;
        return panel;
    }

    /// <summary>
    /// Rectangular falloff: the normalised x and y run from 0 at the centre to 1 at the edges, with
    /// y weighted 1.16 and x 0.92. Unity's Mathf.SmoothStep(0.36, 1, d) eases from 0.36 to 1 as d
    /// goes from 0 to 1, so fade = 0.64 × (1 − eased d). That makes fade 0.64 at the centre and 0
    /// wherever d ≥ 1. For the board with edge alpha 0.02 and centre alpha 0.82, the centre alpha
    /// is 0.02 + 0.64 × 0.80 ≈ 0.53.
    /// </summary>
    private static Sprite CreateSoftGradientSprite(Color edgeColor, Color centerColor)
    {
        Texture2D texture = new Texture2D(256, 128, TextureFormat.RGBA32, false);
        for (int y = 0; y < texture.height; y++)
        {
            float normalisedY = Mathf.Abs((y / 127f) - 0.5f) * 2f;
            for (int x = 0; x < texture.width; x++)
            {
                float normalisedX = Mathf.Abs((x / 255f) - 0.5f) * 2f;
                float distanceFromCenter = Mathf.Max(normalisedX * 0.92f, normalisedY * 1.16f);
                float fade = 1f - Mathf.SmoothStep(0.36f, 1f, distanceFromCenter);
                Color color = Color.Lerp(edgeColor, centerColor, fade);
                texture.SetPixel(x, y, color);
            }
        }

        texture.Apply();
        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
    }

    /// <summary>
    /// Shared text defaults: 24-point bold, centred, dark green-grey, in a 190×46 box. Callers
    /// override whatever differs.
    /// </summary>
    private static Text CreateText(Transform parent, string name, Font font, Vector2 position)
    {
        GameObject textObject = new GameObject(name);
        textObject.transform.SetParent(parent, false);
        Text text = textObject.AddComponent<Text>();
        text.font = font;
        text.fontSize = 24;
        text.fontStyle = FontStyle.Bold;
        text.alignment = TextAnchor.MiddleCenter;
        text.color = new Color(0.12f, 0.16f, 0.13f);

        RectTransform rect = text.GetComponent<RectTransform>();
        rect.anchoredPosition = position;
        rect.sizeDelta = new Vector2(190f, 46f);
        return text;
    }

    /// <summary>
    /// Every button starts as a 230×54 green button at the bottom centre with a white label.
    /// Callers relabel and rename it with SetButtonText and reposition it. The label ignores
    /// raycasts so clicks reach the button's Image.
    /// </summary>
    private static Button CreateButton(Transform parent, Font font)
    {
        GameObject buttonObject = new GameObject("Spēlēt vēlreiz poga");
        buttonObject.transform.SetParent(parent, false);
        Image image = buttonObject.AddComponent<Image>();
        image.color = new Color(0.16f, 0.36f, 0.26f);
        Button button = buttonObject.AddComponent<Button>();

        RectTransform rect = buttonObject.GetComponent<RectTransform>();
        rect.anchorMin = new Vector2(0.5f, 0f);
        rect.anchorMax = new Vector2(0.5f, 0f);
        rect.anchoredPosition = new Vector2(0f, 58f);
        rect.sizeDelta = new Vector2(230f, 54f);

        Text label = CreateText(buttonObject.transform, "Pogas teksts", font, Vector2.zero);
        label.text = "Spēlēt vēlreiz";
        label.color = Color.white;
        label.fontSize = 22;
        label.raycastTarget = false;
        label.GetComponent<RectTransform>().sizeDelta = rect.sizeDelta;

        return button;
    }

    /// <summary>
    /// Application.Quit is ignored in the Editor's play mode.
    /// </summary>
    private static void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Sets the first child Text it finds and renames the object; for example, "Iziet" becomes
    /// "Iziet poga".
    /// </summary>
    private static void SetButtonText(Button button, string value)
    {
        Text label = button.GetComponentInChildren<Text>();
        if (label != null)
        {
            label.text = value;
        }
        button.gameObject.name = value + " poga";
    }

    /// <summary>
    /// The background and the start screen both try the same resource. If it is missing, the
    /// background falls back to generated noise, while startScreenSprite stays null and the rules
    /// page keeps its flat colour.
    /// </summary>
    private void CreateSprites()
    {
        playerSprite = CreateKnifeHandSprite();
        commonMushroomSprite = CreateMushroomSprite(new Color(0.91f, 0.65f, 0.24f), false);
        magicMushroomSprite = CreateMushroomSprite(new Color(0.47f, 0.35f, 0.84f), true);
        dangerMushroomSprite = CreateMushroomSprite(new Color(0.72f, 0.14f, 0.2f), false);
        backgroundSprite = LoadSpriteFromResources("GameplayForestGround_Option3_16x9", 100f) ?? CreateBackgroundSprite();
        startScreenSprite = LoadSpriteFromResources("GameplayForestGround_Option3_16x9", 100f);
    }

    /// <summary>
    /// Crops the loaded picture to the bounding box of its non-white pixels plus 8 pixels of
    /// padding, and turns near-white pixels transparent. If the texture is missing or no such box
    /// exists, it falls back to a drawn circle figure.
    /// </summary>
    private static Sprite CreateKnifeHandSprite()
    {
        Texture2D source = Resources.Load<Texture2D>("PlayerKnifeHand");
        if (source == null)
        {
            return CreateCircleSprite(new Color(0.96f, 0.78f, 0.45f), new Color(0.2f, 0.3f, 0.2f));
        }

        Color32[] sourcePixels = source.GetPixels32();
        // The box starts inverted (left at the width, right at 0), so the first non-white pixel
        // sets all four edges.
        int left = source.width;
        int bottom = source.height;
        int right = 0;
        int top = 0;

        for (int y = 0; y < source.height; y++)
        {
            for (int x = 0; x < source.width; x++)
            {
                Color32 pixel = sourcePixels[y * source.width + x];
                if (IsWhiteBackground(pixel))
                {
                    continue;
                }

                left = Mathf.Min(left, x);
                bottom = Mathf.Min(bottom, y);
                right = Mathf.Max(right, x);
                top = Mathf.Max(top, y);
            }
        }

        // The box is still inverted when every pixel is near-white. This branch is also taken when
        // the content spans a single column or row.
        if (left >= right || bottom >= top)
        {
            return CreateCircleSprite(new Color(0.96f, 0.78f, 0.45f), new Color(0.2f, 0.3f, 0.2f));
        }

        // Padding is clamped to the image. For example, a box from x 10 to 300 in a 310-wide image
        // becomes 2 to 309.
        int padding = 8;
        left = Mathf.Max(0, left - padding);
        bottom = Mathf.Max(0, bottom - padding);
        right = Mathf.Min(source.width - 1, right + padding);
        top = Mathf.Min(source.height - 1, top + padding);

        int cropWidth = right - left + 1;
        int cropHeight = top - bottom + 1;
        Texture2D cropped = new Texture2D(cropWidth, cropHeight, TextureFormat.RGBA32, false);
        Color32[] croppedPixels = new Color32[cropWidth * cropHeight];

        for (int y = 0; y < cropHeight; y++)
        {
            for (int x = 0; x < cropWidth; x++)
            {
                Color32 pixel = sourcePixels[(bottom + y) * source.width + left + x];
                if (IsWhiteBackground(pixel))
                {
                    // Every other pixel is forced fully opaque, including any that were partly
                    // transparent in the source.
                    pixel.a = 0;
                }
                else
                {
                    pixel.a = 255;
                }

                croppedPixels[y * cropWidth + x] = pixel;
            }
        }

        cropped.SetPixels32(croppedPixels);
        cropped.filterMode = FilterMode.Bilinear;
        cropped.Apply();

        // The longest side maps to 1.8 world units. For example, a 400×250 crop gives 222.2 pixels
        // per unit, so the sprite is 1.8 × 1.125 units before the player's 1.1 scale.
        float pixelsPerUnit = Mathf.Max(cropWidth, cropHeight) / 1.8f;
        return Sprite.Create(
            cropped,
            new Rect(0f, 0f, cropWidth, cropHeight),
            new Vector2(0.5f, 0.5f),
            pixelsPerUnit);
    }

    /// <summary>
    /// A pixel counts as backdrop only when all three colour channels are above 238 (239–255);
    /// alpha is ignored.
    /// </summary>
    private static bool IsWhiteBackground(Color32 pixel)
    {
        return pixel.r > 238 && pixel.g > 238 && pixel.b > 238;
    }

    /// <summary>
    /// Paints three shapes on a 96×96 grid centred at (48,48), each later test overwriting the
    /// earlier ones. First a disc of radius 24, then a band between y 10 and 26 that is 68 wide,
    /// then a brown block from y −36 to −12 that is 56 wide. At 64 pixels per unit the sprite is
    /// 1.5 units square.
    /// </summary>
    private static Sprite CreateCircleSprite(Color body, Color hat)
    {
        Texture2D texture = new Texture2D(96, 96);
        texture.filterMode = FilterMode.Point;
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                Vector2 point = new Vector2(x - 48, y - 48);
                Color pixel = Color.clear;

                if (point.magnitude < 24f)
                {
                    pixel = body;
                }

                if (Mathf.Abs(point.y - 18f) < 8f && Mathf.Abs(point.x) < 34f)
                {
                    pixel = hat;
                }

                if (point.y < -12f && Mathf.Abs(point.x) < 28f && Mathf.Abs(point.y) < 36f)
                {
                    pixel = new Color(0.47f, 0.31f, 0.18f);
                }

                texture.SetPixel(x, y, pixel);
            }
        }

        texture.Apply();
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 64f);
    }

    private static Sprite CreateMushroomSprite(Color cap, bool glow)
    {
        Texture2D texture = new Texture2D(96, 96);
        texture.filterMode = FilterMode.Point;
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                Vector2 point = new Vector2(x - 48, y - 48);
                Color pixel = Color.clear;

                if (Mathf.Abs(point.x) < 10f && point.y > -30f && point.y < 12f)
                {
                    pixel = new Color(0.96f, 0.86f, 0.66f);
                }

                // The cap is an ellipse centred at y = 2 with semi-axes of about 36 × 22.8 pixels
                // (√1300 and √520). It is cut to −4 < y < 26, so the stem below stays visible.
                if (point.y > -4f && point.y < 26f && (point.x * point.x / 1300f + (point.y - 2f) * (point.y - 2f) / 520f) < 1f)
                {
                    pixel = cap;
                }

                if ((point - new Vector2(-16f, 10f)).magnitude < 5f ||
                    (point - new Vector2(0f, 16f)).magnitude < 4f ||
                    (point - new Vector2(15f, 8f)).magnitude < 5f)
                {
                    pixel = Color.white;
                }

                // Only pixels still transparent after the stem, cap and spots are filled, within
                // radius 44 and at alpha 0.28. This forms a halo for the Magic mushroom, the only
                // one created with glow.
                if (glow && pixel.a <= 0f && point.magnitude < 44f)
                {
                    pixel = new Color(0.72f, 0.61f, 1f, 0.28f);
                }

                texture.SetPixel(x, y, pixel);
            }
        }

        texture.Apply();
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 64f);
    }

    /// <summary>
    /// Blends two greens per pixel with Perlin noise sampled every 0.08 units. At 16 pixels per
    /// unit the 128-pixel texture is 8 units square before CreateBackground scales it.
    /// </summary>
    private static Sprite CreateBackgroundSprite()
    {
        Texture2D texture = new Texture2D(128, 128);
        texture.filterMode = FilterMode.Point;
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                float noise = Mathf.PerlinNoise(x * 0.08f, y * 0.08f);
                Color color = Color.Lerp(new Color(0.16f, 0.38f, 0.27f), new Color(0.47f, 0.55f, 0.26f), noise);
                texture.SetPixel(x, y, color);
            }
        }

        texture.Apply();
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 16f);
    }
}
