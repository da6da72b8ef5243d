/*
 * Runs a balloon-popping scene from a pool of balloons created under this object.
 * BalloonCenter.OnPop calls PopBalloon, which shrinks the balloon, plays a poof, hides it and
 * spawns replacements from the inactive part of the pool. The popped count is shown in a label and
 * raises how many balloons each replacement round may bring. PlaygroundController.LevelWon
 * triggers 40 spawn rounds at once, and the fixed Balloons set is shaken in place in a loop driven
 * by Update.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using static GD;
using System;

public class BalloonController : MonoBehaviour
{

    public bool create_pool = true;
    /// <summary>
    /// Number of pooled balloons made in Start; because only inactive ones are spawned, it also
    /// caps how many are on screen at once.
    /// </summary>
    private int poolSize = 20;

    bool move;

    int poppedCount;
    /// <summary>
    /// Round-robin position in InactiveBalloons, kept between calls, so spawns cycle through the
    /// free pool slots.
    /// </summary>
    int iterator;
    int spawnIndex;
    Vector3 tmpV3;

    public Transform[] Balloons;
    public GameObject[] BalloonPrefabs;

    List<Transform> BalloonsPool;

    /// <summary>
    /// Tier tables read with spawnIndex: a spawn round brings 1 to howMuchToSpawn[tier] - 1
    /// balloons because the int Range leaves out its top, so tier 0 always brings 1 and tier 4
    /// brings 1 to 4. The tier advances when poppedCount reaches poppedBalloons[tier].
    /// </summary>
    int[] howMuchToSpawn = new int[] { 2, 2, 3, 4, 5 };
    int[] poppedBalloons = new int[] { 5, 25, 100, 200, 500 };
    List<int> InactiveBalloons = new List<int>();

    public ParticleSystem[] PoofParticles;

    public Text poppedCountLabel;
    string[] levelUpSounds = new string[] { "BalloonPop1", "BalloonPop2", "BalloonPop3" };

    private RaycastHit2D hit;
    private Vector2 touch_offset = Vector2.zero;

    private Transform focus;

    private BalloonCenter ball_c;

    #region Enable / Disable
    private void OnEnable()
    {
        BalloonCenter.OnPop += PopBalloon;
        PlaygroundController.LevelWon += ShowSomeBallons;
    }

    /// <summary>
    /// Спавн шариков при выигрыше
    /// </summary>
    private void ShowSomeBallons()
    {
        int rounds = 40; // количество шаров
        for (int i = 0; i < rounds; i++)
        {
            // init makes these balloons start lower on screen; rounds stop adding balloons once
            // every pooled one is active.
            ShowBallon(true);
        }
    }

    private void OnDisable()
    {
        BalloonCenter.OnPop -= PopBalloon;
        PlaygroundController.LevelWon -= ShowSomeBallons;
    }
    #endregion
    #region Common
    private GameObject CreateGameObject(GameObject obj, bool defaultPos = true, Vector3 pos = default(Vector3))
    {
        // With defaultPos false the pos argument is ignored and the prefab's own position is used.
        if(!defaultPos)
            pos = obj.transform.position;
        GameObject go = Instantiate(obj, pos, Quaternion.identity);
        go.transform.SetParent(transform);
        return go;
    }
    #endregion
    private void MoveBalloon(Transform balloon, Vector2 pos)
    {
        tmpV3 = balloon.position;
        tmpV3.x = pos.x + touch_offset.x;
        balloon.position = tmpV3;
    }
    private void PoofEffect(Vector3 pos)
    {
        // An int Range leaves out its upper bound, so any system can be the starting point.
        int index = UnityEngine.Random.Range(0, PoofParticles.Length);
        int it = 0;
        // Steps round the array from the random start looking for an idle system; if all are busy,
        // the one reached after a full lap is stopped and reused.
        while (PoofParticles[index].isPlaying)
        {
            if (it < PoofParticles.Length)
            {
                index = (index + 1) % PoofParticles.Length;
                it++;
            }
            else
            {
                PoofParticles[index].Stop();
                break;
            }
        }
        PoofParticles[index].transform.position = pos;
        PoofParticles[index].Play();
        AudioController.PlaySound(levelUpSounds[UnityEngine.Random.Range(0, levelUpSounds.Length)]);
    }
    public void PopBalloon(Transform balloon, bool destroyer = false)
    {
        if (spawnIndex >= poppedBalloons.Length)
            Debug.Log("spawn index = " + spawnIndex + " gone out poppedBalloons.length  = "+poppedBalloons.Length);
        // The threshold is checked before this pop is counted and must match exactly: with 5 pops
        // counted, the sixth pop moves to tier 1. The tier stops at the last index, 4.
        if (spawnIndex < howMuchToSpawn.Length - 1 && poppedCount == poppedBalloons[spawnIndex])
        {
            spawnIndex++;
        }
        // The collider goes off first so the balloon cannot be popped again while it shrinks.
        balloon.GetComponent<Collider2D>().enabled = false;
        balloon.GetComponent<ParticleEmitter>().DOPlay();
        Sequence seq = DOTween.Sequence();
        seq.Append(balloon.DOShakeScale(0.1f, 1f, 10, 50f));
        seq.Append(balloon.DOScale(Vector3.zero, 0.01f));
        seq.AppendCallback(() =>
        {
            // If this controller was deactivated during the tween, no poof, hiding or respawn
            // happens.
            if (gameObject.activeInHierarchy)
            {
                if (!destroyer)
                    PoofEffect(balloon.transform.position);
                balloon.gameObject.SetActive(false);
                ShowBallon();
            }
        });
        // A destroyer pop skips the poof and is not counted.
        if(!destroyer)
        SetPoppedCount(true);
    }

    private void ShowBallon(bool init = false)
    {
        if (create_pool)
        {
            GetInactiveBalloons(ref InactiveBalloons);
            int count = UnityEngine.Random.Range(1, howMuchToSpawn[spawnIndex]);
            for (int i = 0; i < count; i++)
            {
                // When iterator is past the end of a shorter list, this pass spawns nothing but
                // still wraps iterator; with no inactive balloons nothing spawns.
                if (iterator < InactiveBalloons.Count)
                    SpawnBalloon(InactiveBalloons[iterator], init);
                if(InactiveBalloons.Count != 0)
                    iterator = (iterator + 1) % InactiveBalloons.Count;
            }
        }
    }

    private void SetPoppedCount(bool increase)
    {
        // Passing false resets the count to zero and blanks the label.
        poppedCount = increase ? poppedCount + 1 : 0;
        if (poppedCountLabel != null)
            poppedCountLabel.text = increase ? poppedCount.ToString() : string.Empty;
    }
    private void FillPool(int count, Vector3 pos)
    {
        for (int i = 0; i < count; i++)
        {
            BalloonsPool.Add(CreateGameObject(BalloonPrefabs[UnityEngine.Random.Range(0, BalloonPrefabs.Length)], true, pos).transform);
            BalloonsPool[BalloonsPool.Count - 1].gameObject.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        spawnIndex = 0;

        SetPoppedCount(false);

        Vector3 pos = new Vector3(0, -6, -1);
        if (create_pool)
        {
            // A pool left from earlier is only moved back to the start position and hidden, not
            // rebuilt.
            if (BalloonsPool == null || BalloonsPool.Count == 0)
            {
                BalloonsPool = new List<Transform>();
                FillPool(poolSize, pos);

                foreach (ParticleSystem p in PoofParticles)
                {
                    Renderer r = p.GetComponent<Renderer>();
                    r.sortingLayerName = "Default";
                    r.sortingOrder = 6;
                }
            }
            else
            {
                for (int i = 0; i < BalloonsPool.Count; i++)
                {
                    BalloonsPool[i].position = pos;
                    BalloonsPool[i].gameObject.SetActive(false);
                }
            }
        }
        // The fixed balloons are restored to full size at their local origin with colliders on,
        // undoing an earlier pop.
        foreach(Transform t in Balloons)
        {
            t.GetComponent<Collider2D>().enabled = true;
            t.transform.localScale = Vector3.one;
            t.transform.localPosition = Vector3.zero;
            t.gameObject.SetActive(true);
        }
        move = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (move)
            MoveBalloons();
    }

    private void OnDestroy()
    {
        if (BalloonsPool != null)
        {
            for (int i = 0; i < BalloonsPool.Count; i++)
            {
                Destroy(BalloonsPool[i].gameObject);
            }
            BalloonsPool.Clear();
        }
    }

    /// <summary>
    /// Тряска и движение по слоям управление
    /// </summary>
    public void MoveBalloons()
    {
        // move stays false while the shakes run; the first shake to complete sets it back, and
        // Update then starts a new round.
        move = false;
        foreach (Transform t in Balloons)
        {
                t.DOShakePosition(5, 0.5f, -1, 100f, false)
                .SetEase(Ease.Linear)
                .OnComplete(() => {
                    move = true;
                });
        }
    }

    private void GetInactiveBalloons(ref List<int> result)
    {
        result.Clear();
        for (int i = 0; i < BalloonsPool.Count; i++)
        {
            if (!BalloonsPool[i].gameObject.activeInHierarchy)
            {
                result.Add(i);
            }
        }
    }

    private void SpawnBalloon(int index, bool init = false)
    {
        // Start height: init spawns at y -7 and others at -10, minus a random -1 to 2, so init
        // balloons start between y -9 and -6.
        Vector3 pos = Vector3.down * (init ? 7f : 10f);
        pos.x = UnityEngine.Random.Range(PNGetScreen.left, PNGetScreen.right);
        pos.y -= UnityEngine.Random.Range(-1f, 2f);
        pos.z = -1;
        BalloonsPool[index].transform.DORotate(Vector3.zero, 0);
        BalloonsPool[index].position = pos;
        BalloonsPool[index].GetComponent<Collider2D>().enabled = true;
        BalloonsPool[index].gameObject.SetActive(true);
        BalloonsPool[index].localScale = Vector3.one;
        // Drag is randomised between 4.5 and 10, so pooled balloons move at different speeds.
        BalloonsPool[index].GetComponent<Rigidbody2D>().drag = 8 + UnityEngine.Random.Range(-3.5f,2f);
    }
}
