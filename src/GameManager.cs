/*
 * LevelConfiguration holds the per-level settings, and GameManager decides when deployment ends
 * and battle begins. GameManager finds its scene collaborators lazily through its properties and
 * shows the deployment UI in Awake. TryStartBattle checks the placed units. In both-sides mode,
 * each of sides 1 and 2 needs at least one unit in UnitManager; otherwise side 1's cash manager
 * must report a placed unit. On success it sets GameState to Battle, which raises
 * GameStateChanged; on failure it shows a warning in the current language.
 */
using System;
using UnityEngine;

/// <summary>
/// Found in the scene by GameManager; AllowPlaceUnitsBothSides selects which start rule
/// TryStartBattle applies.
/// </summary>
public class LevelConfiguration : MonoBehaviour
{
    public bool AllowPlaceUnitsBothSides;
    public int LevelCash = 100;
    public int MaxUnitCount = 15;
}

public class GameManager : MonoBehaviour
{
    private UnitManager _unitManager;
    public UnitManager UnitManager
    {
        // ?? tests the plain reference, so once a component is found it stays cached even if that
        // object is later destroyed; while none is found, every access searches the scene again.
        get { return _unitManager ?? (_unitManager = FindObjectOfType<UnitManager>()); }
    }

    private LevelConfiguration _levelConfiguration;

    public LevelConfiguration LevelConfiguration
    {
        get { return _levelConfiguration ?? (_levelConfiguration = FindObjectOfType<LevelConfiguration>()); }
    }

    private UIMasterControl _uiMasterControl;

    public UIMasterControl UIMasterControl
    {
        get { return _uiMasterControl ?? (_uiMasterControl = FindObjectOfType<UIMasterControl>()); }
    }

    private UnitDeploymentManager _unitDeploymentManager;

    public UnitDeploymentManager UnitDeploymentManager
    {
        get { return _unitDeploymentManager ?? (_unitDeploymentManager = FindObjectOfType<UnitDeploymentManager>()); }
    }

    private GameStateEnum _gameState;

    public GameStateEnum GameState
    {
        get { return _gameState; }
        // Only this class changes the state, and every assignment raises GameStateChanged, even
        // when the value is unchanged.
        private set
        {
            _gameState = value;
            // The delegate is copied to a local first, so a subscriber removed between the null
            // check and the call cannot leave the invoked reference null.
            var handler = GameStateChanged;

            if (handler != null)
            {
                handler(value);
            }
        }
    }

    public event Action<GameStateEnum> GameStateChanged;

    // Use this for initialization
    void Awake ()
    {
        // A UIMasterControl must exist when Awake runs, because this call goes through the lazy
        // scene lookup.
        UIMasterControl.ShowDeploymenUI();
    }

    public void TryStartBattle()
    {
        // In this mode the player places units for both teams, so each side must have at least one
        // unit.
        if (LevelConfiguration.AllowPlaceUnitsBothSides)
        {
            var unitsSide1 = this.UnitManager.GetUnitFromSide(1);
            var unitsSide2 = this.UnitManager.GetUnitFromSide(2);

            if (unitsSide1.Count == 0)
            {
                // A language outside these three cases shows no message, and the battle still does
                // not start.
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        MessageBoxUI.ShowMessage("Place at least one team unit to start battle", MessageTypeEnum.Warning);
                        break;
                    case LanguageEnum.Russian:
                        MessageBoxUI.ShowMessage("Разместите хотя бы одного бойца, чтобы начать сражение", MessageTypeEnum.Warning);
                        break;
                    case LanguageEnum.Ukranian:
                        MessageBoxUI.ShowMessage("Розмістіть хоч би одного бійця, щоб почати битву", MessageTypeEnum.Warning);
                        break;
                }
            }
            else if (unitsSide2.Count == 0)
            {
                // An empty side 2 gives the same warning text as an empty side 1.
                switch (LanguageChangeManager.CurrentLanguage)
                {
                    case LanguageEnum.English:
                        MessageBoxUI.ShowMessage("Place at least one team unit to start battle", MessageTypeEnum.Warning);
                        break;
                    case LanguageEnum.Russian:
                        MessageBoxUI.ShowMessage("Разместите хотя бы одного бойца, чтобы начать сражение", MessageTypeEnum.Warning);
                        break;
                    case LanguageEnum.Ukranian:
                        MessageBoxUI.ShowMessage("Розмістіть хоч би одного бійця, щоб почати битву", MessageTypeEnum.Warning);
                        break;
                }
            }
            else
            {
                GameState = GameStateEnum.Battle;
            }
        }
        else if (this.UnitDeploymentManager.GetCashManager(1).UnitsPlaced > 0)
        {
            GameState = GameStateEnum.Battle;
        }
        else
        {
            switch (LanguageChangeManager.CurrentLanguage)
            {
                case LanguageEnum.English:
                    MessageBoxUI.ShowMessage("Place at least one team unit to start battle", MessageTypeEnum.Warning);
                    break;
                case LanguageEnum.Russian:
                    MessageBoxUI.ShowMessage("Разместите хотя бы одного бойца, чтобы начать сражение", MessageTypeEnum.Warning);
                    break;
                case LanguageEnum.Ukranian:
                    MessageBoxUI.ShowMessage("Розмістіть хоч би одного бійця, щоб почати битву", MessageTypeEnum.Warning);
                    break;
            }
        }
    }
}
