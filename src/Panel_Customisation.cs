/*
 * Drives a customisation screen with three side-scrolling rows of previews: themes, character
 * skins and trails. Each row has a "random" entry at its end. Per row, the index-0/1/2 arrays hold
 * the selected index, the drag start, the clamp limit and the momentum. Touch input in
 * ProcessTouchCR feeds ProcessMove. ProcessMove slides the row's root, turns its x position into
 * an index, and calls SetSelectedTheme/Skin/Trail. Those calls refresh the labels and buttons
 * through UpdateSelected. UpdateSelectedVisuals scales the newly focused preview. Select and buy
 * handlers write the choice into GM.inst.currentSaveData and save it, and closing fades the screen
 * out and returns to the previous container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A single instance is reachable through the static inst field. Array slot 0 is the theme row,
/// slot 1 the character row and slot 2 the trail row.
/// </summary>
public class Panel_Customisation : UIContainer
{
    /// <summary>
    /// These are fractions of Screen.height. A swipe starting above 60% of the height moves the
    /// character row, one above 40% moves the trail row, and anything lower moves the theme row.
    /// Unity measures mouse y from the bottom of the screen.
    /// </summary>
    const float SPLIT_CHARACTERS = 0.6f;
    const float SPLIT_TRAILS = 0.4f;

    public GameObject _root;
    public CanvasGroup _mainCanvasGroup;
    /// <summary>
    /// Set by InitialPopulate so the previews are spawned only once, however many times the panel
    /// regains focus.
    /// </summary>
    bool hasDoneInitialPopulate;

    public GameObject previewRoot;

    [Header("Themes")]

    public ThemePreview themePreviewPrefab;
    public ThemePreview randomThemePreviewPrefab;
    public Transform themePreviewRoot;
    /// <summary>
    /// After InitialPopulate this holds one preview per TM.inst.themeItems entry, then the random
    /// preview as the last element. SetSelectedTheme(ThemeTypes.Random) relies on that last
    /// position.
    /// </summary>
    public List<ThemePreview> spawnedThemePreviews = new List<ThemePreview>();
    /// <summary>
    /// This is the distance in local x between neighbouring previews. Preview i sits at i *
    /// spacing, so it is centred when the row root is at x = -i * spacing.
    /// </summary>
    public float themeSpacing = 5;

    public GameObject newTheme;

    public LocalizationLabel_Format themeNameText;

    public UIKey selectThemeButton;
    public GameObject currentTheme;

    public UIKey_CoinButton buyThemeButton;

    [Header("Characters")]

    public GameObject newCharacter;

    public SkinPreview randomSkinPrefab;
    public Transform playerPreviewRoot;
    public List<SkinPreview> spawnedPlayerPreviews = new List<SkinPreview>();
    public float playerSpacing = 5;

    public LocalizationLabel_Format playerNameText;

    public UIKey selectSkinButton;
    public UIKey_CoinButton buySkinButton;
    public GameObject currentSkinButton;

    [Header("Trails")]

    public GameObject newTrail;

    public TrailPreview randomTrailPrefab;
    public Transform trailPreviewRoot;
    public List<TrailPreview> spawnedTrailPreviews = new List<TrailPreview>();
    public float trailSpacing = 3f;

    public LocalizationLabel_Format trailNameText;

    public UIKey selectTrailButton;
    public UIKey_CoinButton buyTrailButton;
    public GameObject currentTrailButton;

    [Header("Store Icons")]

    public GameObject[] storeButton;
    public Image[] storeButtonIcon;
    public Image[] storeButtonGameIcon;
    /// <summary>
    /// Slot 0 holds the character store link and slot 1 the theme store link. SetStoreButton writes
    /// them and OpenStore reads them.
    /// </summary>
    public string[] storeURL = new string[] { "", "" };
    public Sprite[] storeButtonSprites;

    bool swipeActive = false;
    /// <summary>
    /// Assigned nowhere in this class.
    /// </summary>
    MoveDirection swipeDirection = MoveDirection.None;

    bool forceTouchRelease = false;

    [Header("General")]

    public int[] cachedIndex = new int[3];
    /// <summary>
    /// The index of the preview currently centred in each row. ProcessMove, the Cycle methods and
    /// OnGainedFocus write it.
    /// </summary>
    public int[] selectedIndex = new int[3];
    /// <summary>
    /// Despite the name, this stores the raw horizontal drag distance in pixels since the swipe
    /// began.
    /// </summary>
    public float[] moveAcceleration = new float[3];
    /// <summary>
    /// The finger's pixel velocity, sampled every third frame during a drag and multiplied by 2.
    /// After release, Update decays it toward zero, and ProcessMove uses it to let the row glide
    /// on.
    /// </summary>
    public float[] moveMomentum = new float[3];

    /// <summary>
    /// The leftmost allowed root x per row, (count - 1) * -spacing. Root x is kept within [clampX,
    /// 0].
    /// </summary>
    float[] clampX = new float[3];
    /// <summary>
    /// The row root's x at the moment a swipe began. A drag offsets from this value rather than
    /// accumulating.
    /// </summary>
    float[] startX = new float[3];

    float[] newPosX = new float[3];
    float[] roundedPosX = new float[3];

    /// <summary>
    /// Stays at zero until the first touch. Until then ProcessMove treats the theme row as the
    /// active row, because y = 0 is below both split lines.
    /// </summary>
    Vector2 swipeStartPos = Vector2.zero;
    Vector2 currentSwipeDiff = Vector2.zero;
    Vector2 currentSwipePosition = Vector2.zero;

    /// <summary>
    /// Replaced by a quarter of Screen.width in OnGainedFocus. Below this momentum, a released row
    /// snaps to its selected slot instead of gliding.
    /// </summary>
    float swipeMargin = 200;
    /// <summary>
    /// World units moved per pixel of drag, per row. For example, a 300 px drag on the character
    /// row moves 300 * 0.009 = 2.7 units.
    /// </summary>
    float[] swipeSpeed = new float[3] { 0.006f, 0.009f, 0.006f };

    float normalisedMoveProgress = 0;

    /// <summary>
    /// Holds the pointer x from the last momentum sample, not a velocity. ProcessTouchCR subtracts
    /// it from the current x every third frame.
    /// </summary>
    float momentum = 0;

    TileTheme selectedTheme;
    ThemePreview selectedThemePreview;
    Character selectedPlayer;
    SkinPreview selectedPlayerPreview;
    PlayerTrail selectedTrail;
    TrailPreview selectedTrailPreview;

    public static Panel_Customisation inst = null;

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Buy prices are always 25 coins, matching the checks in the OnClickedBuy handlers. The rows
    /// are only re-synced with the save data when focus returns up the stack. Other focus reasons
    /// keep the scroll positions and selection as they were.
    /// </summary>
    protected override void OnGainedFocus(ContainerFocusReason reason)
    {
        buySkinButton.SetCost(25);
        buyThemeButton.SetCost(25);
        buyTrailButton.SetCost(25);

        buyThemeButton.gameObject.SetActive(false);
        currentTheme.SetActive(false);

        base.OnGainedFocus(reason);

        // The previews must exist before the index lookups below, which search the spawned lists.
        if (!hasDoneInitialPopulate) {
            InitialPopulate();
        }

        if (reason == ContainerFocusReason.FocusMovedUpStack) {
            // If no preview matches the saved type, Find returns null and IndexOf returns -1.
            selectedIndex[0] = spawnedThemePreviews.IndexOf(spawnedThemePreviews.Find(p => p.themeType == GM.inst.currentSaveData.CurrentTheme));
            selectedIndex[1] = spawnedPlayerPreviews.IndexOf(spawnedPlayerPreviews.Find(p => p.skinType == GM.inst.currentSaveData.CurrentPlayerSkin));
            selectedIndex[2] = spawnedTrailPreviews.IndexOf(spawnedTrailPreviews.Find(p => p.trailType == GM.inst.currentSaveData.CurrentPlayerTrail));

            // In shuffle mode the highlighted entry is the random one, always the last preview in
            // each row.
            if (GM.inst.currentSaveData.shuffleTheme) {
                selectedIndex[0] = spawnedThemePreviews.Count - 1;
            }

            if (GM.inst.currentSaveData.shuffleSkin) {
                selectedIndex[1] = spawnedPlayerPreviews.Count - 1;
            }

            if (GM.inst.currentSaveData.shuffleTrail) {
                selectedIndex[2] = spawnedTrailPreviews.Count - 1;
            }

            cachedIndex[0] = -10;
            cachedIndex[1] = -10;
            cachedIndex[2] = -10;

            // Places each row so its selected preview is centred, with no slide. For example,
            // theme index 3 with spacing 5 puts the root at x = -15.
            themePreviewRoot.localPosition = new Vector3(selectedIndex[0] * -themeSpacing, themePreviewRoot.localPosition.y, themePreviewRoot.localPosition.z);
            playerPreviewRoot.localPosition = new Vector3(selectedIndex[1] * -playerSpacing, playerPreviewRoot.localPosition.y, playerPreviewRoot.localPosition.z);
            trailPreviewRoot.localPosition = new Vector3(selectedIndex[2] * -trailSpacing, trailPreviewRoot.localPosition.y, trailPreviewRoot.localPosition.z);

            startX[0] = themePreviewRoot.localPosition.x;
            startX[1] = playerPreviewRoot.localPosition.x;
            startX[2] = trailPreviewRoot.localPosition.x;

            UpdateSelectedVisuals();

            // The Clamp keeps an empty row from producing a positive limit. For example, 6 theme
            // previews at spacing 5 give a limit of -25.
            clampX[0] = Mathf.Clamp(spawnedThemePreviews.Count - 1, 0, 1000) * -themeSpacing;
            clampX[1] = Mathf.Clamp(spawnedPlayerPreviews.Count - 1, 0, 1000) * -playerSpacing;
            clampX[2] = Mathf.Clamp(spawnedTrailPreviews.Count - 1, 0, 1000) * -trailSpacing;

            swipeMargin = Screen.width * 0.25f;

            // These calls set the selected* fields that UpdateSelected reads, playing a scroll
            // sound each time.
            if (GM.inst.currentSaveData.shuffleTheme) {
                SetSelectedTheme(ThemeTypes.Random);
            } else {
                SetSelectedTheme(GM.inst.currentSaveData.CurrentTheme);
            }

            if (GM.inst.currentSaveData.shuffleSkin) {
                SetSelectedSkin(PlayerSkin.Random);
            } else {
                SetSelectedSkin(GM.inst.currentSaveData.CurrentPlayerSkin);
            }

            if (GM.inst.currentSaveData.shuffleTrail) {
                SetSelectedTrail(TrailType.Random);
            } else {
                SetSelectedTrail(GM.inst.currentSaveData.CurrentPlayerTrail);
            }

            UpdateSelected();
        }

        _root.SetActive(true);
        Show(true, false);
        // Turns off the main gameplay camera while the preview scene is up. FadeAndClose turns it
        // back on.
        PlatformController.inst.camTransform.gameObject.SetActive(false);

        previewRoot.SetActive(true);

        Panel_PreGame.inst.canvasMain.SetCanvasImportant(false, 0f);

        // Only the centred character gets the Highlighted state, and none is highlighted in
        // shuffle mode, because then the centred entry is the random one.
        for (int s = 0; s < spawnedPlayerPreviews.Count; s++) {
            SkinPreview.PreviewState newState = SkinPreview.PreviewState.Unselected;

            if (s == selectedIndex[1]) {
                newState = SkinPreview.PreviewState.Highlighted;
            }

            if (GM.inst.currentSaveData.shuffleSkin) {
                newState = SkinPreview.PreviewState.Unselected;
            }

            spawnedPlayerPreviews[s].SetState(newState);
        }

        UIBlocker.inst.Show(false);

        // This also runs on every gain of focus, so ownership counts reached elsewhere are checked
        // when the screen opens.
        ProcessAchievements();
    }

    protected override void OnLostFocus(ContainerFocusReason reason)
    {
        base.OnLostFocus(reason);
    }

    /// <summary>
    /// The steps run in order after a 0.5 second pause. The camera is restored, the save is
    /// written, the previews are hidden and their scales reset, and the panel is hidden before
    /// ForceGoBack. Resetting scales means the next open starts from unselected sizes;
    /// OnGainedFocus only re-scales the selected entries.
    /// </summary>
    IEnumerator FadeAndClose()
    {
        UIBlocker.inst.Show(true);
        yield return new WaitForSeconds(0.5f);

        PlatformController.inst.camTransform.gameObject.SetActive(true);

        GM.inst.SaveGame(true, true);

        previewRoot.SetActive(false);

        //reset scale back to normal
        for (int i = 0; i < spawnedPlayerPreviews.Count; i++) {
            spawnedPlayerPreviews[i].transform.localScale = spawnedPlayerPreviews[i].unselectedScale;
        }

        for (int i = 0; i < spawnedThemePreviews.Count; i++) {
            spawnedThemePreviews[i].transform.localScale = spawnedThemePreviews[i].unselectedScale;
        }

        for (int i = 0; i < spawnedTrailPreviews.Count; i++) {
            spawnedTrailPreviews[i].root.localScale = spawnedTrailPreviews[i].unselectedScale;
        }

        Show(false, false);
        _root.SetActive(false);

        Panel_PreGame.inst.canvasMain.SetCanvasImportant(true, 0.5f);

        UIContainer.ForceGoBack();
    }

    public void Close()
    {
        StartCoroutine(FadeAndClose());
    }

    public override void CancelInput()
    {
        // Close only runs while the blocker canvas alpha is exactly 0. FadeAndClose turns the
        // blocker on first, so a cancel pressed while it is showing does not start a second close.
        base.CancelInput();

        if (UIBlocker.inst.canvas.alpha == 0f) {
            Close();
        }
    }

    /// <summary>
    /// Only state is used. The fade time is always 0.3 whatever instant is passed.
    /// </summary>
    public void Show(bool state, bool instant = false)
    {
        _mainCanvasGroup.SetCanvas(state, 0.3f);
    }

    /// <summary>
    /// Each row gets one preview per TM.inst item list entry, laid out to the right at index *
    /// spacing, followed by its random prefab at the next slot. Every preview records its
    /// unselected and selected scales, which UpdateSelectedVisuals and FadeAndClose reuse.
    /// </summary>
    void InitialPopulate()
    {
        hasDoneInitialPopulate = true;

        Vector3 sizeNormal = new Vector3(0.5f, 0.5f, 0.5f);
        Vector3 sizeSelected = new Vector3(0.9f, 0.9f, 0.9f);

        //==========================================================
        // THEMES
        //==========================================================

        for (int i = 0; i < TM.inst.themeItems.Count; i++) {

            // If Instantiate gives null, the preview is skipped. Later previews still use their
            // loop index i for placement, so their spacing keeps a gap.
            var t = Instantiate(themePreviewPrefab, themePreviewRoot.position, themePreviewRoot.rotation, themePreviewRoot);
            if (t != null) {
                t.ApplyTheme(TM.inst.themeItems[i]);

                spawnedThemePreviews.Add(t);

                t.root.localPosition += (Vector3.right * (i * themeSpacing));

                t.root.localScale = t.unselectedScale = sizeNormal;
                t.selectedScale = sizeSelected;

            }

        }

        var rt = Instantiate(randomThemePreviewPrefab, themePreviewRoot.position, themePreviewRoot.rotation, themePreviewRoot);
        if (rt != null) {
            spawnedThemePreviews.Add(rt);

            // Count - 1 is the random preview's own index after the Add, so it sits one slot past
            // the last real theme.
            rt.root.localPosition += (Vector3.right * ((spawnedThemePreviews.Count - 1) * themeSpacing));

            rt.root.localScale = rt.unselectedScale = new Vector3(0.5f, 0.5f, 0.5f);
            rt.selectedScale = sizeSelected;
        }

        //==========================================================
        // PLAYERS
        //==========================================================

        sizeNormal = new Vector3(1.5f, 1.5f, 1.5f);
        sizeSelected = new Vector3(2.4f, 2.4f, 2.4f);

        for (int i = 0; i < TM.inst.players.Count; i++) {
            var p = Instantiate(TM.inst.players[i].skinPreview, playerPreviewRoot.position, playerPreviewRoot.rotation, playerPreviewRoot);
            if (p != null) {

                spawnedPlayerPreviews.Add(p);

                p._root.localPosition += (Vector3.right * (i * playerSpacing));

                p._root.localScale = p.unselectedScale = sizeNormal;
                p.selectedScale = sizeSelected;
            }
        }

        sizeNormal = new Vector3(0.5f, 0.5f, 0.5f);
        sizeSelected = new Vector3(1f, 1f, 1f);

        var rp = Instantiate(randomSkinPrefab, playerPreviewRoot.position, playerPreviewRoot.rotation, playerPreviewRoot);
        if (rp != null) {
            spawnedPlayerPreviews.Add(rp);

            rp._root.localPosition += (Vector3.right * ((spawnedPlayerPreviews.Count - 1) * playerSpacing));

            rp._root.localScale = rp.unselectedScale = sizeNormal;
            rp.selectedScale = sizeSelected;
        }

        //==========================================================
        // TRAILS
        //==========================================================

        sizeNormal = new Vector3(0.5f, 0.5f, 0.5f);
        sizeSelected = Vector3.one;

        // Trail previews are spawned 0.42 world units higher than the root. The random trail
        // further down is spawned at the root position itself.
        var pos = trailPreviewRoot.position;
        pos.y += 0.42f;

        for (int i = 0; i < TM.inst.playerTrails.Count; i++) {
            var t = Instantiate(TM.inst.playerTrails[i].preview, pos, trailPreviewRoot.rotation, trailPreviewRoot);
            if (t != null) {
                spawnedTrailPreviews.Add(t);

                t.root.localPosition += (Vector3.right * (i * trailSpacing));

                t.root.localScale = t.unselectedScale = sizeNormal;
                t.selectedScale = sizeSelected;
            }
        }

        sizeNormal = new Vector3(0.5f, 0.5f, 0.5f);
        sizeSelected = Vector3.one;

        var tt = Instantiate(randomTrailPrefab, trailPreviewRoot.position, trailPreviewRoot.rotation, trailPreviewRoot);
        if (tt != null) {
            spawnedTrailPreviews.Add(tt);

            tt.root.localPosition += (Vector3.right * ((spawnedTrailPreviews.Count - 1) * trailSpacing));

            tt.root.localScale = tt.unselectedScale = sizeNormal;
            tt.selectedScale = sizeSelected;
        }
    }

    /// <summary>
    /// The button is shown with storeButtonSprites[1] whenever the URL is non-empty, and hidden for
    /// null or empty.
    /// </summary>
    void SetStoreButton(int index, string url)
    {
        storeURL[index] = url;

        if (!string.IsNullOrEmpty(url)) {
            storeButtonIcon[index].sprite = storeButtonSprites[1];
            storeButton[index].SetActive(true);
        } else {
            storeButton[index].SetActive(false);
        }
    }

    public void OpenStore(int index)
    {
        // The stored URL is logged even when it is empty. Application.OpenURL is only called for a
        // non-empty one.
        Debug.Log("** Store URL: " + storeURL[index]);

        if (!string.IsNullOrEmpty(storeURL[index])) {
            Application.OpenURL(storeURL[index]);
        }
    }

    void Update()
    {
        // selected is inherited from UIContainer. Input is ignored while this container isn't the
        // focused one.
        if (!selected) return;

        ProcessTouchCR();

        // Once the finger lifts, every row's momentum decays by lerping toward zero with a factor
        // of deltaTime * 3 per frame. ProcessMove then glides or snaps the row the last swipe
        // started in.
        if (!swipeActive) {
            //momentum testing

            moveMomentum[0] = Mathf.Lerp(moveMomentum[0], 0, Time.deltaTime * 3);
            moveMomentum[1] = Mathf.Lerp(moveMomentum[1], 0, Time.deltaTime * 3);
            moveMomentum[2] = Mathf.Lerp(moveMomentum[2], 0, Time.deltaTime * 3);

            ProcessMove(false);
        }
    }


    /// <summary>
    /// Runs every frame while focused. A press starts a swipe and records the start point and each
    /// row's current x. Holding updates the drag offset and momentum for the row under the start
    /// point, and ProcessMove applies them. Lifting ends the swipe.
    /// </summary>
    void ProcessTouchCR()
    {
        // Presses that begin over a UI element, such as the select or buy buttons, never start a
        // swipe.
        if (EventSystem.current.IsPointerOverGameObject()) {
            return;
        }

        //==========================================================
        // TOUCH
        //==========================================================

        Input.simulateMouseWithTouches = true;
        bool input = Input.GetMouseButton(0);

        //handle input
        if (!swipeActive && input) {
            //Swipe Started
            swipeActive = true;

            // Momentum is cleared on every new press so a row doesn't keep gliding under the
            // finger.
            moveMomentum[0] = 0;
            moveMomentum[1] = 0;
            moveMomentum[2] = 0;

            swipeStartPos = Input.mousePosition;
            currentSwipePosition = swipeStartPos;
            // Seeds the momentum sampler with the press x, so the first sample measures movement
            // from the press.
            momentum = currentSwipePosition.x;

            startX[2] = trailPreviewRoot.localPosition.x;
            startX[1] = playerPreviewRoot.localPosition.x;
            startX[0] = themePreviewRoot.localPosition.x;

        } else if (swipeActive && !input) {
            //Swipe Ended
            swipeActive = false;
        }

        if (swipeActive) {

            //==========================================================
            // SWIPE DETECTION
            //==========================================================

            currentSwipePosition = Input.mousePosition;
            // Forces vertical motion to be ignored. Only horizontal drag moves a row, and the row
            // stays the one picked by the start y.
            currentSwipePosition.y = swipeStartPos.y;
            currentSwipeDiff = currentSwipePosition - swipeStartPos;

            if (swipeStartPos.y > (Screen.height * SPLIT_CHARACTERS)) {
                moveAcceleration[1] = currentSwipeDiff.x;
            } else if (swipeStartPos.y > (Screen.height * SPLIT_TRAILS)) {
                moveAcceleration[2] = currentSwipeDiff.x;
            } else {
                moveAcceleration[0] = currentSwipeDiff.x;
            }


            // Sampling every third frame smooths velocity. For example, moving 150 px across those
            // three frames gives a momentum of (150) * 2 = 300.
            if (Time.frameCount % 3 == 0) {
                var swipe = (currentSwipePosition.x - momentum) * 2f;
                if (swipeStartPos.y > (Screen.height * SPLIT_CHARACTERS)) {
                    moveMomentum[1] = swipe;
                } else if (swipeStartPos.y > (Screen.height * SPLIT_TRAILS)) {
                    moveMomentum[2] = swipe;
                } else {
                    moveMomentum[0] = swipe;
                }
                momentum = currentSwipePosition.x;
            }

            ProcessMove(true);
        }
    }

    /// <summary>
    /// touchDown true means the row follows the finger: target x = drag * swipeSpeed + startX.
    /// touchDown false means the finger is up. If |momentum| is under swipeMargin, the target is
    /// the selected slot; otherwise it is the current x plus momentum * swipeSpeed, so the row
    /// glides. The target is clamped, turned into an index, and the root is lerped toward it at
    /// deltaTime * 5. Each branch handles one row, chosen by the last swipe's start y.
    /// </summary>
    void ProcessMove(bool touchDown = true)
    {
        //PLAYERS
        if (swipeStartPos.y > (Screen.height * SPLIT_CHARACTERS)) {
            Vector3 localPos = playerPreviewRoot.localPosition;

            if (touchDown) {
                newPosX[1] = (moveAcceleration[1] * swipeSpeed[1]) + startX[1];
                // Computed but not read anywhere in this class.
                roundedPosX[1] = Mathf.Round((newPosX[1] / playerSpacing)) * playerSpacing;
            } else {
                // For example, on a 1080-wide screen swipeMargin is 270. A released momentum of
                // 200 snaps back to the selected slot, while 400 keeps gliding by 400 * 0.009 =
                // 3.6 units per frame, shrinking as the momentum decays.
                if (Mathf.Abs(moveMomentum[1]) < swipeMargin) {
                    newPosX[1] = selectedIndex[1] * -playerSpacing;
                } else {
                    newPosX[1] = localPos.x + (moveMomentum[1] * swipeSpeed[1]);
                }

                roundedPosX[1] = selectedIndex[1] * -playerSpacing;

                // When the glide ends up within 0.85 units of the selected slot, it locks onto the
                // slot. The comparison uses signed momentum, so any negative momentum passes it.
                if (Mathf.Abs(newPosX[1] - roundedPosX[1]) < 0.85f) {
                    if (moveMomentum[1] < swipeMargin) {
                        newPosX[1] = roundedPosX[1];
                    }
                }
            }

            newPosX[1] = Mathf.Clamp(newPosX[1], clampX[1], 0f);

            // Converts root x to the centred index. For example, x = -7.3 at spacing 5 gives
            // |round(-1.46)| = 1. Clamping newPosX first keeps the index between 0 and count - 1.
            var index = Mathf.Abs(Mathf.RoundToInt((newPosX[1] / playerSpacing)));
            if (index != selectedIndex[1]) {
                selectedIndex[1] = Mathf.Clamp(index, 0, spawnedPlayerPreviews.Count - 1);
                // Changing the index here is what selects a skin while scrolling. It plays the
                // scroll sound and refreshes the labels and buttons through UpdateSelected.
                SetSelectedSkin(spawnedPlayerPreviews[index].skinType);
            }

            // The target is clamped again after the lerp, so the root never overshoots either end
            // of the row.
            localPos = Vector3.Lerp(localPos, new Vector3(newPosX[1], playerPreviewRoot.localPosition.y, playerPreviewRoot.localPosition.z), Time.deltaTime * 5);
            localPos.x = Mathf.Clamp(localPos.x, clampX[1], 0f);
            playerPreviewRoot.localPosition = localPos;

        } else if (swipeStartPos.y > (Screen.height * SPLIT_TRAILS)) {
            Vector3 localPos = trailPreviewRoot.localPosition;

            if (touchDown) {
                newPosX[2] = (moveAcceleration[2] * swipeSpeed[2]) + startX[2];
                roundedPosX[2] = Mathf.Round((newPosX[2] / trailSpacing)) * trailSpacing;
            } else {
                if (Mathf.Abs(moveMomentum[2]) < swipeMargin) {
                    newPosX[2] = selectedIndex[2] * -trailSpacing;
                } else {
                    newPosX[2] = localPos.x + (moveMomentum[2] * swipeSpeed[2]);
                }

                roundedPosX[2] = selectedIndex[2] * -trailSpacing;

                if (Mathf.Abs(newPosX[2] - roundedPosX[2]) < 0.85f) {
                    if (moveMomentum[2] < swipeMargin) {
                        newPosX[2] = roundedPosX[2];
                    }
                }
            }

            newPosX[2] = Mathf.Clamp(newPosX[2], clampX[2], 0f);

            var index = Mathf.Abs(Mathf.RoundToInt((newPosX[2] / trailSpacing)));
            if (index != selectedIndex[2]) {
                selectedIndex[2] = Mathf.Clamp(index, 0, spawnedTrailPreviews.Count - 1);
                SetSelectedTrail(spawnedTrailPreviews[index].trailType);
            }

            localPos = Vector3.Lerp(localPos, new Vector3(newPosX[2], trailPreviewRoot.localPosition.y, trailPreviewRoot.localPosition.z), Time.deltaTime * 5);
            localPos.x = Mathf.Clamp(localPos.x, clampX[2], 0f);
            trailPreviewRoot.localPosition = localPos;
        } else {
            Vector3 localPos = themePreviewRoot.localPosition;

            if (touchDown) {
                newPosX[0] = (moveAcceleration[0] * swipeSpeed[0]) + startX[0];
                roundedPosX[0] = Mathf.Round((newPosX[0] / themeSpacing)) * themeSpacing;
            } else {
                if (Mathf.Abs(moveMomentum[0]) < swipeMargin) {
                    newPosX[0] = selectedIndex[0] * -themeSpacing;
                } else {
                    newPosX[0] = localPos.x + (moveMomentum[0] * swipeSpeed[0]);
                }

                roundedPosX[0] = selectedIndex[0] * -themeSpacing;

                if (Mathf.Abs(newPosX[0] - roundedPosX[0]) < 0.85f) {
                    if (moveMomentum[0] < swipeMargin) {
                        newPosX[0] = roundedPosX[0];
                    }
                }
            }

            newPosX[0] = Mathf.Clamp(newPosX[0], clampX[0], 0f);

            var index = Mathf.Abs(Mathf.RoundToInt((newPosX[0] / themeSpacing)));
            if (index != selectedIndex[0]) {
                selectedIndex[0] = Mathf.Clamp(index, 0, spawnedThemePreviews.Count - 1);
                SetSelectedTheme(spawnedThemePreviews[selectedIndex[0]].themeType);
            }

            localPos = Vector3.Lerp(localPos, new Vector3(newPosX[0], themePreviewRoot.localPosition.y, themePreviewRoot.localPosition.z), Time.deltaTime * 5);
            localPos.x = Mathf.Clamp(localPos.x, clampX[0], 0f);
            themePreviewRoot.localPosition = localPos;
        }

        UpdateSelectedVisuals();
    }

    /// <summary>
    /// For each row whose selected index changed since the last call, the old preview is given
    /// scaleTo with its unselectedScale and the new one with its selectedScale, over 0.2. Indices
    /// of -1 or lower are skipped on either side. The new index is then cached, so repeated calls
    /// within the same selection do nothing.
    /// </summary>
    void UpdateSelectedVisuals()
    {
        //THEMES
        if (cachedIndex[0] != selectedIndex[0]) {
            if (cachedIndex[0] > -1) {
                Go.killAllTweensWithTarget(spawnedThemePreviews[cachedIndex[0]].root);
                spawnedThemePreviews[cachedIndex[0]].root.scaleTo(0.2f, spawnedThemePreviews[cachedIndex[0]].unselectedScale, false);
            }
            if (selectedIndex[0] > -1) {
                Go.killAllTweensWithTarget(spawnedThemePreviews[selectedIndex[0]].root);
                spawnedThemePreviews[selectedIndex[0]].root.scaleTo(0.2f, spawnedThemePreviews[selectedIndex[0]].selectedScale, false);
            }

            cachedIndex[0] = selectedIndex[0];
        }

        // Trail previews are also told Select(false/true), in addition to the scale change.
        if (cachedIndex[2] != selectedIndex[2]) {
            if (cachedIndex[2] > -1) {
                Go.killAllTweensWithTarget(spawnedTrailPreviews[cachedIndex[2]].root);
                spawnedTrailPreviews[cachedIndex[2]].root.scaleTo(0.2f, spawnedTrailPreviews[cachedIndex[2]].unselectedScale, false);
                spawnedTrailPreviews[cachedIndex[2]].Select(false);
            }
            if (selectedIndex[2] > -1) {
                Go.killAllTweensWithTarget(spawnedTrailPreviews[selectedIndex[2]].root);
                spawnedTrailPreviews[selectedIndex[2]].root.scaleTo(0.2f, spawnedTrailPreviews[selectedIndex[2]].selectedScale, false);
                spawnedTrailPreviews[selectedIndex[2]].Select(true);
            }

            cachedIndex[2] = selectedIndex[2];
        }

        //PLAYERS
        if (cachedIndex[1] != selectedIndex[1]) {
            SkinPreview s = null;

            // The de-focused character returns to the Selected state only if it is the equipped
            // skin and shuffle is off; otherwise it becomes Unselected.
            if (cachedIndex[1] > -1) {
                s = spawnedPlayerPreviews[cachedIndex[1]];

                Go.killAllTweensWithTarget(s._root);
                Go.killAllTweensWithTarget(s._offset);

                s._root.scaleTo(0.2f, s.unselectedScale, false);
                s._offset.localPositionTo(0.2f, Vector3.zero, false);

                var state = SkinPreview.PreviewState.Unselected;
                if (s.skinType == GM.inst.currentSaveData.CurrentPlayerSkin && !GM.inst.currentSaveData.shuffleSkin) {
                    state = SkinPreview.PreviewState.Selected;
                }

                s.SetState(state);
            }

            if (selectedIndex[1] > -1) {
                s = spawnedPlayerPreviews[selectedIndex[1]];

                Go.killAllTweensWithTarget(s._root);
                Go.killAllTweensWithTarget(s._offset);

                s._root.scaleTo(0.2f, s.selectedScale, false);
                // Besides growing, the focused character's _offset is moved to z -0.2, and the old
                // one's offset goes back to zero.
                s._offset.localPositionTo(0.2f, new Vector3(0, 0, -0.2f), false);

                var state = SkinPreview.PreviewState.Highlighted;

                s.SetState(state);
            }

            cachedIndex[1] = selectedIndex[1];
        }
    }

    /// <summary>
    /// Rebuilds the name label, select/buy/current indicators, store button and "new" marker for
    /// each row from the selected* fields. An owned item shows the select button unless it is
    /// already equipped with shuffle off, in which case the "current" marker shows instead. An
    /// unowned item shows only the buy button. The random entries show select or current depending
    /// on the row's shuffle flag.
    /// </summary>
    public void UpdateSelected()
    {
        //update name text

        if (selectedTheme != null)
        {
            themeNameText.PopulateText(selectedTheme.themeName);

            //check if we own it
            if (GM.inst.currentSaveData.DoesOwnTheme(selectedTheme.themType))
            {
                selectThemeButton.gameObject.SetActive(GM.inst.currentSaveData.CurrentTheme != selectedTheme.themType || GM.inst.currentSaveData.shuffleTheme);
                buyThemeButton.gameObject.SetActive(false);
                currentTheme.SetActive(GM.inst.currentSaveData.CurrentTheme == selectedTheme.themType && !GM.inst.currentSaveData.shuffleTheme);
            }
            else
            {
                selectThemeButton.gameObject.SetActive(false);
                buyThemeButton.gameObject.SetActive(true);
                currentTheme.SetActive(false);
            }
            storeButtonGameIcon[1].sprite = TM.inst.GetStoreIconByTheme(selectedTheme.themType);
            SetStoreButton(1, TM.inst.GetStoreURLByTheme(selectedTheme.themType));

            newTheme.SetActive(selectedTheme.shipVersion == 1.3f);
        }
        else if(selectedThemePreview.themeType == ThemeTypes.Random)
        {
            themeNameText.PopulateText("RANDOM");

            selectThemeButton.gameObject.SetActive(!GM.inst.currentSaveData.shuffleTheme);
            currentTheme.SetActive(GM.inst.currentSaveData.shuffleTheme);
            buyThemeButton.gameObject.SetActive(false);

            SetStoreButton(1, string.Empty);
            newTheme.SetActive(false);
        }

        if (selectedPlayer != null) {
            playerNameText.PopulateRawText(selectedPlayer.skinName);

            //check if we own it
            if (GM.inst.currentSaveData.DoesOwnSkin(selectedPlayer.skinType)) {
                selectSkinButton.gameObject.SetActive(GM.inst.currentSaveData.CurrentPlayerSkin != selectedPlayerPreview.skinType || GM.inst.currentSaveData.shuffleSkin);
                currentSkinButton.SetActive(GM.inst.currentSaveData.CurrentPlayerSkin == selectedPlayerPreview.skinType && !GM.inst.currentSaveData.shuffleSkin);
                buySkinButton.gameObject.SetActive(false);
            } else {
                selectSkinButton.gameObject.SetActive(false);
                currentSkinButton.SetActive(GM.inst.currentSaveData.shuffleSkin && selectedPlayer == null);
                buySkinButton.gameObject.SetActive(true);
            }

            storeButtonGameIcon[0].sprite = TM.inst.GetStoreIconByCharacter(selectedPlayer.skinType);
            SetStoreButton(0, TM.inst.GetStoreURLByCharacter(selectedPlayer.skinType));

            newCharacter.SetActive(selectedPlayer.shipVertsion == 1.3f);
        } else if(selectedPlayerPreview != null && selectedPlayerPreview.skinType == PlayerSkin.Random) {
            playerNameText.PopulateText("RANDOM");

            selectSkinButton.gameObject.SetActive(!GM.inst.currentSaveData.shuffleSkin);
            currentSkinButton.SetActive(GM.inst.currentSaveData.shuffleSkin);
            buySkinButton.gameObject.SetActive(false);

            SetStoreButton(0, string.Empty);
            newCharacter.SetActive(false);
        }

        if (selectedTrail != null) {
            trailNameText.PopulateText(selectedTrailPreview.trailNameKey);

            //check if we own it
            if (GM.inst.currentSaveData.DoesOwnTrail(selectedTrail.trailType) || selectedTrail.trailType == TrailType.Default) {
                selectTrailButton.gameObject.SetActive(GM.inst.currentSaveData.CurrentPlayerTrail != selectedTrailPreview.trailType || GM.inst.currentSaveData.shuffleTrail);
                currentTrailButton.SetActive(GM.inst.currentSaveData.CurrentPlayerTrail == selectedTrailPreview.trailType && !GM.inst.currentSaveData.shuffleTrail);
                buyTrailButton.gameObject.SetActive(false);
            } else {
                selectTrailButton.gameObject.SetActive(false);
                currentTrailButton.SetActive(GM.inst.currentSaveData.shuffleTrail && selectedTrail == null);
                buyTrailButton.gameObject.SetActive(true);
            }

            newTrail.SetActive(selectedTrail.shipVersion == 1.3f);
        } else if (selectedTrailPreview != null && selectedTrailPreview.trailType == TrailType.Random) {
            trailNameText.PopulateText("RANDOM");

            selectTrailButton.gameObject.SetActive(!GM.inst.currentSaveData.shuffleTrail);
            currentTrailButton.SetActive(GM.inst.currentSaveData.shuffleTrail);
            buyTrailButton.gameObject.SetActive(false);

            newTrail.SetActive(false);
        }
    }

    /// <summary>
    /// Points selectedThemePreview at the first preview of type t, or at the last (random) preview
    /// for ThemeTypes.Random. It fetches the theme data, plays the scroll sound and refreshes the
    /// UI. If no preview matches a non-random t, the previous selectedThemePreview stays.
    /// </summary>
    public void SetSelectedTheme(ThemeTypes t)
    {
        var index = 0;
        for (int i = 0; i < spawnedThemePreviews.Count; i++) {
            if (spawnedThemePreviews[i].themeType == t) {
                index = i;
                selectedThemePreview = spawnedThemePreviews[i];
                break;
            }
        }

        if (t == ThemeTypes.Random) {
            index = spawnedThemePreviews.Count - 1;
            selectedThemePreview = spawnedThemePreviews[index];
        }

        selectedTheme = TM.inst.GetTheme(t);

        SM.inst.PlaySFX(SFXType.UI_SCROLL_DECK);

        UpdateSelected();
    }

    /// <summary>
    /// Same lookup as SetSelectedTheme for the character row. The character data comes from
    /// TM.inst.GetPlayer_Customise.
    /// </summary>
    public void SetSelectedSkin(PlayerSkin s)
    {
        for (int i = 0; i < spawnedPlayerPreviews.Count; i++) {
            if (spawnedPlayerPreviews[i].skinType == s) {
                selectedPlayerPreview = spawnedPlayerPreviews[i];
                break;
            }
        }

        if (s == PlayerSkin.Random) {
            selectedPlayerPreview = spawnedPlayerPreviews[spawnedPlayerPreviews.Count - 1];
        }

        selectedPlayer = TM.inst.GetPlayer_Customise(s);

        SM.inst.PlaySFX(SFXType.UI_SCROLL_DECK);

        UpdateSelected();
    }

    /// <summary>
    /// Same lookup as SetSelectedTheme for the trail row. The trail data comes from
    /// TM.inst.GetTrail_Customise.
    /// </summary>
    public void SetSelectedTrail(TrailType s)
    {
        for (int i = 0; i < spawnedTrailPreviews.Count; i++) {
            if (spawnedTrailPreviews[i].trailType == s) {
                selectedTrailPreview = spawnedTrailPreviews[i];
                break;
            }
        }

        if (s == TrailType.Random) {
            selectedTrailPreview = spawnedTrailPreviews[spawnedTrailPreviews.Count - 1];
        }

        selectedTrail = TM.inst.GetTrail_Customise(s);

        SM.inst.PlaySFX(SFXType.UI_SCROLL_DECK);

        UpdateSelected();
    }

    /// <summary>
    /// Equips the selected theme and turns shuffle off. If the random entry is selected instead, it
    /// turns shuffle on and keeps the stored theme. TM.inst.SetRandomTheme is then called and the
    /// save is written.
    /// </summary>
    public void OnClickedSelectTheme()
    {
        if (selectedTheme != null) {
            GM.inst.currentSaveData.CurrentTheme = selectedTheme.themType;
            GM.inst.currentSaveData.shuffleTheme = false;
        } else if (selectedThemePreview.themeType == ThemeTypes.Random) {
            GM.inst.currentSaveData.shuffleTheme = true;
        }

        if (selectedThemePreview != null) {
            selectedThemePreview.Bounce();
        }

        SM.inst.PlaySFX(SFXType.UI_SELECT_THEME);

        TM.inst.SetRandomTheme();

        UpdateSelected();
        GM.inst.SaveGame(true, true);
    }

    public void OnClickedSelectPlayer()
    {
        if (selectedPlayer != null) {
            GM.inst.currentSaveData.CurrentPlayerSkin = selectedPlayer.skinType;
            GM.inst.currentSaveData.shuffleSkin = false;
        } else if(selectedPlayerPreview.skinType == PlayerSkin.Random) {
            GM.inst.currentSaveData.shuffleSkin = true;
        }

        // The current primary character is destroyed and a fresh one spawned under basePlatform,
        // 0.5 units up. In shuffle mode the prefab comes from GetRandomPlayer, passing the saved
        // currentPSkin value.
        Destroy(Character.PrimaryPlayer.gameObject);

        if (!GM.inst.currentSaveData.shuffleSkin) {
            PlatformController.inst._character = Instantiate(TM.inst.GetPlayer(GM.inst.currentSaveData.CurrentPlayerSkin), PlatformController.inst.basePlatform);
        } else {
            PlatformController.inst._character = Instantiate(TM.inst.GetRandomPlayer((PlayerSkin)GM.inst.currentSaveData.currentPSkin), PlatformController.inst.basePlatform);
        }

        PlatformController.inst._character._transform.localPosition = new Vector3(0, 0.5f, 0);

        // Every character preview is then reset, so only the equipped skin shows Selected, and
        // none does in shuffle mode.
        for (int s = 0; s < spawnedPlayerPreviews.Count; s++) {
            SkinPreview.PreviewState newState = SkinPreview.PreviewState.Unselected;

            if (spawnedPlayerPreviews[s].skinType == GM.inst.currentSaveData.CurrentPlayerSkin && !GM.inst.currentSaveData.shuffleSkin) {
                newState = SkinPreview.PreviewState.Selected;
            }

            spawnedPlayerPreviews[s].SetState(newState);
        }

        SM.inst.PlaySFX(SFXType.UI_SELECT_CHARACTER);

        if (selectedPlayerPreview != null) {
            selectedPlayerPreview.Bounce();
        }

        UpdateSelected();
        GM.inst.SaveGame(true, true);
    }

    public void OnClickedSelectTrail()
    {
        if (selectedTrail != null) {
            GM.inst.currentSaveData.CurrentPlayerTrail = selectedTrail.trailType;
            GM.inst.currentSaveData.shuffleTrail = false;
        } else if (selectedTrailPreview.trailType == TrailType.Random) {
            GM.inst.currentSaveData.shuffleTrail = true;
        }

        // Trail changes don't respawn the character. LoadTrail(false) is called on the existing
        // PrimaryPlayer instead.
        Character.PrimaryPlayer.LoadTrail(false);

        if (selectedTrailPreview != null) {
            selectedTrailPreview.Bounce();
        }

        SM.inst.PlaySFX(SFXType.UI_SELECT_CHARACTER);

        UpdateSelected();
        GM.inst.SaveGame(true, true);
    }

    /// <summary>
    /// Purchases go through only with at least 25 coins and a real (non-random) skin selected. They
    /// deduct 25, equip the skin, record ownership, respawn the character, refresh states, save,
    /// then check the ownership achievements. With too few coins nothing happens, not even a sound.
    /// </summary>
    public void OnClickedBuyPlayer()
    {
        if (GM.inst.currentSaveData.coinStash >= 25) {
            //successful purchase
            if (selectedPlayer != null) {
                SM.inst.PlaySFX(SFXType.UI_PURCHASE_CHARACTER);

                GM.inst.currentSaveData.DeductCoins(25);

                GM.inst.currentSaveData.CurrentPlayerSkin = selectedPlayer.skinType;
                GM.inst.currentSaveData.shuffleSkin = false;
                GM.inst.currentSaveData.BuyPlayerSkin(selectedPlayer.skinType);

                Destroy(Character.PrimaryPlayer.gameObject);

                PlatformController.inst._character = Instantiate(TM.inst.GetPlayer(GM.inst.currentSaveData.CurrentPlayerSkin), PlatformController.inst.basePlatform);
                PlatformController.inst._character._transform.localPosition = new Vector3(0, 0.5f, 0);

                for (int s = 0; s < spawnedPlayerPreviews.Count; s++) {
                    SkinPreview.PreviewState newState = SkinPreview.PreviewState.Unselected;

                    if (spawnedPlayerPreviews[s].skinType == GM.inst.currentSaveData.CurrentPlayerSkin && !GM.inst.currentSaveData.shuffleSkin) {
                        newState = SkinPreview.PreviewState.Selected;
                    }

                    spawnedPlayerPreviews[s].SetState(newState);
                }

                UpdateSelected();
                buySkinButton.SetCost(25);
                GM.inst.SaveGame(true, true);

                ProcessAchievements();
            }
        }
    }

    public void OnClickedBuyTrail()
    {
        if (GM.inst.currentSaveData.coinStash >= 25) {
            //successful purchase
            if (selectedTrail != null) {
                SM.inst.PlaySFX(SFXType.UI_PURCHASE_CHARACTER);

                GM.inst.currentSaveData.DeductCoins(25);

                // The purchased trail is stored through currentPTrail as an int, while
                // OnClickedSelectTrail writes CurrentPlayerTrail.
                GM.inst.currentSaveData.currentPTrail = (int)selectedTrail.trailType;
                GM.inst.currentSaveData.shuffleTrail = false;
                GM.inst.currentSaveData.BuyPlayerTrail(selectedTrail.trailType);

                Character.PrimaryPlayer.LoadTrail(false);

                UpdateSelected();
                GM.inst.SaveGame(true, true);

                ProcessAchievements();
            }
        }
    }

    /// <summary>
    /// Same 25-coin flow as the other purchases. The bought theme is equipped and recorded, then
    /// UpdateSelected runs before TM.inst.SetRandomTheme and the save.
    /// </summary>
    public void OnClickedBuyTheme()
    {
        if (GM.inst.currentSaveData.coinStash >= 25) {
            //successful purchase
            if (selectedTheme != null) {
                SM.inst.PlaySFX(SFXType.UI_PURCHASE_CHARACTER);

                GM.inst.currentSaveData.DeductCoins(25);

                GM.inst.currentSaveData.CurrentTheme = selectedTheme.themType;
                GM.inst.currentSaveData.shuffleTheme = false;
                GM.inst.currentSaveData.BuyTheme(selectedTheme.themType);

                UpdateSelected();
                TM.inst.SetRandomTheme();
                GM.inst.SaveGame(true, true);

                ProcessAchievements();
            }
        }
    }

    /// <summary>
    /// Steps one entry left or right, clamped to the row ends. The root jumps straight to the new
    /// slot rather than sliding. startX isn't updated here; the next swipe re-reads it on press.
    /// </summary>
    public void CycleDirectionSkin(int direction)
    {
        var index = spawnedPlayerPreviews.IndexOf(selectedPlayerPreview);

        // For example, from index 0 with direction -1 the result clamps to 0, so the selection
        // stays on the first skin.
        index = Mathf.Clamp(index + direction, 0, spawnedPlayerPreviews.Count - 1);
        selectedIndex[1] = index;

        SetSelectedSkin(spawnedPlayerPreviews[index].skinType);

        playerPreviewRoot.localPosition = new Vector3(-(index * playerSpacing), playerPreviewRoot.localPosition.y, playerPreviewRoot.localPosition.z);
    }

    public void CycleDirectionTheme(int direction)
    {
        var index = spawnedThemePreviews.IndexOf(selectedThemePreview);

        index = Mathf.Clamp(index + direction, 0, spawnedThemePreviews.Count - 1);
        selectedIndex[0] = index;

        SetSelectedTheme(spawnedThemePreviews[index].themeType);

        themePreviewRoot.localPosition = new Vector3(-(index * themeSpacing), themePreviewRoot.localPosition.y, themePreviewRoot.localPosition.z);
    }

    /// <summary>
    /// Unlocks "DRESSED" once 22 or more skins are owned and "BLING" once 12 or more trails are
    /// owned. It runs on each focus and after each purchase, not only when a threshold is first
    /// crossed.
    /// </summary>
    void ProcessAchievements()
    {
        if(GM.inst.currentSaveData.ownedPSkins.Count >= 22) {
            AchievementManager.inst.UnlockAchievement("DRESSED");
        }

        if(GM.inst.currentSaveData.ownedPTrails.Count >= 12) {
            AchievementManager.inst.UnlockAchievement("BLING");
        }
    }
}
