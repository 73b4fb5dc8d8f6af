/*
 * Holds the ElementHealth parts of one UnitMark caught in an explosion, which Exploder sorts
 * nearest first.
 */
using System.Collections.Generic;

public class ExplosionDamageGroup
{
    public ExplosionDamageGroup(UnitMark mark)
    {
        ElementHealths = new List<ElementHealth>();
        UnitMark = mark;
    }
    public List<ElementHealth> ElementHealths { get; set; } 
    public UnitMark UnitMark { get; private set; }
}
