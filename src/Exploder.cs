/*
 * Performs a one-shot area hit. It collects the ElementHealth parts whose colliders overlap a
 * sphere, groups them by owning UnitMark, and hits only the nearest part of each group with damage
 * that falls off linearly with distance. It then spawns an explosion effect when one is set and,
 * if asked, destroys its own object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Exploder : MonoBehaviour
{
    public Transform ExplosionPrefab;

    public bool IsExploded { get; private set; }

    public void Explode(float range, int damage, bool applyExplosionForce, float explosionForce,bool destroy)
    {
        // The flag is checked and set before any work, so every call after the first returns at
        // once.
        lock (this)
        {
            if(this.IsExploded)
                return;
            IsExploded = true;
        }

        var elementsInRange = this.ElementsInRange(range);
        var unitGroups = CreateDamageGroups(elementsInRange);
        this.ApplyDamage(unitGroups, damage, range);

        if (this.ExplosionPrefab)
            Instantiate(this.ExplosionPrefab, this.transform.position, Quaternion.identity);

        if (destroy)
            Destroy(gameObject);
    }

    List<ElementHealth> ElementsInRange(float range)
    {
        var ret=new List<ElementHealth>();
        var colliders=Physics.OverlapSphere(this.transform.position, range).ToList();
        colliders.ForEach(x=>
        {
            var element = x.GetComponent<ElementHealth>();
            // An ElementHealth owning several overlapping colliders is added once per collider.
            // Grouping, with one hit per group, keeps that from multiplying damage.
            if (element)
            {
                ret.Add(element);
            }

        });
        return ret;
    }

    public List<ExplosionDamageGroup> CreateDamageGroups(List<ElementHealth> elementHealths)
    {
        var ret=new List<ExplosionDamageGroup>();
        elementHealths.ForEach(x =>
        {
            // Parts with the same UnitMark share one group, so each unit is hit once per explosion
            // however many of its parts are in range.
            var group = ret.FirstOrDefault(a => a.UnitMark == x.UnitMark);
            if (group == null)
            {
                group=new ExplosionDamageGroup(x.UnitMark);
                ret.Add(group);
            }
            group.ElementHealths.Add(x);
        });

        //Sortowanie elementow od najblizszych
        ret.ForEach(x => x.ElementHealths = x.ElementHealths.OrderBy(a => Vector3.Distance(this.transform.position, a.transform.position)).ToList());
        return ret;
    }

    public void ApplyDamage(List<ExplosionDamageGroup> groups, int damage, float range)
    {
        groups.ForEach(x =>
        {
            // The list was sorted nearest first, so this is the closest part of the unit.
            var element = x.ElementHealths.First();
            var damageInRange = GetDamageFallOf(damage, Vector3.Distance(element.transform.position, this.transform.position), range);
            element.Hit(damageInRange);
        });
    }

    private int GetDamageFallOf(int damage, float distance, float range)
    {
        // Mathf.Lerp clamps its factor to [0, 1]. Damage 100, range 10 and distance 4 give ratio
        // 0.4, factor 0.6 and 60. At distance 0 the full 100 applies, beyond range it is 0, and
        // the int cast truncates, so 66.7 becomes 66.
        var ratio = distance/range;
        var fallOf = 1-ratio;
        return (int) Mathf.Lerp(0, damage, fallOf);
    }
}
