using RootMotion.Demos;
using UnityEngine;

/// <summary>
/// Melee AI that walks toward MoveTarget on the ground plane and attacks when roughly facing the
/// target and standing still.
/// </summary>
public class TabsAIMelee : UserControlThirdPerson
{
    /// <summary>
    /// Temp debug back door 
    /// </summary>
    public Transform DebugTransformTarget;

    public float StoppingDistance = 0.5f; //дистанция, на которой остановится юнит
    public float StoppingThreshold = 1.5f; //множитель - если юнит остановлен, то он продожит стоять, пока дистанция не увеличится на такой множитель

    protected override void Update()
    {

        if (MoveTarget == null)
            return;


        var dir = (MoveTarget.position - transform.position); //направление на цель
        dir.y = 0; //3d движение, но в нашей игре - на плоскости. 

        var charSpeed = this.walkByDefault ? 0.5f : 1;
        // Hysteresis: a moving unit stops at StoppingDistance, but a stopped unit only moves again
        // beyond StoppingDistance * StoppingThreshold. With the defaults it stops at 0.5 and
        // resumes past 0.75, which prevents jitter at the boundary.
        var stoppingDist = (state.move != Vector3.zero ? this.StoppingDistance : this.StoppingDistance * this.StoppingThreshold); //считаем дистанцию остановки
        //движение к цели - дистанция больше  - можно двигаться. небольшое отличие от оригинала - множитель на скорость перемещения
        state.move = (dir.magnitude > stoppingDist ? dir.normalized * charSpeed : Vector3.zero);
        
        Debug.Log("state.move "+ state.move);

        //смотреть на цель
        state.lookPos = MoveTarget.position + transform.right * -0.2f; //мне нужно смотреть куда-то. крутим куда-то в сторону от цели чтобы все не в кучу

        // Overwritten just below; CanAttack alone decides the final index.
        state.actionIndex = 1; //action index под правую кнопку мыши
        if (CanAttack())
        { 
            state.actionIndex = 1;
            Debug.Log("CanAttack()");
        } else
        {
            state.actionIndex = 0;
        }
    }

    /// <summary>
    /// Measures the angle to lookPos in local space, so it must run after lookPos is set in Update.
    /// An angle above 20 degrees to either side fails.
    /// </summary>
    private bool CanAttack()
    {
        Vector3 localDirTarget = state.lookPos - transform.position;
        localDirTarget = Quaternion.Inverse(transform.rotation) * localDirTarget;
        var angleToTarget = Mathf.Atan2(localDirTarget.x, localDirTarget.z) * Mathf.Rad2Deg;


        //слишком большой угол до цели
        if (Mathf.Abs(angleToTarget) > 20)
            return false;

        //движется к цели
        if (state.move != Vector3.zero)
            return false;

        return true;
    }

    /// <summary>
    /// Backed by DebugTransformTarget, so setting either one changes the other.
    /// </summary>
    public Transform MoveTarget { get { return DebugTransformTarget; } set { DebugTransformTarget = value;} }

}
