/// <summary>
/// A message to the AI players, sent through EnemyAIControl.sendAIMessage or broadcastAIMessage.
/// </summary>
public class Message
{
}
