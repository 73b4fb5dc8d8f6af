/*
 * Switches between two groups of UI objects to follow GameManager's state: the deployment group on
 * and battle off, or the reverse. The UI changes only when GameStateChanged is raised. StartBattle
 * only forwards a request to GameManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMasterControl : MonoBehaviour
{
    private GameManager _gameManager;

    public GameManager GameManager =>
        _gameManager ?? (_gameManager = FindObjectOfType<GameManager>());

    public List<Transform> DeploymentGuiTransforms;
    public List<Transform> BattleGuiTransforms;

    void Start()
    {
        this.GameManager.GameStateChanged += GameManager_GameStateChanged;
    }

    private void GameManager_GameStateChanged(GameStateEnum gameState)
    {
        switch (gameState)
        {
            case GameStateEnum.Deployment:
                ShowDeploymenUI();
                break;
            case GameStateEnum.Battle:
                ShowBattleUI();
                break;
            default:
                // Any state other than these two throws ArgumentOutOfRangeException inside the
                // event handler.
                throw new ArgumentOutOfRangeException(nameof(gameState), gameState, null);
        }
    }

    public void ShowDeploymenUI()
    {
        // Both groups are set on every call, so the result does not depend on what was visible
        // before.
        this.DeploymentGuiTransforms.ForEach(x => x.gameObject.SetActive(true));
        this.BattleGuiTransforms.ForEach(x => x.gameObject.SetActive(false));
    }

    public void ShowBattleUI()
    {
        this.DeploymentGuiTransforms.ForEach(x => x.gameObject.SetActive(false));
        this.BattleGuiTransforms.ForEach(x => x.gameObject.SetActive(true));
    }

    public void StartBattle()
    {
        this.GameManager.TryStartBattle();
    }
}
