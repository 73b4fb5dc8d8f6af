/*
 * Runs the deployment screen controls. It shows or hides the side-2 cash display according to the
 * level configuration, forwards delete-tool and delete-all clicks to the UnitDeploymentManager,
 * and recolors the delete-tool button when told it is active or inactive. Scene objects are found
 * on first access and cached.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DeploymentUI : MonoBehaviour
{
    private CashStatUI _cashSide2StatUI;
    private LevelConfiguration _levelConfiguration;
    private UnitDeploymentManager _deploymentManager;
    public Image DeleteToolBtnImage;
    private Color _deleteToolBtnImageBackedColor;
    public Color ActiveDeleteToolColor;

    public CashStatUI CashSide2StatUI
    {
        // Takes the first CashStatUI whose Side is 2; while none exists the result is null, and
        // the search runs again on the next access.
        get { return _cashSide2StatUI ?? (_cashSide2StatUI = FindObjectsOfType<CashStatUI>().FirstOrDefault(x => x.Side == 2)); }
    }

    public LevelConfiguration LevelConfiguration
    {
        get { return _levelConfiguration ?? (_levelConfiguration = FindObjectOfType<LevelConfiguration>()); }
    }

    public UnitDeploymentManager UnitDeploymentManager
    {
        get { return _deploymentManager ?? (_deploymentManager = FindObjectOfType<UnitDeploymentManager>()); }
    }

    private void Start()
    {
        if (LevelConfiguration.AllowPlaceUnitsBothSides) CashSide2StatUI.Show();
        else CashSide2StatUI.Hide();

        // The original button color is saved here so that MarkDeleteToolInactive can restore it,
        // which means Start must run before that call.
        _deleteToolBtnImageBackedColor = DeleteToolBtnImage.color;
    }

    public void DeleteToolClick()
    {
        UnitDeploymentManager.SelectDeleteTool();
    }

    public void DeleteAllClick()
    {
        UnitDeploymentManager.DeleteAll();
    }

    public void MarkDeleteToolActive()
    {
        // Nothing in this class calls this; the active color is applied only when outside code
        // asks for it.
        DeleteToolBtnImage.color = ActiveDeleteToolColor;
    }

    public void MarkDeleteToolInactive()
    {
        DeleteToolBtnImage.color = _deleteToolBtnImageBackedColor;
    }
}
