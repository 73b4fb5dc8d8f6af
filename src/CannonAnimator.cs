/*
 * Drives the Animator on a cannon from the CannonScript events on the same object. The pre-fire
 * event plays the shot animation, and the fired event calls the loading step. CannonScript raises
 * PrepareToFire only when its FireDelay is above zero, so the shot animation plays only for
 * cannons that have a delay.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(CannonScript))]
public class CannonAnimator : MonoBehaviour
{
    private Animator _weaponAnimator;
    public Animator WeaponAnimator
    {
        get
        {
            return this._weaponAnimator ?? (_weaponAnimator = GetComponent<Animator>());
        }
    }

    private CannonScript _cannonScript;
    public CannonScript CannonScript
    {
        get
        {
            return this._cannonScript ?? (_cannonScript = GetComponent<CannonScript>());
        }
    }


    void Start()
    {
        this.CannonScript.PrepareToFire += CannonScript_PrepareToFire;
        this.CannonScript.Fired += CannonScript_Fired;
    }

    private void CannonScript_Fired()
    {
        ShowLoadingAnimation();
    }

    private void CannonScript_PrepareToFire()
    {
        ShowFiringAnimation();
    }

    private void ShowLoadingAnimation()
    {
    }

    private void ShowFiringAnimation()
    {
        WeaponAnimator.Play("Catapult_shot");
    }
}
