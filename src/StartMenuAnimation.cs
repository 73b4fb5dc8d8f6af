/*
 * Plays the serialized tweens one after another, half a second apart, starting half a second after
 * the object starts. StartAinemation plays a single tween on demand.
 */
using System.Collections;
using UnityEngine;

public class StartMenuAnimation : MonoBehaviour
{
    [SerializeField]
    private EasyTween[] _easyTweens;

    private int _index;

    /// <summary>
    /// Start also serves as the delay between tweens. StartAnimation restarts it after each tween.
    /// With three tweens, they open at about 0.5, 1.0 and 1.5 s, and then the chain stops.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        this.StartAnimation();
    }

    private void StartAnimation()
    {
        if (this._index < _easyTweens.Length)
        {
            this._easyTweens[this._index].OpenCloseObjectAnimation();
            this._index++;
            this.StartCoroutine(Start());
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// A null tween is ignored.
    /// </summary>
    public void StartAinemation(EasyTween easyTween)
    {
        if (easyTween != null)
        {
            easyTween.OpenCloseObjectAnimation();
        }
    }

}
