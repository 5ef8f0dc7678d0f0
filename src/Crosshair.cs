/*
 * Base crosshair component whose Enable and IsEnable switch and read the GameObject's own active
 * flag (activeSelf, not whether it shows in the hierarchy). Every other virtual hook, such as
 * colour, cooldown, recoil and move animation, is an empty default that a derived crosshair can
 * override.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {
    public CrosshairType   type;

    public virtual void Enable(bool isEnabled = true){
		if(gameObject != null) {
            gameObject.SetActive(isEnabled);
		}
    }

    public virtual bool IsEnable() {
        return gameObject.activeSelf;
    }

    public virtual void SetColor(Color color) {
    }

    public virtual void DrawCSCrosshair(float accuracy) {
    }

    public virtual void OnFireAmmo() {
    }

    public virtual void ShowCoolDown( float cdTime) {
    }

    public virtual void StopCoolDown()  {
    }

    public virtual void SetCrosshairDistance(float newDistance) {
    }

    public virtual void RecoilEffect()
    {

    }

    public virtual void BxEffext()
    {

    }
    public virtual void QuitBX() 
    {
    }

    public virtual void ShowMoveAni(float x,float y)
    {
    }
}
