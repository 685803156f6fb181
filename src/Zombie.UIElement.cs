using UnityEngine;

public partial class ZombieManager : MonoBehaviour
{
}
