/*
 * Turns an object into a proximity mine. Each time the game enters the Battle state it restarts a
 * coroutine that checks every 0.5 s for any ElementHealth of another side within Range. On a find
 * it shows the flare, waits TriggerDelay, explodes through the Exploder beside it and then deals
 * 99999 damage to its own unit. The loop ends once the Exploder reports it has exploded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProximityBombScript : MonoBehaviour
{
    private UnitMark _unitMark;
    public UnitMark UnitMark
    {
        get
        {
            // Searched from the root, so this is the UnitMark of the unit carrying the bomb; its
            // Side decides what counts as an enemy.
            return this._unitMark ?? (_unitMark = this.transform.root.GetComponentInChildren<UnitMark>());
        }
    }

    private GameManager _gameManager;
    public GameManager GameManager
    {
        get
        {
            return this._gameManager ?? (_gameManager = FindObjectOfType<GameManager>());
        }
    }

    private Exploder _exploder;
    public Exploder Exploder
    {
        get
        {
            return this._exploder ?? (_exploder = GetComponent<Exploder>());
        }
    }

    public Transform FlareTransform;

    public float Range = 10f;
    public float ExplosionForce = 10f;
    public int Damage = 100;
    public float TriggerDelay = 3f;

    void Start()
    {
        this.GameManager.GameStateChanged += GameManager_GameStateChanged;
    }

    void GameManager_GameStateChanged(GameStateEnum state)
    {
        if (state != GameStateEnum.Battle)
            return;

        // Stopping first keeps a repeated switch into Battle from running two polling loops.
        StopAllCoroutines();
        StartCoroutine(this.ProximityCheckCoroutine());
    }

    void OnDestroy()
    {
        // Unsubscribing stops GameManager from calling into this bomb after it is destroyed.
        this.GameManager.GameStateChanged -= GameManager_GameStateChanged;
    }

    IEnumerator ProximityCheckCoroutine()
    {
        while (!this.Exploder.IsExploded)
        {
            bool isEnemyInRange = false;
            try
            {
                // Any exception from the check counts as no enemy, and polling continues on the
                // next pass.
                isEnemyInRange = this.CheckEnemyInRange(this.Range);
            }
            catch (Exception)
            {

            }

            if (isEnemyInRange)
            {
                FlareTransform.gameObject.SetActive(true);
                yield return new WaitForSeconds(this.TriggerDelay);
                // Destroy waits until the end of the frame, so the damage on the next line still
                // runs after the bomb destroys itself.
                Exploder.Explode(this.Range, this.Damage, true,this.ExplosionForce,true);
                this.UnitMark.UnitBase.Health.ApplyDamage(99999);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public bool CheckEnemyInRange(float range)
    {
        var colliders = Physics.OverlapSphere(this.transform.position, range).ToList();
        return colliders.Any(x =>
        {
            var element=x.GetComponent<ElementHealth>();
            // Colliders without an ElementHealth or UnitMark are ignored; one enemy part inside
            // the sphere is enough.
            if (element && element.UnitMark && element.UnitMark.Side != this.UnitMark.Side)
            {
                return true;
            }

            return false;
            
        });
    }
}
