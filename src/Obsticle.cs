/*
 * Obstacles that scroll leftward, destroy themselves once off screen or when the level is won
 * (bosses excepted), and turn hits into type-specific reactions on components attached to the same
 * GameObject. A far hit is handled in two calls, FarHitActionPrepare and then FarHitAction; a
 * close hit is handled by CloseHitAction alone. The static callbacks are shared by every obstacle.
 * The isPickedUp flag is set by whichever of FarHitActionPrepare or CloseHitAction runs first, so
 * those callbacks fire at most once per instance.
 */
using UnityEngine;
using System;

public class Obsticle : MonoBehaviour {
    public enum type{ Meteor,Krater,Kran,Luk, Spider, Boss, WaterBoss}
    public type Type;
    public LayerMask LayerMask = Physics2D.DefaultRaycastLayers;
    public delegate void Callback(Vector3 position);
    public delegate void Callback1();
    public static Callback1 ActCloseHit;
    public static Callback1 ActFarHit;
    public static Callback AskCloseHit;
    public static Callback AskFarHit;
    public static event Callback1 OnBossHit;
    public bool IsHeroNear = false;
    public bool CloseHit;
    /// <summary>
    /// блокирует повторный вызов colliderActions у irregular
    /// </summary>
    bool isPickedUp;

    /// <summary>
    /// Krater, Luk, Boss and WaterBoss are switched to close-hit targets here. Other types keep
    /// whatever CloseHit value the inspector gave them.
    /// </summary>
    void Start()
    {
        switch (Type)
        {
            case type.Krater:
            case type.Luk:
            case type.Boss:
            case type.WaterBoss:
                CloseHit = true;
                break;
        }
        
    }

    void FixedUpdate()
    {
        // The 2-unit margin means an obstacle is destroyed only after its pivot is more than 2
        // world units left of the visible edge. The edge is recomputed from the camera on every
        // physics step.
        if (transform.position.x < PNGetScreen.left - 2)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps disabled or destroyed obstacles off
    /// the static LevelWon event. Overrides must call the base method to keep this pairing.
    /// </summary>
    protected virtual void OnEnable()
    {
        PlaygroundController.LevelWon += 
            WinAct;
    }

    protected virtual void OnDisable()
    {
        PlaygroundController.LevelWon -= 
            WinAct;
    }

    public void SetNearMark()
    {
        IsHeroNear = true;
        // A Spider starts falling as soon as the hero is marked near. This line expects a
        // SpiderScr on the same object.
        if (Type == type.Spider)
        {
            gameObject.GetComponent<SpiderScr>().Fall();
        }
    }

    /// <summary>
    /// выдает позицию для активации юнита со средней дистанции.
    /// </summary>
    public Transform GetPositionForAFarShot()
    {
        // Types other than Kran or Spider, or a missing component, fall back to the obstacle's own
        // transform.
        switch (Type)
        {
            case type.Kran:
                KranScript kranScr = gameObject.GetComponent<KranScript>();
                if (kranScr != null)
                {
                    return kranScr.GetFarShootPos();
                }
                break;
            case type.Spider:
                SpiderScr spiderScr = gameObject.GetComponent<SpiderScr>();
                if (spiderScr != null)
                {
                    return spiderScr.GetFarShootPos();
                }
                break;
        }
        return transform;
    }

    /// <summary>
    /// Prepere activation of far unit
    /// </summary>
    public void FarHitActionPrepare()
    {
        // AskFarHit receives the far-shot position before ActFarHit fires. Both are skipped after
        // the first pick-up.
        if (!isPickedUp)
        {
            isPickedUp = true;

            if (AskFarHit != null)
            {
                AskFarHit(GetPositionForAFarShot().position);
            }
            if (ActFarHit != null)
            {
                ActFarHit();
            }
        }
        // Unlike the callbacks, the Kran Prepare call runs on every invocation.
        switch (Type)
        {
            case Obsticle.type.Kran:
                gameObject.GetComponent<KranScript>().Prepare();
                break;
        }
    }

    public void FarHitAction()
    {
        // Krater, Luk and the bosses have no far-hit reaction here. Meteor and Kran expect their
        // components to exist.
        switch (Type)
        {
            case type.Meteor:
                gameObject.GetComponent<Metor>().CrashMeteor(false);
                break;
            case type.Krater:
                
                break;
            case type.Spider:
                SpiderScr spiderScr = GetComponent<SpiderScr>();
                if (spiderScr != null)
                {
                    spiderScr.Fall();
                }
                
                break;
                case type.Kran:
                gameObject.GetComponent<KranScript>().Close();
                break;
        }
    }

    public void CloseHitAction()
    {
        // ActCloseHit fires only on the first pick-up. The type reaction below runs on every call.
        if (!isPickedUp)
        {
            isPickedUp = true;

            if (ActCloseHit != null)
            {
                ActCloseHit();
            }
        }

        switch (Type)
        {
            case type.Luk:
                gameObject.GetComponent<LukScript>().Close();
                break;
            case type.Krater:
                gameObject.GetComponent<Krater>().Explode();
                break;
            case type.Spider:
                SpiderScr spiderSrc = GetComponent<SpiderScr>();
                // Only a big spider is crashed by a close hit.
                if (spiderSrc != null && spiderSrc.isBig)
                {
                    spiderSrc.CrashSpider();
                }
                break;
            case type.Kran:
                gameObject.GetComponent<KranScript>().Close();
                break;
            case type.Boss:
            case type.WaterBoss:
                // Boss and WaterBoss share a case. Boss explodes through a Krater component,
                // WaterBoss only disables its collider, and both raise OnBossHit.
                if (Type == type.Boss)
                {
                    gameObject.GetComponent<Krater>().Explode();
                }
                else
                {
                    GetComponent<Collider2D>().enabled = false; //Water boss cant get hit but can hit
                }
                if (OnBossHit != null)
                {
                    OnBossHit();
                }
                break;
        }
    }

    void WinAct()
    {
        // Bosses survive LevelWon; every other type is destroyed.
        if (Type != type.Boss && Type != type.WaterBoss)
        {
            Destroy(gameObject);
        }
    }
}
