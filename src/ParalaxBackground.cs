/*
 * Scrolls a set of parallax layers using a virtual camera position that advances at Movespeed
 * units per second, and drives a cloud controller. Start sets up each layer from the action
 * camera's position and a half-width, lifts this object to that camera's height, and does a first
 * move. Each frame, the position's change since the last frame is passed to every layer as its
 * horizontal shift.
 */
using UnityEngine;

public class ParalaxBackground : MonoBehaviour
{
    public static ParalaxBackground Instance;
    public CloudsControler Clouds;
    public Camera Cam;
    public Transform ActionCamT;
    public ParalaxPlan[] Paralaxers;

    private Vector2 Shift;
    public float CamPos, LastCamPos;
    private Vector3 tmpV3;
    float max_y;
    float min_y;
    float gen_dist;
    public float Movespeed;
    public SpriteRenderer Sky;

    public Sprite BlueSky;
    public enum BackGroundColor { Green, Orange, Blue,Purple }

    private void Awake()
    {
        Instance = this;
    }
    public void Release()
    {
        if (Paralaxers != null)
        {
            foreach (ParalaxPlan Plan in Paralaxers)
            {
                Plan.Release();
            }

        }
      
    }

    public void SetSpeed(float t)
    {
        Movespeed = t;
    }
    public float GetSpeed()
    {
        return Movespeed;
    }
    
    void Start()
    {
        // The half-width is 12.9 times the aspect ratio, halved; for example, an aspect of 1.6
        // gives 10.32.
        float CamWidth = (12.9f * Cam.aspect) * 0.5f;
        foreach (ParalaxPlan Plan in Paralaxers)
        {
            Plan.Init(ActionCamT.position, CamWidth);
        }
        ResetPlans();
        MovePlans();
        Clouds.Init();
     }

    public void SetUp(BackGroundColor color)
    {
        // Only the first three layers are touched, so Paralaxers needs at least three entries, and
        // color is never read.
        for (int i = 0; i < 3;i++)
        {
            Paralaxers[i].Sprites = Utils.CopyArray<Sprite>(Paralaxers[i].Sprites);
        }
        Sky.sprite = BlueSky;
    }
    public void ResetPlans()
    {
        tmpV3.y = ActionCamT.position.y;
        // Because tmpV3's x and z stay zero, the object lands at (0, camera y, 0).
        transform.position = tmpV3;
    }
    void Update()
    {
        MovePlans();
        Clouds.Process();
     
    }

    public void MovePlans()
    {
        CamPos += Time.deltaTime* Movespeed;
        // Shift.x is this frame's advance, so a speed of 2 over 0.5 s gives 1, while Shift.y stays
        // zero.
        Shift.x = CamPos - LastCamPos;
        foreach (ParalaxPlan Plan in Paralaxers)
        {
            Plan.MoveBackground(Shift, ActionCamT.position, Paralaxers[Paralaxers.Length-1].secondPlanParalax);
          
        }
        LastCamPos = CamPos;
    }

}
