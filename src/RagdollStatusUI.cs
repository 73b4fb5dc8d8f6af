/*
 * Holds one UI Image for each ragdoll body part and reads each part's ElementHealth from a
 * RagdollManager by body-part type. Refresh gathers those entries into locals. DisplayHealth
 * branches on the part type with empty cases, and DisplayHealthOnElement has an empty body. As a
 * result, no code in this class changes any of the images.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RagdollStatusUI : MonoBehaviour
{
    /// <summary>
    /// The image fields are assigned in the editor. Nothing in this class reads or writes them.
    /// </summary>
    public Image Head;
    public Image Spine;
    public Image Pelvis;
    public Image Thigh_R;
    public Image Thigh_L;
    public Image Calf_R;
    public Image Calf_L;
    public Image Foot_R;
    public Image Foot_L;
    public Image UpperArm_R;
    public Image ForeArm_R;
    public Image Hand_R;
    public Image UpperArm_L;
    public Image ForeArm_L;
    public Image Hand_L;

    /// <summary>
    /// Empty; no setup runs when the object starts.
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// Each of the thirteen lookups scans ElementHealths again and keeps the first entry with that
    /// BodyPartType. A part with no entry leaves its local null, and when two entries share a type
    /// the later one is never seen. A null ragdollManager throws NullReferenceException, and a null
    /// ElementHealths makes FirstOrDefault throw ArgumentNullException. The hand parts are not
    /// looked up here, although DisplayHealth has cases for them. The locals are not used after
    /// they are assigned.
    /// </summary>
    void Refresh(RagdollManager ragdollManager)
    {
        ElementHealth headHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.Head);
        ElementHealth pelvisHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.Pelvis);
        ElementHealth spineHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.Spine);
        ElementHealth thighLHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.ThighL);
        ElementHealth thighRHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.ThighR);
        ElementHealth calfRHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.CalfR);
        ElementHealth calfLHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.CalfL);
        ElementHealth upperArmLHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.UpperArmL);
        ElementHealth upperArmRHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.UpperArmR);
        ElementHealth foreArmLHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.ForeArmL);
        ElementHealth foreArmRHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.ForeArmR);
        ElementHealth footRHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.FootR);
        ElementHealth footLHealth = ragdollManager.ElementHealths.FirstOrDefault(x => x.BodyPartType == BodyPartTypeEnum.FootL);
    }

    /// <summary>
    /// Reads BodyPartType first, so a null entry cannot be passed in; every case is empty, so
    /// it changes nothing yet.
    /// </summary>
    void DisplayHealth(ElementHealth elementHealth)
    {
        switch (elementHealth.BodyPartType)
        {
            case BodyPartTypeEnum.Head:
                break;
            case BodyPartTypeEnum.Spine:
                break;
            case BodyPartTypeEnum.Pelvis:
                break;
            case BodyPartTypeEnum.ThighL:
                break;
            case BodyPartTypeEnum.ThighR:
                break;
            case BodyPartTypeEnum.CalfL:
                break;
            case BodyPartTypeEnum.CalfR:
                break;
            case BodyPartTypeEnum.FootL:
                break;
            case BodyPartTypeEnum.FootR:
                break;
            case BodyPartTypeEnum.UpperArmL:
                break;
            case BodyPartTypeEnum.UpperArmR:
                break;
            case BodyPartTypeEnum.ForeArmL:
                break;
            case BodyPartTypeEnum.ForeArmR:
                break;
            case BodyPartTypeEnum.HandL:
                break;
            case BodyPartTypeEnum.HandR:
                break;
        }
    }

    /// <summary>
    /// Takes a color range, a target image and a value with its maximum. Its body is empty, so
    /// calling it has no effect.
    /// </summary>
    void DisplayHealthOnElement(Color fromColor, Color toColor, Image image, int value, int maxValue)
    {

    }
}
