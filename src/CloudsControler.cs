/*
 * Spawns a fixed pool of cloud sprites under ParentObj and drifts them left with Rigidbody2D
 * velocities. Any cloud that falls behind the action camera's left edge is recycled to a random
 * spot past the right edge, with a fresh speed, alpha and scale. Awake builds the pool, so Init
 * must come after it: Init centres the holder, measures the camera's half width, scatters every
 * cloud and applies white at scale one. Process is the per-step recycle pass, and while shadow is
 * on it also keeps a light-dimming loop running. FixedUpdate and MoveBackground both write the
 * holder's y, and several methods share tmpV3 and tmpCol as scratch.
 */
using UnityEngine;
using DG.Tweening;

public class CloudsControler : MonoBehaviour {

    public Camera Cam;
    public Transform ActionCamera;
    public Light GeneralLight;
    public Transform ParentObj;
    public GameObject[] CloudPrefabs;
    public int CloudsCount;
    //parameters
    public float min_velocity = 0.1f;
    public float max_velocity = 1f;
    public float min_y = 2.5f;
    public float max_y = 7f;
    /// <summary>
    /// Alpha range used by ColorClouds; these are private, so they are not exposed in the Inspector
    /// like the other ranges.
    /// </summary>
    private float min_a = 0.7f;
    private float max_a = 0.9f;
    public float left_margin = 5f, right_margin = 5f;
    public float Paralax = 2.0f;
    /// <summary>
    /// Extra random distance beyond the right edge over which new and recycled clouds are spread.
    /// </summary>
    public float offset_range = 10f;
    public Vector2 Offset;
    /// <summary>
    /// Largest vertical shift applied in MoveBackground; it is scaled down as Paralax approaches
    /// max_paralax.
    /// </summary>
    public float y_max_shift;

    private Rigidbody2D[] Clouds_RigidB;
    private Transform[] Clouds_Transform;
    private SpriteRenderer[] Clouds_Renderer;
    private float LeftBound, ScreenHalfWidth;
    /// <summary>
    /// Light intensity read in Init; the dimming tweens in CloudsShadow target fractions of it.
    /// </summary>
    private float SunIntensity;
    private float SavedSunIntensity;

    //Shadow
    private bool Shadow;
    /// <summary>
    /// Keeps CloudsShadow to one light sequence at a time; the sequence's OnComplete clears it.
    /// </summary>
    private bool InTween;
    /// <summary>
    /// Min (x) and max (y) of the uniform random scale picked for each cloud.
    /// </summary>
    private Vector2 CloudsScale;
    private Vector3 tmpV3;
    private Color CloudsColor;
    private Color tmpCol;
    private Sequence SunSeq;

    /// <summary>
    /// Instantiates obj at pos, or at the prefab's own position when defaultPos is false, forcing z
    /// to the holder's z and parenting the copy under ParentObj. Awake uses the defaults, so clouds
    /// sit at x = y = 0 until RepositionCloud moves them.
    /// </summary>
    GameObject CreateGameObject(GameObject obj, bool defaultPos = true, Vector3 pos = new Vector3())
    {
        if (!defaultPos)
        {
            pos = obj.transform.position;
        }
        pos.z = transform.position.z;
        GameObject cloud = Instantiate(obj, pos, Quaternion.identity);
        cloud.transform.parent = ParentObj;
        return cloud;
    }

    void Awake()
    {
        Clouds_Transform  = new Transform[CloudsCount];
        Clouds_RigidB = new Rigidbody2D[CloudsCount];
        Clouds_Renderer = new SpriteRenderer[CloudsCount];

        for (int i = 0; i < CloudsCount; i++)
        {
            // Each slot gets a random prefab, which is expected to carry a Rigidbody2D and a
            // SpriteRenderer, since SetCloudSpeed and ColorClouds use both directly.
            Clouds_Transform[i] = CreateGameObject(CloudPrefabs[Random.Range(0, CloudPrefabs.Length)]).transform;
            Clouds_RigidB[i] = Clouds_Transform[i].GetComponent<Rigidbody2D>();
            Clouds_Renderer[i] = Clouds_Transform[i].GetComponent<SpriteRenderer>();
        }
    }
    public void Init()
    {
        tmpV3 = transform.position;
        tmpV3.x = tmpV3.y = 0f;
        transform.position = tmpV3;
        // Half the visible width of an orthographic camera, which equals size times aspect; for
        // example, size 5 and aspect 16/9 give about 8.89.
        ScreenHalfWidth = Cam.orthographicSize * 2F * Cam.aspect * 0.5f;
        // An index of -1 means every cloud.
        RepositionCloud(-1);
        SetCloudSpeed(-1);
        // On a first call CloudsColor is still the default color, so white differs from it and the
        // call takes effect; shadow true lets Process start the light loop.
        SetCloudsParams(Color.white, Vector2.one, true);

        if(GeneralLight != null)
            SunIntensity = GeneralLight.intensity;
    }

    public void SetCloudsParams(Color col, Vector2 scale, bool shadow, float transitionTime = 0)
    {
        // When col equals the current color, the whole update is skipped, including the scale and
        // the shadow flag, so a change of scale alone does nothing.
        if (CloudsColor != col)
        {
            CloudsColor = col;
            CloudsScale = scale;
            Shadow = shadow;
            tmpCol = CloudsColor;
            for (int i = 0; i < Clouds_Renderer.Length; i++)
            {
                // With a transitionTime above 0, the color and scale tween over that time;
                // otherwise they are set at once.
                ColorClouds(i, transitionTime);
                ScaleClouds(i, transitionTime);
            }
        }
    }
    /// <summary>
    /// Locks the holder's y to the action camera's y on every physics step.
    /// </summary>
    void SetPosY()
    {
        tmpV3 = transform.position;
        tmpV3.y = ActionCamera.position.y;
        transform.position = tmpV3;
    }
    void FixedUpdate()
    {
        SetPosY();
    }
    public void Process()
    {
            // Clouds are recycled once they are left of the screen by more than left_margin; for
            // example, camera x 20, half width 8.89 and margin 5 recycle any cloud below x 6.11.
            LeftBound = ActionCamera.position.x - ScreenHalfWidth - left_margin;
            for (int i = 0; i < Clouds_RigidB.Length; i++)
            {
                if (Clouds_Transform[i].position.x < LeftBound)
                {
                    RepositionCloud(i);
                    SetCloudSpeed(i);
                    ColorClouds(i, 0);
                    ScaleClouds(i, 0);
                }
            }
        // This runs on every call; CloudsShadow ignores calls while a sequence is running.
        if(Shadow)
            CloudsShadow();
    }

    /// <summary>
    /// The holder moves left by shift.x times Paralax plus Offset.x, and only when shift.x is
    /// positive, so the clouds never move back right. The y offset shrinks as shift.y nears 1; for
    /// example, Paralax 2, max_paralax 4, shift.y 0.5 and y_max_shift 3 give 0.5 * 0.5 * 3 = 0.75.
    /// </summary>
    public void MoveBackground(Vector2 shift, Vector2 CamPos, float max_paralax)
    {
        tmpV3 = transform.position;
        if (shift.x > 0f)
            tmpV3.x -= shift.x * Paralax + Offset.x;
        tmpV3.y = CamPos.y + Offset.y + (1f - Paralax / max_paralax) * (1f - shift.y) * y_max_shift;
        transform.position = tmpV3;
    }

    /// <summary>
    /// One cycle waits 3 to 9 s, dims the light to 85–90% of SunIntensity over 4–6 s, waits 2 to 4
    /// s, then brightens it to 95–100%, after which the next Process call can start a new cycle.
    /// </summary>
    void CloudsShadow()
    {
        if (!InTween)
        {
            InTween = true;
            if (GeneralLight != null)
            {
                SunSeq = DOTween.Sequence();
                SunSeq.AppendInterval(Random.Range(3f, 9f));
                SunSeq.Append(GeneralLight.DOIntensity(Random.Range(SunIntensity * 0.85f, SunIntensity * 0.9f), Random.Range(4f, 6f)).SetEase(Ease.InOutBounce));
                SunSeq.AppendInterval(Random.Range(2f, 4f));
                SunSeq.Append(GeneralLight.DOIntensity(Random.Range(SunIntensity * 0.95f, SunIntensity), Random.Range(4f, 6f)).SetEase(Ease.InOutBounce));
                SunSeq.OnComplete(() => InTween = false);
            }
        }
    }

    void ScaleClouds(int index, float transitionTime = 0)
    {
        if (transitionTime > 0)
            Clouds_Transform[index].DOScale(Vector3.one * Random.Range(CloudsScale.x, CloudsScale.y), transitionTime);
        else
            Clouds_Transform[index].localScale = Vector3.one * Random.Range(CloudsScale.x, CloudsScale.y);
    }

    void RepositionCloud(int index)
    {
        // _left lies inside the screen by left_margin, while the recycle bound in Process lies
        // outside it, so the initial scatter starts on screen.
        float _left = ActionCamera.position.x - ScreenHalfWidth + left_margin;
        float _right = ActionCamera.position.x + ScreenHalfWidth + right_margin;
        if (index < 0)
        {
            for (int i = 0; i < Clouds_Transform.Length; i++)
            {
                tmpV3 = Clouds_Transform[i].position;
                tmpV3.x = Random.Range(_left, _right + offset_range);
                tmpV3.y = ActionCamera.position.y + Random.Range(min_y, max_y);
                Clouds_Transform[i].position = tmpV3;
            }
        }
        else
        {
            tmpV3 = Clouds_Transform[index].position;
            // A recycled cloud lands between _right and _right + offset_range, just off screen to
            // the right.
            tmpV3.x = _right + Random.Range(0, offset_range);
            tmpV3.y = ActionCamera.position.y + Random.Range(min_y, max_y);
            Clouds_Transform[index].position = tmpV3;
        }
    }
    void SetCloudSpeed(int index)
    {
        if (index < 0)
        {
            for (int i = 0; i < Clouds_RigidB.Length; i++)
            {
                // Speed is random between min_velocity and max_velocity and always leftward.
                Clouds_RigidB[i].velocity = Vector3.left * Random.Range(min_velocity, max_velocity);
            }
        }
        else
        {
            Clouds_RigidB[index].velocity = Vector3.left * Random.Range(min_velocity, max_velocity);
        }
    }
    /// <summary>
    /// Applies CloudsColor with its own random alpha between min_a and max_a, so clouds that share
    /// a color still differ in transparency.
    /// </summary>
    public void ColorClouds(int index, float transitionTime = 0)
    {
        tmpCol = CloudsColor;
        tmpCol.a = Random.Range(min_a, max_a);
        if (transitionTime > 0)
            Clouds_Renderer[index].DOColor(tmpCol, transitionTime);
        else
            Clouds_Renderer[index].color = tmpCol;
    }
}
