/*
 * Holds a unit's hit points and raises events when they change. Setting StartHp also resets the
 * current points. Setting Hp raises HealthChanged with the new and old values before storing the
 * new one, then raises HealthBelowZero if the result is zero or less. The thresholds use integer
 * division.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    private int _hp;

    public int UnitStartHp = 100;
    public int DebugHealth;

    public bool Alive
    {
        get { return Hp > 0; }
    }

    public event System.Action<Health> HealthBelowZero;

    public bool IsLessThanHalf
    {
        // With StartHp 100, less than half means below 50 and critical means below 20; with
        // StartHp 9 the limits are 4 and 1.
        get { return Hp < StartHp/2; }
    }

    public bool IsFull
    {
        get { return Hp == StartHp; }
    }

    public bool IsCritical
    {
        get { return Hp < StartHp/5; }
    }

    public event System.Action<ValueChangedEventArgs<int>> HealthChanged;
    public event System.Action<ValueChangedEventArgs<int>> StartUpHealthChanged;

    public int StartHp
    {
        get { return UnitStartHp; }
        set {
            if (StartUpHealthChanged != null) StartUpHealthChanged(new ValueChangedEventArgs<int>(value, UnitStartHp));
            UnitStartHp = value;
            _hp = value;
        }
    }

    public int Hp
    {
        get { return _hp; }
        set
        {
            if (HealthChanged != null) HealthChanged(new ValueChangedEventArgs<int>(value, _hp));
            _hp = value;
            DebugHealth = value;
            // This fires on every set that leaves Hp at or below zero, not only on the first
            // crossing.
            if(!Alive) if (HealthBelowZero != null) HealthBelowZero(this);
        }
    }

    public void ApplyDamage(int value)
    {
        // Damage is applied only while Alive, so further hits on a dead unit raise no events.
        if(Alive) Hp -= value;
    }

    void Awake()
    {
        StartupSetup();
    }

    public void StartupSetup()
    {
        // Writes the field directly, so no events are raised.
        _hp = UnitStartHp;
    }

    public void DrainHp()
    {
        // Hp 30 becomes -1; the setter runs, so both events fire.
        Hp -= Hp + 1;
    }
}
