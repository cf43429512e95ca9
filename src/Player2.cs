using UnityEngine;

/// <summary>
/// Level-two player: the level-one Player under the name that Door22, Ghost21 and ShakeBehavior use.
/// </summary>
public class Player2 : Player {
}
