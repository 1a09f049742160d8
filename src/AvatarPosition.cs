using UnityEngine;

/// <summary>
/// Avatar for the Position machine that control objects on stage
/// </summary>
[ExecuteInEditMode]
public class AvatarPosition : MonoBehaviour
{

}
