/*
 * A crater placed under a meteor. Appear puts it at the meteor's x on groundY under the meteor's
 * parent; Explode fades it out in 0.2 s, shows the krater_kick child and destroys it after 0.5 s.
 */
using UnityEngine;
using DG.Tweening;
public class Krater : MonoBehaviour {
    SpriteRenderer Sr;
    GameObject Crash;
    Collider2D Coll;
    private void Awake()
    {
        Sr = GetComponent<SpriteRenderer>();
        Crash = transform.FindChild("krater_kick").gameObject;
        Coll = GetComponent<Collider2D>();
    }

    public void Appear(Transform meteor, float groundY)
    {
        transform.parent = meteor.parent;
        transform.position = new Vector3(meteor.position.x, groundY, transform.position.z);
    }

    public void Explode()
    {
        float anim_time = 0.2f;
        Coll.enabled = false;
        Sr.DOFade(0.0f, anim_time);
        Crash.SetActive(true);
        DOVirtual.DelayedCall(0.5f, delegate { Destroy(gameObject); });
        AudioController.PlaySound("mt_kill");
    }
}
