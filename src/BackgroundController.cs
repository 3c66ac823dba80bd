/*
 * Builds a vertical backdrop that grows as the main camera climbs: five stacked scenery layers are
 * switched on one at a time, each filled with randomly placed sprites between fixed heights, and
 * above the last layer repeating 64-unit bands are added without end. Start builds layer 1 and
 * launches a self-restarting coroutine that spawns moving props whose kind depends on the camera's
 * height. Update checks the camera every frame and builds the next layer once it passes that
 * layer's trigger height, using the layer objects' active flags to know what has been built. A
 * half-width taken from the screen's aspect ratio bounds every horizontal placement, and DOTween
 * drives all motion.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BackgroundController : MessageListener
{
    //backgraound level find.
    int _currentLevel = 1;
    /// <summary>
    /// Half-width of the area where scenery is scattered, set once in AwakeImpl; most placements
    /// pick x in [-range, +range] or [-range/2, +range/2].
    /// </summary>
    float _backgroundObjectRange = 0.0f;

    /// <summary>
    /// Height bounds, in this object's local space, for each layer's scattered sprites. Several
    /// also serve as camera trigger heights in Update and CreateAniObject.
    /// </summary>
    const float _background01_ObjectRangeMinY = 2f;
    const float _background01_ObjectRangeMaxY = 20f;
    const float _background02_ObjectRangeMinY = 35f;
    const float _background02_ObjectRangeMaxY = 45f;
    /// <summary>
    /// Start height of the single-column sprites in layer 2. It sits below the 35–45 band used by
    /// that layer's side sprites.
    /// </summary>
    const float _background02_Object01_Start = 26.4f;
    const float _background03_ObjectRangeMinY = 51f;
    const float _background03_ObjectRangeMaxY = 75f;
    const float _background04_ObjectRangeMinY = 85;
    const float _background04_ObjectRangeMaxY = 100f;
    const float _background05_ObjectRangeMinY = 125f;
    const float _background05_ObjectRangeMaxY = 260f;
    /// <summary>
    /// Start height of the small-star pass in layer 4. Update also uses it as the camera height
    /// that triggers layer 5.
    /// </summary>
    const float _background05_ObjectStar_Start = 90f;

    /// <summary>
    /// Height band for the drifting sprites in layer 4.
    /// </summary>
    const float _background04_ObjectCloudMin = 80f;
    const float _background04_ObjectCloudMax = 93f;

    /// <summary>
    /// Camera-height bands in which CreateAniObject may spawn its Ces, bird and plane props. The
    /// Ces minimum also triggers layer 4 in Update.
    /// </summary>
    const float _background_Ces_Min = 65f;
    const float _background_Ces_Max = 82f;

    const float _background_Bird_Min = 70f;
    const float _background_Bird_Max = 82f;

    const float _background_Plane_Min = 75f;
    const float _background_Plane_Max = 85f;

    /// <summary>
    /// At or above this camera height CreateAniObject spawns only UFOs.
    /// </summary>
    const float _background_UFO_Min = 105f;

    /// <summary>
    /// Each repeating band is 64 units tall, and its backdrop tile is placed at 300 + count * 64
    /// (300, 364, 428, ...).
    /// </summary>
    const float _background_repeat_height = 64f;
    const float _background_repeat_baseY = 300f;

    public Camera MainCamera;

    /// <summary>
    /// Prefabs cloned with Instantiate and cast to GameObject, so each must be a GameObject asset.
    /// Bird, plane and UFO also need a SpriteRenderer on the root, because their flipX is set
    /// directly.
    /// </summary>
    public Object CatObject;
    public Object CesObject;
    public Object BirdObject;
    public Object PlaneObject;
    public Object UfoObject;
    public Object AstronautObject;

    /// <summary>
    /// Sprite pools for the five layers. The code reads fixed indices: layer 2 uses index 0 for the
    /// centre column and indices 1 to Length-3 for side sprites; layer 3 uses 0–4; layer 5 uses
    /// 0–12, so that array needs at least 13 entries.
    /// </summary>
    public Sprite[] Background01_ObjectList;
    public Sprite[] Background02_ObjectList;
    public Sprite[] Background03_ObjectList;
    public Sprite[] Background04_ObjectList;
    public Sprite[] Background05_ObjectList;

    /// <summary>
    /// Scene roots for the five layers. They start inactive and are switched on as each level is
    /// built, and Update reads their activeSelf to decide which level comes next.
    /// </summary>
    public GameObject Back01;
    public GameObject Back02;
    public GameObject Back03;
    public GameObject Back04;
    public GameObject Back05;

    public Object RepeatBackObject;

    /// <summary>
    /// Number of repeating bands built so far; it sets the y of the next band's backdrop tile.
    /// </summary>
    int _repeatBackCount = 0;

    /// <summary>
    /// Height range that the next repeating band will fill. Both values move up by 64 after each
    /// band, so bands meet with no gap.
    /// </summary>
    float _repeatMinY = 260f;
    float _repeatMaxY = 324f;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();

        // Screen width scaled as if the height were 1280 pixels, so the scatter range follows
        // aspect ratio, not resolution. Example: 720x1280 or 1080x1920 both give 720, and then a
        // range of 3.6 units.
        float checkWidth = Screen.width * 1280f / Screen.height;
        Debug.Log("Screen.width:" + Screen.width +" checkWidth:"+ checkWidth);

        _backgroundObjectRange = checkWidth * 0.005f;

        // All layers start off, so Update's first check (Back02 inactive) holds until the camera
        // passes y = 10.
        Back01.SetActive(false);
        Back02.SetActive(false);
        Back03.SetActive(false);
        Back04.SetActive(false);
        Back05.SetActive(false);
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();

        AddListener(MessageID.Call_GameStart);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch (msgID)
        {
            case MessageID.Call_GameStart:
                break;
        }
    }

    /// <summary>
    /// Switches on the layer for stageIndex and fills it with new sprites, each parented to this
    /// transform. Most loops follow one pattern: place a sprite at calcY, move calcY up by the
    /// sprite's height plus a random gap, and stop once calcY passes the layer's maximum. The check
    /// comes after placement, so every loop adds at least one sprite even if it starts above its
    /// maximum. Any index outside 1–5 only sends the message.
    /// </summary>
    void CreateBackgroundObjects(int stageIndex)
    {
        // Broadcasts the level number before any objects are built, so listeners get it even for
        // indices no case handles.
        Singleton<MessageManager>.Instance.Send(MessageID.Event_Open_BackgroundLevel, this, stageIndex);

        float objectRange = 0;
        bool trigger = false;
        float calcY = 0.0f;
        GameObject objectObj;
        SpriteRenderer objectRenderer;

        switch (stageIndex)
        {
            case 1:
                Back01.SetActive(true);

                calcY = _background01_ObjectRangeMinY;

                while (true)
                {
                    // The float overload of Random.Range is used here because the second argument
                    // is a float; x is uniform over [-range, +range]. With range 3.6 that is
                    // anywhere from -3.6 to 3.6.
                    objectRange = Random.Range(0, _backgroundObjectRange * 2) - _backgroundObjectRange;

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object1";
                    // Marked static because these sprites never move; the drifting layer-4 sprites
                    // skip this flag.
                    objectObj.isStatic = true;
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.1f);

                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    objectRenderer.sprite = Background01_ObjectList[Random.Range(0, Background01_ObjectList.Length)];

                    // Gap of 5–8 units above each sprite. Example: a 2-unit sprite at y = 2 puts
                    // the next one at 9 to 12, and the loop ends after the first sprite placed
                    // above y = 20 is counted.
                    calcY += objectRenderer.sprite.bounds.size.y + Random.Range(5f, 8f);

                    if (_background01_ObjectRangeMaxY < calcY)
                    {
                        break;
                    }
                }
                break;
            case 2:
                Back02.SetActive(true);

                calcY = _background02_ObjectRangeMinY;

                while (true)
                {
                    // Side sprites sit just outside the scatter range: 0.2 beyond the edge, on the
                    // right or the left with equal chance.
                    objectRange = _backgroundObjectRange + 0.2f;
                    trigger = true;

                    // Random.Range(0, 10) is the int overload, giving 0–9, so this test holds half
                    // the time. The same test appears throughout as a coin flip.
                    if (5 > Random.Range(0, 10))
                    {
                        objectRange *= -1;
                        trigger = false;
                    }

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object2";
                    objectObj.isStatic = true;
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.2f);

                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    // The int upper bound is exclusive, so the picked index runs from 1 to
                    // Length-3. Index 0 is kept for the centre column below.
                    objectRenderer.sprite = Background02_ObjectList[Random.Range(1, Background02_ObjectList.Length - 2)];
                    // flipX is true for right-side sprites and false for left-side ones.
                    objectRenderer.flipX = trigger;

                    // Moves up half a sprite height plus 3–4 units, so these sprites may overlap
                    // vertically.
                    calcY += objectRenderer.sprite.bounds.size.y / 2 + Random.Range(3f, 4f);

                    if (_background02_ObjectRangeMaxY < calcY)
                    {
                        break;
                    }
                }

                // Second pass: a single column at x = 0, starting at 26.4 and sharing the same 45
                // ceiling.
                calcY = _background02_Object01_Start;

                while (true)
                {
                    objectRange = 0;

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object2";
                    objectObj.isStatic = true;
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.05f);

                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    objectRenderer.sprite = Background02_ObjectList[0];

                    // Random.Range(6, 10) is an int from 6 to 9, so the step is 3 to 4.5 sprite
                    // heights. Example: a 2-unit sprite moves calcY up by 6 to 9.
                    calcY += objectRenderer.sprite.bounds.size.y / 2 * Random.Range(6, 10);

                    if (_background02_ObjectRangeMaxY < calcY)
                    {
                        break;
                    }
                }

                break;
            case 3:
                Back03.SetActive(true);

                // Picks one side for the whole layer: when true, the stacked column goes right and
                // is flipped, and the second pass goes left.
                bool changeTrigger = false;

                if (!(5 > Random.Range(0, 10)))
                {
                    changeTrigger = true;
                }

                calcY = _background03_ObjectRangeMinY;

                while (true)
                {
                    // Column offset lies between 0.2 and 1.0 past the scatter edge and is
                    // re-rolled for each piece, so the stack wobbles slightly.
                    objectRange = _backgroundObjectRange + Random.Range(0f, 0.8f) + 0.2f;

                    if (!changeTrigger) {
                        objectRange *= -1;
                    }

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object3";
                    objectObj.isStatic = true;
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.1f);

                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    // Pieces 0 or 1 are stacked end to end with no gap.
                    objectRenderer.sprite = Background03_ObjectList[Random.Range(0, 2)];
                    objectRenderer.flipX = changeTrigger;

                    calcY += objectRenderer.sprite.bounds.size.y;

                    // Once the stack passes 75, one cap piece (index 2) is put directly on top at
                    // the new calcY and the loop ends. The cap takes the last piece's x offset.
                    if (_background03_ObjectRangeMaxY < calcY)
                    {
                        y = calcY;
                        objectObj = new GameObject();
                        objectObj.isStatic = true;
                        objectObj.transform.SetParent(transform, false);
                        objectObj.transform.localPosition = new Vector3(objectRange, y, -0.1f);

                        objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                        objectRenderer.sprite = Background03_ObjectList[2];
                        objectRenderer.flipX = changeTrigger;
                        calcY += objectRenderer.sprite.bounds.size.y;
                        break;
                    }
                }

                // Second pass restarts at 51 on the opposite side. Each step moves 0.55 further
                // outward, so the row slants away from the centre as it rises.
                calcY = _background03_ObjectRangeMinY;
                int grassIndex = 0;
                while (true)
                {
                    objectRange = _backgroundObjectRange + 0.2f + grassIndex * 0.55f;

                    if (changeTrigger)
                    {
                        objectRange *= -1;
                    }

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object3";
                    objectObj.isStatic = true;
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.1f);

                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    // Random.Range(3, 5) gives index 3 or 4.
                    objectRenderer.sprite = Background03_ObjectList[Random.Range(3, 5)];
                    objectRenderer.flipX = changeTrigger;

                    calcY += objectRenderer.sprite.bounds.size.y;
                    grassIndex++;

                    if (_background03_ObjectRangeMaxY < calcY)
                    {
                        break;
                    }
                }

                break;
            case 4:

                Back04.SetActive(true);

                calcY = _background04_ObjectCloudMin;

                while (true)
                {
                    // These sprites start within the middle half, [-range/2, +range/2].
                    objectRange = Random.Range(0, _backgroundObjectRange) - _backgroundObjectRange / 2;

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object4";
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.1f);

                    // Drift distance equals the full scatter range, in a random direction.
                    float range = _backgroundObjectRange;

                    if (5 > Random.Range(0, 10))
                    {
                        range *= -1;
                    }

                    // Targets the world x, not the local one, and moves linearly over 40–50 s. The
                    // tween is created before the renderer is added, which does not matter to the
                    // move.
                    objectObj.transform.DOMoveX(objectObj.transform.position.x + range, Random.Range(40f, 50f)).SetEase(Ease.Linear);

                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    objectRenderer.sprite = Background04_ObjectList[Random.Range(0, Background04_ObjectList.Length)];

                    calcY += objectRenderer.sprite.bounds.size.y + Random.Range(1f,3f);

                    if (_background04_ObjectCloudMax < calcY)
                    {
                        break;
                    }
                }

                // Starts a star pass at 90 in this layer; layer 5 then carries on from 100.
                calcY = _background05_ObjectStar_Start;

                while (true)
                {
                    objectRange = Random.Range(0, _backgroundObjectRange * 2) - _backgroundObjectRange;

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object5";
                    objectObj.isStatic = true;
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.1f);

                    // Random scale from 0.5 to 1 gives the stars varied sizes.
                    float starRange = 1 - Random.Range(0, 0.5f);
                    objectObj.transform.localScale = new Vector3(starRange, starRange, 1);
                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    // Picks one of the first two star sprites (index 0 or 1).
                    objectRenderer.sprite = Background05_ObjectList[Random.Range(0, 2)];

                    calcY += objectRenderer.sprite.bounds.size.y + Random.Range(0f, 1f);

                    if (_background04_ObjectRangeMaxY < calcY)
                    {
                        break;
                    }
                }

                break;

            case 5:

                Back05.SetActive(true);

                // Layer 5 begins exactly where layer 4's stars stop (100) and adds small stars up
                // to a fixed ceiling of 128.
                calcY = _background04_ObjectRangeMaxY;

                while (true)
                {
                    objectRange = Random.Range(0, _backgroundObjectRange * 2) - _backgroundObjectRange;

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object5";
                    objectObj.isStatic = true;
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.1f);

                    float starRange = 1 - Random.Range(0, 0.5f);
                    objectObj.transform.localScale = new Vector3(starRange, starRange, 1);

                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    objectRenderer.sprite = Background05_ObjectList[Random.Range(0, 2)];

                    calcY += objectRenderer.sprite.bounds.size.y + Random.Range(0f, 1f);

                    if (128 < calcY)
                    {
                        break;
                    }
                }

                // Dense pass from 125 to 260 using only sprite 2, with gaps under one unit.
                calcY = _background05_ObjectRangeMinY;

                while (true)
                {
                    objectRange = Random.Range(0, _backgroundObjectRange * 2) - _backgroundObjectRange;

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object5";
                    objectObj.isStatic = true;
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.1f);

                    float starRange = 1 - Random.Range(0, 0.5f);
                    objectObj.transform.localScale = new Vector3(starRange, starRange, 1);

                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    objectRenderer.sprite = Background05_ObjectList[2];

                    calcY += objectRenderer.sprite.bounds.size.y + Random.Range(0f, 1f);

                    if (_background05_ObjectRangeMaxY < calcY)
                    {
                        break;
                    }
                }

                // Sparser pass over the same 125–260 band, using sprites 3–10 with random flips
                // and 3–5 unit gaps. It sits at z = -0.12, in front of the other star passes at
                // -0.1.
                calcY = _background05_ObjectRangeMinY;

                while (true)
                {
                    objectRange = Random.Range(0, _backgroundObjectRange * 2) - _backgroundObjectRange;

                    float y = calcY;
                    objectObj = new GameObject();
                    objectObj.name = "object5";
                    objectObj.isStatic = true;
                    objectObj.transform.SetParent(transform, false);
                    objectObj.transform.localPosition = new Vector3(objectRange, y, -0.12f);

                    float starRange = 1 - Random.Range(0, 0.5f);
                    objectObj.transform.localScale = new Vector3(starRange, starRange, 1);

                    objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                    objectRenderer.sprite = Background05_ObjectList[Random.Range(3, 11)];
                    objectRenderer.flipX = (5 > Random.Range(0, 10));

                    calcY += objectRenderer.sprite.bounds.size.y + Random.Range(3f, 5f);

                    if (_background05_ObjectRangeMaxY < calcY)
                    {
                        break;
                    }
                }

                // Two single pieces follow: sprite 11 at a random height of 175–235 within the
                // middle half of the width, and sprite 12 centred at 140–210.
                float nextObjectRange = Random.Range(0, _backgroundObjectRange) - _backgroundObjectRange / 2;
                float nextY = Random.Range(175f, 235f);

                objectObj = new GameObject();
                objectObj.name = "object5";
                objectObj.isStatic = true;
                objectObj.transform.SetParent(transform, false);
                objectObj.transform.localPosition = new Vector3(nextObjectRange, nextY, -0.11f);

                objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                objectRenderer.sprite = Background05_ObjectList[11];

                nextY = Random.Range(140f, 210f);

                objectObj = new GameObject();
                objectObj.name = "object5";
                objectObj.isStatic = true;
                objectObj.transform.SetParent(transform, false);
                objectObj.transform.localPosition = new Vector3(0, nextY, -0.11f);

                objectRenderer = objectObj.AddComponent<SpriteRenderer>();
                objectRenderer.sprite = Background05_ObjectList[12];

                // Astronauts go up from 145 in random 10–30 unit steps. The loop stops once the
                // next step would pass 260, so the last one can be placed above 250.
                calcY = 145f;

                while (true)
                {
                    float asX = 0;
                    float asY = calcY;

                    GameObject astronaut = Instantiate(AstronautObject) as GameObject;
                    astronaut.transform.SetParent(transform, false);
                    astronaut.transform.localPosition = new Vector3(asX, asY);
                    // Starting tilt is within ±30 degrees.
                    astronaut.transform.localRotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 60f) - 30);

                    // Each astronaut drifts to one unit beyond the scatter edge, on a random side.
                    float range = _backgroundObjectRange + 1;

                    if (5 > Random.Range(0, 10))
                    {
                        range *= -1;
                    }

                    // Slow spin over 50–120 s toward a random angle, and a drift over 240–380 s to
                    // the side target. The target y is the current world y ±1.5 and the target z
                    // is 0.
                    astronaut.transform.DOLocalRotate(new Vector3(0f, 0f, Random.Range(0f, 360f) - 180), Random.Range(50f, 120f), RotateMode.Fast);
                    astronaut.transform.DOMove(new Vector3(range, astronaut.transform.position.y + Random.Range(0f, 3f) - 1.5f, 0f), Random.Range(240f, 380f));

                    calcY += Random.Range(10f, 30f);

                    if (_background05_ObjectRangeMaxY < calcY)
                    {
                        break;
                    }
                }
                break;
        }
    }

    private void Start()
    {
        CreateBackgroundObjects(_currentLevel);

        // First prop spawn waits 5–10 s. After that the coroutine schedules itself.
        StartCoroutine(CreateAniObject(Random.Range(5, 10f)));
    }

    /// <summary>
    /// Waits, spawns at most a few props chosen by the camera's world y, then starts a fresh copy
    /// of itself with the new delay, so the chain runs as long as this behaviour does. Bands: below
    /// 45 a cat; from 45 up to 105, a bird, plane or Ces, each at 50% odds and only inside its own
    /// band; at 105 and above, a UFO every time.
    /// </summary>
    IEnumerator CreateAniObject(float delay)
    {
        yield return new WaitForSeconds(delay);

        float nextDelay = 0;

        if (_background02_ObjectRangeMaxY > MainCamera.transform.position.y)
        {
            float trigger = 1;
            float rotation = 90;

            if (5 > Random.Range(0, 10))
            {
                trigger = -1;
                rotation = -90;
            }

            // The cat sits on the scatter edge, 1–5 units above the camera, rotated ±90 degrees so
            // it faces in from its side. It has no tween or Destroy here.
            Vector3 pos = new Vector3(_backgroundObjectRange * trigger, MainCamera.transform.position.y + Random.Range(1f, 5f), -0.5f);
            GameObject cat = Instantiate(CatObject) as GameObject;
            cat.transform.SetParent(transform, false);
            cat.transform.localPosition = pos;
            cat.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
            // Int/float mix picks the float overload, so the delay is 10–15 s.
            nextDelay = Random.Range(10, 15f);
        }
        else if (_background_UFO_Min > MainCamera.transform.position.y)
        {
            if (_background_Bird_Min <= MainCamera.transform.position.y && _background_Bird_Max >= MainCamera.transform.position.y)
            {
                // Int overload returns 0–99, so 50 > rand gives 50% odds.
                float rand = Random.Range(0, 100);
                if (50 > rand)
                {
                    // Flying props start 2.1 times the scatter range off-centre, outside the
                    // scattered scenery, and cross 20 units toward the other side.
                    float x = _backgroundObjectRange * 2.1f;
                    bool flipX = false;
                    if (5 > Random.Range(0, 10))
                    {
                        x *= -1;
                        // flipX is set when the bird starts on the left and flies right.
                        flipX = true;
                    }

                    Vector3 pos = new Vector3(x, MainCamera.transform.position.y + Random.Range(2f, 4f), -0.6f);

                    GameObject bird = Instantiate(BirdObject) as GameObject;
                    bird.transform.SetParent(transform, false);
                    bird.transform.localPosition = pos;

                    if (flipX)
                    {
                        // Moves 20 units in world x over 10 s, then destroys itself.
                        bird.transform.DOMoveX(pos.x + 20, 10).OnComplete(()=> {
                            Destroy(bird);
                        }) ;
                    }
                    else
                    {
                        bird.transform.DOMoveX(pos.x - 20, 10).OnComplete(() => {
                            Destroy(bird);
                        });
                    }
                    bird.GetComponent<SpriteRenderer>().flipX = flipX;
                }
            }

            // Plane band is 75–85. It overlaps the bird band (70–82), so both may spawn in one
            // pass.
            if (_background_Plane_Min <= MainCamera.transform.position.y && _background_Plane_Max >= MainCamera.transform.position.y) {
                float rand = Random.Range(0, 100);
                if (50 > rand)
                {
                    float x = _backgroundObjectRange * 2.1f;
                    bool flipX = false;
                    if (5 > Random.Range(0, 10))
                    {
                        x *= -1;
                        flipX = true;
                    }

                    // z of -0.05 puts the plane behind the bird and Ces (z -0.6 and -0.5).
                    Vector3 pos = new Vector3(x, MainCamera.transform.position.y + Random.Range(2f, 4f), -0.05f);

                    GameObject plane = Instantiate(PlaneObject) as GameObject;
                    plane.transform.SetParent(transform, false);
                    plane.transform.localPosition = pos;

                    if (flipX)
                    {
                        // Planes move the same 20 units as birds, but over 30 s.
                        plane.transform.DOMoveX(pos.x + 20, 30).OnComplete(() => {
                            Destroy(plane);
                        });
                    }
                    else
                    {
                        plane.transform.DOMoveX(pos.x - 20, 30).OnComplete(() => {
                            Destroy(plane);
                        });
                    }
                    plane.GetComponent<SpriteRenderer>().flipX = flipX;
                    nextDelay = Random.Range(5f, 10f);
                }
            }

            if (_background_Ces_Min <= MainCamera.transform.position.y && _background_Ces_Max >= MainCamera.transform.position.y)
            {
                float rand = Random.Range(0, 100);
                if (50 > rand)
                {
                    float x = Random.Range(0, _backgroundObjectRange) - _backgroundObjectRange / 2;
                    // The Ces starts above the camera by 1% of the screen height in pixels plus 1
                    // unit. It then falls 25 units over 10 s before it is destroyed.
                    Vector3 pos = new Vector3(x, MainCamera.transform.position.y + Screen.height * 0.01f + 1f, -0.5f);

                    GameObject ces = Instantiate(CesObject) as GameObject;
                    ces.transform.SetParent(transform, false);
                    ces.transform.localPosition = pos;

                    ces.transform.DOMoveY(pos.y - 25, 10).OnComplete(() => {
                        Destroy(ces);
                    });
                    nextDelay = Random.Range(5f, 10f);
                }
            }
            // In the 45–105 band the next spawn always waits 3–5 s, overwriting any delay set by
            // the branches above.
            nextDelay = Random.Range(3, 5f);
        }
        else if (_background_UFO_Min <= MainCamera.transform.position.y)
        {
            float x = _backgroundObjectRange * 2.1f;
            bool flipX = false;

            if (5 > Random.Range(0, 10))
            {
                x *= -1;
                flipX = true;
            }

            Vector3 pos = new Vector3(x, MainCamera.transform.position.y + Random.Range(2f, 4f), -0.5f);

            GameObject ufo = Instantiate(UfoObject) as GameObject;
            ufo.transform.SetParent(transform, false);
            ufo.transform.localPosition = pos;

            // The UFO crosses to the mirror of its start x over 10 s and is then destroyed.
            // Example: a start at 7.56 ends at -7.56.
            ufo.transform.DOMoveX(pos.x * -1, 10).OnComplete(() => {
                Destroy(ufo);
            });

            ufo.GetComponent<SpriteRenderer>().flipX = flipX;
            nextDelay = Random.Range(10f, 13f);
        }

        StartCoroutine(CreateAniObject(nextDelay));
    }

    /// <summary>
    /// Adds one repeating band: clones the backdrop tile at the next 64-unit slot, then scatters
    /// the layer-5 style content between minY and maxY. Each Update call passes the bounds the tile
    /// belongs to. Example: the first call has count 0, so the tile sits at y = 300 and content
    /// fills 260–324.
    /// </summary>
    void CreateRepeatBack(float minY, float maxY) {
        GameObject objectObj;
        SpriteRenderer objectRenderer;

        objectObj = Instantiate(RepeatBackObject) as GameObject;
        // Unlike the sprites, this uses the one-argument SetParent, but the local position is set
        // outright just below, so the final placement follows the slot formula.
        objectObj.transform.SetParent(transform);
        var pos = objectObj.transform.localPosition;
        pos.x = 0;
        pos.y = _background_repeat_baseY + _repeatBackCount * _background_repeat_height;
        pos.z = 0;
        objectObj.transform.localPosition = pos;
        // Counted right after the tile is placed, so the next call uses the next 64-unit slot.
        _repeatBackCount++;

        float calcY = minY;
        float objectRange = 0;

        while (true)
        {
            // Same dense small-star pass as in layer 5 (sprite 2), limited to this band.
            objectRange = Random.Range(0, _backgroundObjectRange * 2) - _backgroundObjectRange;

            float y = calcY;
            objectObj = new GameObject();
            objectObj.name = "object_repeat";
            objectObj.isStatic = true;
            objectObj.transform.SetParent(transform, false);
            objectObj.transform.localPosition = new Vector3(objectRange, y, -0.1f);

            float starRange = 1 - Random.Range(0, 0.5f);
            objectObj.transform.localScale = new Vector3(starRange, starRange, 1);

            objectRenderer = objectObj.AddComponent<SpriteRenderer>();
            objectRenderer.sprite = Background05_ObjectList[2];

            calcY += objectRenderer.sprite.bounds.size.y + Random.Range(0f, 1f);

            if (maxY < calcY)
            {
                break;
            }
        }

        calcY = minY;

        while (true)
        {
            // Sparser star pass with sprites 3–10, as in layer 5.
            objectRange = Random.Range(0, _backgroundObjectRange * 2) - _backgroundObjectRange;

            float y = calcY;
            objectObj = new GameObject();
            objectObj.name = "object_repeat";
            objectObj.isStatic = true;
            objectObj.transform.SetParent(transform, false);
            objectObj.transform.localPosition = new Vector3(objectRange, y, -0.12f);

            float starRange = 1 - Random.Range(0, 0.5f);
            objectObj.transform.localScale = new Vector3(starRange, starRange, 1);

            objectRenderer = objectObj.AddComponent<SpriteRenderer>();
            objectRenderer.sprite = Background05_ObjectList[Random.Range(3, 11)];
            objectRenderer.flipX = (5 > Random.Range(0, 10));

            calcY += objectRenderer.sprite.bounds.size.y + Random.Range(3f, 5f);

            if (maxY < calcY)
            {
                break;
            }
        }

        float nextObjectRange = Random.Range(0, _backgroundObjectRange) - _backgroundObjectRange / 2;
        // Sprite 11 goes in the top part of the band and sprite 12 in the bottom part. For 260–324
        // that gives 292–324 and 260–292, so they cover separate halves of the 64-unit band.
        float nextY = Random.Range(minY + 32, maxY);

        objectObj = new GameObject();
        objectObj.name = "object_repeat";
        objectObj.isStatic = true;
        objectObj.transform.SetParent(transform, false);
        objectObj.transform.localPosition = new Vector3(nextObjectRange, nextY, -0.11f);

        objectRenderer = objectObj.AddComponent<SpriteRenderer>();
        objectRenderer.sprite = Background05_ObjectList[11];

        calcY = Random.Range(minY, maxY - 32);

        objectObj = new GameObject();
        objectObj.name = "object5";
        objectObj.isStatic = true;
        objectObj.transform.SetParent(transform, false);
        objectObj.transform.localPosition = new Vector3(0, calcY, -0.11f);

        objectRenderer = objectObj.AddComponent<SpriteRenderer>();
        objectRenderer.sprite = Background05_ObjectList[12];

        // Astronauts start at the bottom of the band and go up in 10–30 unit steps. The last one
        // may be placed before the step that passes maxY.
        calcY = minY;

        while (true)
        {
            float asX = 0;
            float asY = calcY;

            GameObject astronaut = Instantiate(AstronautObject) as GameObject;
            astronaut.transform.SetParent(transform, false);
            astronaut.transform.localPosition = new Vector3(asX, asY);
            astronaut.transform.localRotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 60f) - 30);

            float range = _backgroundObjectRange + 1;

            if (5 > Random.Range(0, 10))
            {
                range *= -1;
            }

            astronaut.transform.DOLocalRotate(new Vector3(0f, 0f, Random.Range(0f, 360f) - 180), Random.Range(50f, 120f), RotateMode.Fast);
            astronaut.transform.DOMove(new Vector3(range, astronaut.transform.position.y + Random.Range(0f, 3f) - 1.5f, 0f), Random.Range(240f, 380f));

            calcY += Random.Range(10f, 30f);

            if (maxY < calcY)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Each frame, only the first layer not yet built is checked. If the camera's world y has
    /// passed that layer's trigger, the level goes up by one and it is built; then the method
    /// returns. So at most one layer is built per frame and levels are never skipped. Triggers: 10
    /// for level 2, 35 for level 3, 65 for level 4, 90 for level 5.
    /// </summary>
    private void Update()
    {
        if (!Back02.activeSelf)
        {
            if (10 < MainCamera.transform.position.y)
            {
                _currentLevel++;
                CreateBackgroundObjects(_currentLevel);
            }
            return;
        }

        if (!Back03.activeSelf)
        {
            if (_background02_ObjectRangeMinY < MainCamera.transform.position.y)
            {
                _currentLevel++;
                CreateBackgroundObjects(_currentLevel);
            }
            return;
        }

        if (!Back04.activeSelf)
        {
            if (_background_Ces_Min < MainCamera.transform.position.y)
            {
                _currentLevel++;
                CreateBackgroundObjects(_currentLevel);
            }
            return;
        }

        if (!Back05.activeSelf)
        {
            if (_background05_ObjectStar_Start < MainCamera.transform.position.y)
            {
                _currentLevel++;
                CreateBackgroundObjects(_currentLevel);
            }
            return;
        }

        // With all five layers active, a new band is built once the camera comes within 10 units
        // of the unfilled range. The first triggers at y > 250.
        if (_repeatMinY - 10 < MainCamera.transform.position.y)
        {
            CreateRepeatBack(_repeatMinY, _repeatMaxY);
            // Shifts the range up by one band height so the next call carries on above this one.
            // Example: 260–324 becomes 324–388, and the next trigger is y > 314.
            _repeatMinY = _repeatMaxY;
            _repeatMaxY += _background_repeat_height;
        }
    }
}
