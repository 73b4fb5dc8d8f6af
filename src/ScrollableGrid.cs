/*
 * Splits a list of Transforms into pages of PageSize and shows only the elements on the current
 * page. It enables the next and previous buttons according to whether later or earlier pages
 * exist. With AutoAssignChildren set, Start collects the children through Helper.EnumerateChildren
 * and shows the first page. ScrollToNext and ScrollToPrev are public so they can be called from
 * outside, such as from button handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScrollableGrid : MonoBehaviour
{

    private List<Transform> _elements = new List<Transform>();

    public int PageSize = 10;
    /// <summary>
    /// Starts at 0 and is not reset when elements are assigned.
    /// </summary>
    public int CurrentPage { get; private set; }
    public bool AutoAssignChildren = false;

    public Button NextButton;
    public Button PrevButton;

	// Use this for initialization
	void Start ()
	{
	    if (AutoAssignChildren)
	    {
	        var childrens = new List<Transform>();

	        Helper.EnumerateChildren(transform, x =>
	        {
	            childrens.Add(x);
	        });

	        AssignElements(childrens);
	    }
	}

    private void AssignElements(List<Transform> elements)
    {

        // An empty list is accepted; it shows nothing and disables both buttons.
        if (elements == null) throw new ArgumentNullException("elements");
        _elements = elements;
        Refresh();
    }

    public void ScrollToNext()
    {
        if (!CanScrollToNext())
        {
            return;
        }

        CurrentPage++;
        Refresh();
    }

    public void ScrollToPrev()
    {
        if (!CanScrollToPrev())
        {
            return;
        }

        CurrentPage--;
        Refresh();
    }

    private bool CanScrollToNext()
    {
        // For example, with 25 elements and PageSize 10: on page 1, skipping 20 leaves 5, so this
        // is true; on page 2, skipping 30 leaves none, so it is false.
        return _elements.Skip(PageSize * (CurrentPage + 1)).Take(PageSize).Any();
    }

    private bool CanScrollToPrev()
    {
        return CurrentPage > 0;
    }

    private void Refresh()
    {
        // Everything is hidden first, so the elements of the previous page do not stay visible.
        _elements.ForEach(x => x.gameObject.SetActive(false));
        _elements.Skip(PageSize * CurrentPage).Take(PageSize).ToList().ForEach(x => x.gameObject.SetActive(true));

        // Refresh uses both buttons, so both must be assigned before elements are.
        NextButton.interactable = CanScrollToNext();
        PrevButton.interactable = CanScrollToPrev();
    }

}
