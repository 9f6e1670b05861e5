using UnityEngine;

/// <summary>
/// An obstacle on a roof; a hero that touches it knocks it away (TG_Knockable).
/// </summary>
public class TG_ObstacleController : TG_Knockable {
}
