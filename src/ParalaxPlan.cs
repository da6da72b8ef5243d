/*
 * Scrolls one background layer built from a ring of sprite panels under BackgroundGroup. Init lays
 * the panels out side by side, and MoveBackground shifts the group, then wraps the leftmost panel
 * to the far right once it leaves the screen. ActiveBackground tracks the leftmost panel, and
 * ActiveSprite is the sprite given to a panel when it is placed. SpawnDecoration and Release are
 * empty hooks here; ParalaxPlanDecorated overrides them.
 */
using UnityEngine;

public class ParalaxPlan : MonoBehaviour {

	public float y_max_shift;

	private float SpriteShift;//size of sprite
	private float LeftBound, ScreenHalfWidth;
	protected int ActiveBackground;//index of the active background
	protected int ActiveSprite;//index of the active sprite
    public Sprite[] Sprites;
	public Transform BackgroundGroup;
	public Vector2 Offset;
	public Transform[] BacksT;
	public  SpriteRenderer[] BacksSR;
	private Vector3 tmpV3;
    public bool Decor;
    public float secondPlanParalax = 2f;
    public float backChangeInteval = 30f;

    /// <summary>
    /// Gap between panels; the negative default overlaps them slightly.
    /// </summary>
    private float Overlap = -0.05f;

    public virtual void Release()
    {
        
    }

    public void Init(Vector2 CamPos, float screen_h_width)
	{
		if (BacksSR.Length > 0) {
            if (Decor)
            {
                Overlap = 15;
            }
			// Panel width is taken from the first renderer alone, so every panel is treated as
			// that wide.
			SpriteShift = BacksSR[0].bounds.size.x + Overlap;
		}
		ScreenHalfWidth = screen_h_width;
        ActiveSprite = 0;
		BackgroundGroup.position = new Vector3 (CamPos.x + Offset.x, CamPos.y + Offset.y, BackgroundGroup.position.z);
        if (Decor)
        {
            // Overlap is changed again after SpriteShift was computed, so the panel step is
            // SpriteShift + Overlap, both when laying out and when a panel wraps.
            Overlap = 8;
        }
		for (int i = 0; i < BacksT.Length; i++)
        {
            // For a Decor layer 20 units wide, SpriteShift becomes 35 and Overlap becomes 8, so
            // the panels sit 43 apart.
            BacksT[i].localPosition = Vector2.right * (i * SpriteShift + i * Overlap);
            BacksSR[i].sprite = Sprites[ActiveSprite];
            SpawnDecoration(i);
			
		}

		ActiveBackground = 0;


	}

    public void MoveBackground(Vector2 shift, Vector2 CamPos, float max_paralax)
    {
        tmpV3 = BackgroundGroup.position;
        if (shift.x > 0)
            tmpV3.x -= shift.x * secondPlanParalax;
        // The layer uses the same y formula as the clouds, but its x step has no Offset.x term.
        tmpV3.y = CamPos.y + Offset.y + (1f - secondPlanParalax / max_paralax) * (1f - shift.y) * y_max_shift;
        BackgroundGroup.position = tmpV3;
        RepositionBackground(CamPos.x);
    }

    void RepositionBackground(float cam_pos)
    {
        if (BacksT.Length > 0)
        {
            // The wrap threshold is half a panel beyond the screen's left edge.
            LeftBound = cam_pos - ScreenHalfWidth - SpriteShift * 0.5f;
            if (BacksT[ActiveBackground].position.x < LeftBound)
            {
                tmpV3 = BacksT[ActiveBackground].localPosition;
                // Moves the panel past all the others by one full ring; for example, 3 panels 43
                // apart move +129.
                tmpV3.x += (SpriteShift + Overlap) * BacksT.Length;
                BacksT[ActiveBackground].localPosition = tmpV3;
                BacksSR[ActiveBackground].sprite = Sprites[ActiveSprite];
                SpawnDecoration();
                // Panels were laid out in index order, so the next index is now the leftmost.
                ActiveBackground = (ActiveBackground + 1) % BacksT.Length;
               }
            if (Random.value < backChangeInteval)
            {
                // The new sprite applies to the next panel that wraps, not to the current panels.
                SpriteChange();
            }

        }
    }

    public virtual void SpawnDecoration(int background = -1) { }

    void SpriteChange()
    {
        ActiveSprite = Random.Range(0, Sprites.Length);
    }

}
