/*
 * Destroys its object once none of its renderers is visible. After DestroyCheckOffSet seconds it
 * starts a coroutine that checks every three real-time seconds until the object is gone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class SelfDestroyDecorator : MonoBehaviour
{
    private List<Renderer> _renderers;

    public List<Renderer> Renderers
    {
        // The list is built once. GetComponentsInChildren also returns the object's own renderers,
        // so those appear twice; this does not change the All check.
        get { return _renderers ?? (_renderers = GetComponents<Renderer>().ToList()
            .Concat(GetComponentsInChildren<Renderer>().ToList()).ToList()); }
    }

    public float DestroyCheckOffSet;
	// Use this for initialization
	void Start ()
	{
	    StartCoroutine(Helper.Wait(DestroyCheckOffSet, () =>
	    {
	        StartCoroutine(CheckForDestroyCor());
	    }));
	}

    private IEnumerator CheckForDestroyCor()
    {
        bool destroyed = false;

        while (!destroyed)
        {
            // All is true on an empty list, so an object without renderers is destroyed at the
            // first check.
            if (Renderers.All(x => !x.isVisible))
            {
                destroyed = true;
                Destroy(gameObject);
            }
            // Real-time waiting keeps the check interval independent of Time.timeScale.
            yield return new WaitForSecondsRealtime(3);
        }

        yield return null;
    }

}
