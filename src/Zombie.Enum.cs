public partial class ZombieManager : UnityEngine.MonoBehaviour
{
    public enum EnumType
    {
        Patrol,
        Hold,
        Rotation,
        Run,
        Boss
    }

    public enum EnumLookDirection
    {
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// CoZombieRotation turns Left counterclockwise, Right clockwise, and Opposite around; SetState
    /// maps "1" to Left and "2" to Right.
    /// </summary>
    public enum EnumRotDirection
    {
        None,
        Right,
        Left,
        Opposite
    }

}
