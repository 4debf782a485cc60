/*
 * Phases of a camera shake; FadingIn is 0 and so the default.
 */
namespace EZCameraShake
{
    public enum CameraShakeState
    {
        FadingIn,
        FadingOut,
        Sustained,
        Inactive,
    }
}
