/*
 * Empty component; its only effect is requiring an Animator on its object.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SpearmanCharacterController : MonoBehaviour
{
}
