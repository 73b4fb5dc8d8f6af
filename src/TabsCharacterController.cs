/*
 * Empty MonoBehaviour that declares no members and adds no behavior.
 */
using UnityEngine;

public class TabsCharacterController : MonoBehaviour
{
}
