/*
 * Drives two Animator booleans for the wheel lights, with strobe on and rotation off from each
 * enable.
 */
using UnityEngine;

public class LightsAnimationController : MonoBehaviour
{

    Animator _anim;
    bool _rotationlightAnimation;
    bool _winlightAnimation;


    public bool DoRotationLightAnimation
    {
        get { return _rotationlightAnimation; }
        set { _rotationlightAnimation = value; }
    }

    public bool DoWinWoFLightAnimation
    {
        get { return _winlightAnimation; }
        set { _winlightAnimation = value; }
    }

    private void OnEnable()
    {
        //Change values based on WOF start flow
        DoWinWoFLightAnimation = true;
        DoRotationLightAnimation = false;

        _anim = GetComponent<Animator>();

        SwitchWoFLightAnimation();
    }

    /// <summary>
    /// Changing either property has no effect on the Animator until this method runs again.
    /// </summary>
    public void SwitchWoFLightAnimation()
    {
        _anim.SetBool("LightRotate", DoRotationLightAnimation);      
        _anim.SetBool("StrobeLight", DoWinWoFLightAnimation);
    }




}
