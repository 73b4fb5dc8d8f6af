/*
 * Declares a WeaponBase subclass that adds no members, so it behaves exactly as WeaponBase.
 */
using UnityEngine;

namespace Assets.Scripts.Unit.Weapons
{
    public class RagdollWeaponScript : WeaponBase
    {
    }
}
