/*
 * A pooled damage explosion: once Activate places and resets it, it grows and fades its materials
 * along the static curves held by ExplosionHandler over the given duration, then switches itself
 * off. During the first half of that time it damages active pooled enemies inside a radius tied to
 * its current scale, each at most once per activation. In the same window it removes projectiles
 * aimed at players that touch its trigger. GetIsReady reports an inactive object, and
 * ExplosionHandler uses that to pick a free one.
 */
using UnityEngine;
using System.Collections.Generic;
public class Explosion : MonoBehaviour
{
    private GameObject myObj;
    private Transform myTrans;

    private float totalDuration;
    private float currentDuration;

    private Material[] myMats;
    private Renderer[] myRends;
    
    public bool destroyProjectiles = true;
    public int damage = 100;
    /// <summary>
    /// Holds the enemies already damaged in the current activation; Activate replaces it with an
    /// empty list so the next use can hit the same enemies again.
    /// </summary>
    private List<HealthHandler> hitTargets;
    
    
    private float size = 50;
    private void Awake()
    {
        myObj = gameObject;
        myTrans = transform;
        myRends = GetComponentsInChildren<Renderer>();
        myMats = new Material[myRends.Length];
        for (int i = 0; i < myRends.Length; i++)
        {
            myMats[i] = myRends[i].material;
        }
    }
    private void Update()
    {
        if (currentDuration < totalDuration)
        {
            myTrans.localScale = Vector3.one * size * ExplosionHandler.sizeCurve.Evaluate(currentDuration / totalDuration);
            AdjustColour();
            currentDuration = Mathf.Min(currentDuration + Time.deltaTime, totalDuration);
        }

        if (currentDuration <= totalDuration * 0.5f)
        {
            Transform[] enemies = EnemyPooler.Instance.GetActiveEnemies();
            foreach (Transform e in enemies)
            {
                // The radius follows the current scale: with size 50 and a size-curve value of 0.5
                // the scale is 25, so enemies within 10 units are hit.
                if (Vector3.Distance(e.position, myTrans.position) <= 0.4f * myTrans.localScale.x)
                {
                    HealthHandler targetHealth = e.GetComponent<HealthHandler>();
                    if (targetHealth != null)
                    {
                        if (!hitTargets.Contains(targetHealth))
                        {
                            targetHealth.Damage(damage);
                            hitTargets.Add(targetHealth);
                        }
                    }
                }
            }
        }

        // The timer is clamped to totalDuration above, so the object turns off on the frame the
        // curve reaches its end.
        if (currentDuration >= totalDuration)
        {
            myObj.SetActive(false);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (destroyProjectiles && currentDuration <= totalDuration * 0.5f)
        {
            if (other.gameObject.GetComponent<Projectile>() != null)
            {
                Projectile p = other.gameObject.GetComponent<Projectile>();
                if (p.targetTag == "Player")
                {
                    p.Death(p.transform.position);
                }
            }
        }
    }

    public void Activate(Vector3 position, float duration = 0.5f, bool screenShake = true)
    {
        if (screenShake)
        {
            CameraShaker.ScreenShake(position, duration, 0.5f);
        }
        
        // Set max time and current time
        totalDuration = duration;
        currentDuration = 0;

        hitTargets = new List<HealthHandler>();

        myObj.SetActive(true);
        myTrans.position = position;
    }

    private void AdjustColour()
    {
        // Evaluate colour
        Color newColour = Color.grey * ExplosionHandler.colourCurve.Evaluate(currentDuration / totalDuration);

        foreach (Material mat in myMats)
        {
            mat.SetColor("_TintColor", newColour);
        }
    }

    public bool GetIsReady()
    {
        if (myObj == null) 
            myObj = gameObject;
        if (myObj.activeSelf) return false;
        return true;
    }
}
