/*
 * Holds one of five obstacle kinds, Box by default, readable and writable through the
 * GetObstacleType property.
 */
using UnityEngine;

public class ObjectType : MonoBehaviour {

    public enum ObstacleTypes{
        FenceLeft,
        FenceRight,
        FenceUp,
        FenceDown,
        Box
    }
    public ObstacleTypes type = ObstacleTypes.Box;
    
    public ObstacleTypes GetObstacleType
    {
        get { return type; }
        set { type = value; }
    }
}
