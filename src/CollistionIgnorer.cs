/*
 * When the game manager reports the Battle state, it collects every WeaponBase and UnitBase in the
 * scene and makes physics ignore contacts between each weapon collider and each unit collider. A
 * unit without a collider is logged and skipped. Objects created after that moment are not covered
 * until Battle is raised again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Компонент, который отключает коллизию оружия с юнитами
/// </summary>
public class CollistionIgnorer : MonoBehaviour
{
    private GameManager _gameManager;
    private List<WeaponBase> _weaponScripts;
    private List<UnitBase> _unitBases;

    public GameManager GameManager
    {
        get { return this._gameManager ?? (_gameManager = UnityEngine.Object.FindObjectOfType<GameManager>()); }
    }

    void Start()
    {
        this.GameManager.GameStateChanged += GameManager_GameStateChanged;
    }

    private void GameManager_GameStateChanged(GameStateEnum stateEnum)
    {
        if (stateEnum == GameStateEnum.Battle)
        {
            this.IgnoreCollision();
        }
    }

    private void IgnoreCollision()
    {
        this._weaponScripts = UnityEngine.Object.FindObjectsOfType<WeaponBase>().ToList();
        this._unitBases = UnityEngine.Object.FindObjectsOfType<UnitBase>().ToList();
        this._unitBases.ForEach(x =>
        {
            Collider col = x.Collider;
            if (col == null)
            {
                Debug.LogErrorFormat("Error no character collider for {0}", x.transform.name);
                return;
            }

            // Every pair is registered. For example, 3 weapons with 2 colliders each against 4
            // units gives 24 IgnoreCollision calls.
            this._weaponScripts.ForEach(w => w.WeaponColliders.ForEach(wcol => Physics.IgnoreCollision(wcol, col, true)));
        });
    }

    public void IgnoreCollisionWithCharacterControllers(ProjectileScript projectileScript)
    {
        this._unitBases.ForEach(x =>
        {
        });
    }
}
