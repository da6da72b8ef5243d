/*
 * Fires a timed particle beam at a target. Activate enables the object, starts the particles and
 * stretches an optional LineRenderer to the target's distance, and a DOTween delayed call stops
 * both after delay seconds. While Active, Update keeps the object facing the target. A target at
 * or left of the weapon's x gets no beam, although the object is still enabled.
 */
using UnityEngine;
using DG.Tweening;

public class ParticleWeapon : MonoBehaviour {

    public ParticleSystem Particles;
    private Transform target;
    private LineRenderer line;
    private bool Active;

    public void Activate(Transform _distanation, float delay)
    {
        gameObject.SetActive(true);
        target = _distanation;
        line = GetComponent<LineRenderer>();
        if (_distanation.position.x > gameObject.transform.position.x)
        {
            Active = true;
            Particles.Play();
            if (line != null)
            {
                float _dist = Vector3.Distance(transform.position, target.position);
                line.SetPosition(1, Vector3.forward * _dist);
                line.enabled = true;
            }
            DOVirtual.DelayedCall(delay, () =>
            {
                Active = false;
                if (line != null)
                {
                    line.SetPosition(1, gameObject.transform.position);
                    line.enabled = false;
                }
                Particles.Stop();
            });
        }
    }

    void Update()
    {
        if (Active)
        {
            if (transform != null && target != null)
                transform.LookAt(target); 
        }
    }
}
