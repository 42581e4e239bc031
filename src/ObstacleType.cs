/// <summary>
/// How an obstacle acts on the player. See PlayerMove.EnterAction and ExitAction.
/// </summary>
public enum ObstacleType {
	Small,
	Medium,
	Big
}
