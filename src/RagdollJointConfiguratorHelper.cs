/*
 * Retries every frame until its parent has a ConfigurableJoint. It then locks that joint's three
 * angular axes and adds a FixedJoint here connected to the parent's Rigidbody. After that, Update
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// This component helps to bind ragdoll bones
/// </summary>
public class RagdollJointConfiguratorHelper : MonoBehaviour
{
    private bool _isConfigured;

    // Update is called once per frame
    void Update()
    {
        if (this._isConfigured)
        {
            return;
        }
        // The method returns false while there is no parent or no joint, so the next frame tries
        // again. Once it succeeds, the flag stops further calls, so only one FixedJoint is added.
        this._isConfigured = this.ConfigureJoint();
    }

    private bool ConfigureJoint()
    {
        Transform parent = this.transform.parent;
        if (parent == null)
        {
            return false;
        }

        ConfigurableJoint configurableJoint = parent.GetComponent<ConfigurableJoint>();
        if (configurableJoint == null)
        {
            return false;
        }

        configurableJoint.angularXMotion = ConfigurableJointMotion.Locked;
        configurableJoint.angularYMotion = ConfigurableJointMotion.Locked;
        configurableJoint.angularZMotion = ConfigurableJointMotion.Locked;

        FixedJoint colFixedJoint = this.gameObject.AddComponent<FixedJoint>();
        // If the parent has no Rigidbody, connectedBody is null and the FixedJoint is anchored to
        // the world instead.
        colFixedJoint.connectedBody = configurableJoint.GetComponent<Rigidbody>();
        return true;
    }
}
