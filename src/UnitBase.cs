using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Core of a unit: body-part damage is taken from its Health, and UnitDie is raised once when that
/// health runs out.
/// </summary>
public class UnitBase : MonoBehaviour
{
    private bool _isDead;

    private UnitMark _unitMark;
    public UnitMark UnitMark
    {
        get { return this._unitMark ?? (this._unitMark = GetComponent<UnitMark>()); }
    }

    private Health _health;
    public Health Health
    {
        get { return this._health ?? (this._health = GetComponent<Health>()); }
    }

    private Collider _collider;
    public Collider Collider
    {
        get { return this._collider ?? (this._collider = GetComponent<Collider>()); }
    }

    private GameManager _gameManager;
    public GameManager GameManager
    {
        get { return this._gameManager ?? (this._gameManager = FindObjectOfType<GameManager>()); }
    }

    private UnitManager _unitManager;
    public UnitManager UnitManager
    {
        get { return this._unitManager ?? (this._unitManager = FindObjectOfType<UnitManager>()); }
    }

    public bool IsAlive
    {
        get { return this.Health.Alive; }
    }

    public event Action<UnitBase> UnitDie;

    void Start()
    {
        this.Health.HealthBelowZero += Health_HealthBelowZero;
        GetComponentsInChildren<ElementHealth>().ToList().ForEach(x => x.TakeDamage += ElementHealth_TakeDamage);
    }

    private void ElementHealth_TakeDamage(ElementHealth element, int damage)
    {
        this.Health.ApplyDamage(damage);
    }

    /// <summary>
    /// HealthBelowZero fires on every assignment that leaves Hp at or below zero, so the flag keeps
    /// UnitDie to a single call.
    /// </summary>
    private void Health_HealthBelowZero(Health health)
    {
        if (this._isDead)
            return;

        this._isDead = true;

        if (this.UnitDie != null)
            this.UnitDie(this);
    }

    /// <summary>
    /// The nearest living unit of another side, by straight-line distance, or null if there is
    /// none.
    /// </summary>
    public UnitMark GetClosestEnemy()
    {
        return this.UnitManager.GetAllUnits()
            .Where(x => x.Side != this.UnitMark.Side && x.UnitBase.IsAlive)
            .OrderBy(x => Vector3.Distance(this.transform.position, x.transform.position))
            .FirstOrDefault();
    }
}
