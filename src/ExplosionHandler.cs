/*
 * Plays the visual part of explosions through a set of particle systems and keeps a pool of damage
 * Explosion objects. Static calls reach both through the first instance registered in Awake. Awake
 * also publishes the inspector curves as static fields that every Explosion reads, and fills the
 * pool. Start caches each system's base start size, so CreateExplosion scales from it on every
 * call instead of compounding earlier scales. DoDamageExplosion emits glow particles and hands the
 * rest to the first idle pooled Explosion, growing the pool when none is free.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplosionHandler : MonoBehaviour {
    public ParticleSystem Main;
    public ParticleSystem Core;
    public ParticleSystem Ring;
    public ParticleSystem Sparks;
    public ParticleSystem explosionGlow;
    public ParticleSystem genericGlow;
    public ParticleSystem superExplosion;

    private int pooledAmount = 4;
    public AnimationCurve explosionSizeCurve;
    public AnimationCurve explosionColourCurve;
    public Transform damageExplosionPrefab;
    public static AnimationCurve sizeCurve;
    public static AnimationCurve colourCurve;

    private float mainScale;
    private float coreScale;
    private float ringScale;
    private float sparkScale;
    private float glowScale;

    private Transform mainTrans;

    public static ExplosionHandler handler;
    private List<Explosion> pooledExplosions;
    private Transform myTrans;
    private void Awake()
    {
        if (handler == null)
        {
            handler = this;
        }

        if (sizeCurve == null)
        {
            sizeCurve = explosionSizeCurve;
        }

        if (colourCurve == null)
        {
            colourCurve = explosionColourCurve;
        }

        // Setup damage explosions
        myTrans = transform;
        pooledExplosions = new List<Explosion>();
        Explosion[] existingExplosions = myTrans.GetComponentsInChildren<Explosion>();
        foreach (Explosion e in existingExplosions)
        {
            // Existing child explosions count toward the target of four: with one child, three
            // more are created; with four or more, none are.
            pooledAmount--;
            pooledExplosions.Add(e);
        }

        for (int i = 0; i < pooledAmount; i++)
        {
            AddExplosion();
        }
    }
    private void Start () 
    {
        mainTrans = Main.transform;
	    mainScale = Main.startSize;
        coreScale = Core.startSize;
        ringScale = Ring.startSize;
        sparkScale = Sparks.startSize;
        glowScale = explosionGlow.startSize;
	}

    public static ExplosionHandler GetHandler()
    {
        // Finds the handler under the object tagged GameController instead of using the static
        // field.
        return GameObject.FindGameObjectWithTag("GameController").GetComponentInChildren<ExplosionHandler>();
    }
    
    public static void Explode(Vector3 position, float scale = 1)
	{
		handler.CreateExplosion(position, scale);
	}
    public void CreateExplosion(Vector3 position, float scale = 1)
    {
        // Only Main's transform is moved here; the other systems emit from wherever they already
        // are.
        mainTrans.position = position;
        AudioHandler.Explosion(position);
        // Work out explosion velocities and change it accordingly
        Main.startSize = mainScale * scale;
        Main.Emit(2);

        Core.startSize = coreScale * scale;
        Core.Emit(2);

        Ring.startSize = ringScale * scale;
        Ring.Emit(2);

        explosionGlow.startSize = glowScale * scale;
        explosionGlow.Emit(1);

        Sparks.startSize = sparkScale * scale;
        Sparks.Emit(16);
    }

    // Damage Explosion Code
    private Explosion AddExplosion()
    {
        Transform newExplo = (Transform)Instantiate(damageExplosionPrefab);
        newExplo.gameObject.SetActive(false);
        newExplo.parent = myTrans;
        Explosion explosion = newExplo.GetComponent<Explosion>();
        pooledExplosions.Add(explosion);
        return explosion;
    }

    public static void DamageExplosion(Vector3 position, float duration = 0.5f, bool screenShake = true)
    {
        handler.DoDamageExplosion(position, duration, screenShake);
    }

    public void DoDamageExplosion(Vector3 position, float duration = 0.5f, bool screenShake = true)
    {
        // Both bursts have zero velocity and sizes 50 and 32, with lifetimes of the full and half
        // duration; half the duration is also the window in which Explosion deals damage.
        genericGlow.Emit(position, Vector3.zero, 50, duration, Color.white);
        superExplosion.Emit(position, Vector3.zero, 32, duration * 0.5f, Color.white);
        for (int i = 0; i < pooledExplosions.Count; i++)
        {
            if (pooledExplosions[i].GetIsReady())
            {
                pooledExplosions[i].Activate(position, duration, screenShake);
                return;
            }
        }
        // No pooled explosion was idle, so the pool grows by one and the new explosion is used at
        // once.
        AddExplosion().Activate(position, duration, screenShake);
    }
}
